using UnityEngine;

public class HeadShotTarget : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        SineMovement();
    }

    void SineMovement()
    {
        // Also moves forward 0.5 on z every frame.
        transform.Translate(new Vector3(0, 0.05f * Mathf.Sin(2 * Time.time), 0.5f));
    }
}
