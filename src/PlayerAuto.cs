/*
 * Launches the object upward while growing its scale in small steps until it reaches 1. After one
 * more second, it applies a push twenty times stronger. Every frame, it also sways sideways by the
 * sine of its height.
 */
using System.Collections;
using UnityEngine;

public class PlayerAuto : MonoBehaviour
{
    public float speed = 5f;
    private Rigidbody2D rb;
    private bool left;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();

        StartCoroutine("Spawn");
    }

    // Update is called once per frame
    void Update()
    {
        transform.Translate( 0.004f * Mathf.Sin(9 * transform.position.y), 0, 0);
    }

    IEnumerator Spawn()
    {
        rb.AddForce(transform.up * speed);
        while (transform.localScale != new Vector3(1, 1, 1)) {
            transform.localScale = new Vector3(transform.localScale.x + .025f, transform.localScale.y + .025f, 1f);
            yield return new WaitForSeconds(.005f);
        }
        yield return new WaitForSeconds(1f);
        rb.AddForce(transform.up * speed * 20f);
    }
}
