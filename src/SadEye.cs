using UnityEngine;

/// <summary>
/// Only floats up and down, using the same sine bob as a non-spinning Eye.
/// </summary>
public class SadEye : MonoBehaviour
{
    private float speed = 0.001f;
    private float range = 6f;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        SineFloat();
    }

    void SineFloat() {
        // Moves a set amount per frame, not per unit of time, so the bob gets bigger at higher
        // frame rates.
        transform.Translate(new Vector3(0, speed * Mathf.Sin(range * (Time.time / 4)), 0));
    }
}
