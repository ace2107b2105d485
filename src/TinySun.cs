/*
 * Gives a small body a random push along its down axis, plus a random angle and size, then slowly
 * spins it each physics step.
 */
using UnityEngine;

public class TinySun : MonoBehaviour
{
    public float force = 1f;
    Rigidbody2D rb;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        // The direction uses the transform's up before the random rotation below is set.
        rb.AddForce(-transform.up * Random.Range(0.8f, force));
        rb.rotation = Random.Range(0, 360f);
        
        float scale = Random.Range(0.5f, 1f);
        transform.localScale = new Vector3(scale, scale, 0);
    }

    void FixedUpdate()
    {
        Spin();
    }

    private void Spin()
    {
        rb.MoveRotation(rb.rotation + 1f * Time.deltaTime);
    }
}
