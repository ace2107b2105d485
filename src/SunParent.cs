/*
 * Shifts the object along its local y axis by force on every physics step.
 */
using UnityEngine;

public class SunParent : MonoBehaviour
{
    public float force = -0.5f;

    private void FixedUpdate()
    {
        // The step is a fixed amount per tick and is not scaled by time.
        transform.Translate(new Vector3(0, force, 0));
    }

    private void SineMovement()
    {
        transform.Translate(new Vector3(0, 0.0005f * Mathf.Sin(1 * (Time.time / 2)), 0));
    }
}
