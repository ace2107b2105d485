/*
 * Pushes itself upward with one force when it starts, and sends a 10-point Damage message to
 * anything that enters its trigger contact. It ignores damage to itself and destroys itself 5
 * seconds after starting.
 */
using System.Collections;
using UnityEngine;

public class SquidBossFlyer : Enemy
{
    public float force;

    private Rigidbody2D rb;
    private GameObject camera;

    public SquidBossFlyer()
    {
        this.health = 0;
        this.isDead = false;
    }

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        // AddForce is called only here in the default Force mode, so the push acts for one physics
        // step and its size depends on force.
        rb.AddForce(Vector2.up * force);
        camera = GameObject.FindGameObjectWithTag("MainCamera");

        StartCoroutine("Die");
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (null != collision.gameObject.transform)
        {
            collision.gameObject.SendMessage("Damage", 10f);
        }
    }

    public override void Damage(float damage) {}

    private void OnBecameVisible()
    {
    }

    IEnumerator Die()
    {
        yield return new WaitForSeconds(5);
        Destroy(gameObject);
    }
}
