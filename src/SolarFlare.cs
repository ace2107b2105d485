/*
 * A hazard launched at a fixed speed along its local down axis. It damages Player-tagged objects
 * it collides with and destroys itself after 5 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SolarFlare : MonoBehaviour {
    public float force = 1f;
    
    Rigidbody2D rb;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D > ();
        // Velocity is set directly rather than through a force, so force is the speed in units per
        // second.
        rb.velocity = -transform.up * force;
        StartCoroutine ("SolarFlareDeath");
    }

    void  FixedUpdate () {
    }

    void CosineMovement () {
        transform.Translate (new Vector3(
            0.005f * Mathf.Cos(2 * Time.time), 
            0.005f * Mathf.Sin(2 * Time.time), 
          0));
    }

    /* collisions */
    void OnCollisionEnter2D(Collision2D collision)
    {
        // Only Player is damaged, not Ally, and the flare survives the hit.
        if (collision.gameObject.tag == "Player"){
            collision.gameObject.SendMessage ("Damage");
        }
    }

    IEnumerator SolarFlareDeath () {
        yield return new WaitForSeconds (5);
        Destroy (this.gameObject);
    }
}
