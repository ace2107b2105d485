/*
 * Sets the bar's width to its starting width times health, so 0.5 gives half width; height is
 * fixed at 0.5.
 */
using UnityEngine;

public class Healthbar : MonoBehaviour
{ 
    private float maxWidth;

    void Start()
    {
        maxWidth = transform.localScale.x;
    }

    public void UpdateHealth(float health)
    {
        transform.localScale = new Vector3(maxWidth * health, 0.5f, 0f);
    }
}
