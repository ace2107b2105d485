using UnityEngine;

public class PXLParent : MonoBehaviour
{
    float speed = 0.001f;
    float range = 5f;
    // Start is called before the first frame update
    void Start()
    {

        range = Random.Range(4f, 10f);
        speed = Random.Range(0.001f, 0.002f);

    }

    void FixedUpdate()
    {
        // Drifts by speed times sin(range times t divided by 4) each fixed step. Range 8 gives a
        // cycle of about 3.1 s.
        transform.Translate(new Vector3(0, speed * Mathf.Sin(range * (Time.time / 4)), 0));
    }
}
