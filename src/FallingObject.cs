using UnityEngine;

/// <summary>
/// Falls straight down at speed units a second and is removed once it has left the camera's view.
/// </summary>
public class FallingObject : MonoBehaviour
{
    public float speed = 0.51f;

    void Update()
    {
        transform.position += new Vector3(0, -speed * Time.deltaTime, 0);
    }

    void OnBecameInvisible()
    {
        Destroy(gameObject);
    }
}
