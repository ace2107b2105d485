/*
 * A projectile pushed once along its local down axis. Any collision destroys it, and it also sends
 * Damage to the object hit when that object is tagged Player or Ally.
 */
using UnityEngine;

public class BigSpread : MonoBehaviour {
    public float speed = 1f;
    public float deathTime = 10f;

    public GameObject spread;
    public bool hasTrail;
    public GameObject trail;
    
    Rigidbody2D rb;
    bool isDead;

    /* init */
    void Start () {
        rb = GetComponent<Rigidbody2D>();
        // One force in Start with the default mode sets a starting velocity, not a continuous
        // thrust.
        rb.AddForce(-transform.up * speed);
    }

    /* collisions */
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.gameObject.tag == "Player" || collision.gameObject.tag == "Ally")
        {
            collision.gameObject.SendMessage("Damage");
        }

        Destroy(gameObject);
    }
}
