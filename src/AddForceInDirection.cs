/*
 * Pushes a 2D rigidbody once along a set direction on wake, then optionally spins it each frame.
 */
using UnityEngine;

public class AddForceInDirection : MonoBehaviour
{
    public float force = 4f;
    public Vector3 direction;

    Rigidbody2D _rigidbody2D;
    PauseManager _pauseManager;
    public bool rotate;
    public float rotationSpeed;

    void Awake()
    {
        _rigidbody2D = GetComponent<Rigidbody2D>();
        // The push is applied only once, and a zero direction gives no push at all.
        _rigidbody2D.AddForce(direction * force);

        _pauseManager = FindObjectOfType<PauseManager>();
    }

    private void Spin()
    {
        // Turns rotationSpeed degrees per second; for example, 90 gives a quarter turn each
        // second.
        _rigidbody2D.MoveRotation(_rigidbody2D.rotation + rotationSpeed * Time.deltaTime);
    }

    // Update is called once per frame
    private void Update()
    {
        if(rotate)
        {
            Spin();
        }
    }
}
