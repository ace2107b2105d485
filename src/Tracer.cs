/*
 * A projectile that aims once at launch. One second after starting, it receives a single push
 * toward the player's position at that moment, or toward a fixed point if no player exists, and
 * may start dropping a trail of tinted sprites. It dies on any collision, damaging players and
 * allies. Otherwise, when deathTime expires it hides, stops its particles and is destroyed two
 * seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Tracer : MonoBehaviour
{
    public float speed = 1f;
    public float deathTime = 10f;
    public bool useAfterSpread = true;
    public GameObject afterSpread;
    public Color afterSpreadColor;

    private Rigidbody2D rb;
    private GameObject player;
    private bool isDead;

    private void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        player = GameObject.Find("Player");

        StartCoroutine("Fire");
        StartCoroutine("Die");
    }

    private IEnumerator Fire()
    {
        yield return new WaitForSeconds(1.0f);

        if (useAfterSpread)
        {
            if (afterSpread)
            {
                StartCoroutine("SpawnAfterSpread");
            }
        }

        if (player)
        {
            // The direction is normalized so speed alone sets the force. The aim is fixed at this
            // moment and never updated.
            rb.AddForce((player.transform.position - transform.position).normalized * speed);
        }
        else
        {
            rb.AddForce((new Vector3(0, -1.5f, 0) - transform.position).normalized * speed);
        }
    }

    private IEnumerator SpawnAfterSpread()
    {
        while (!isDead)
        {
            // Every 0.05 s until isDead, a trail sprite is dropped within 0.01 units of the
            // current position.
            yield return new WaitForSeconds(0.05f);

            var newAfterSpread = Instantiate(afterSpread, transform.position - new Vector3(Random.Range(-0.01f, 0.01f), Random.Range(-0.01f, 0.01f), 0), Quaternion.identity);
            newAfterSpread.GetComponent<AfterSpread>().Init(afterSpreadColor);
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player" || collision.gameObject.tag == "Ally")
        {
            collision.gameObject.SendMessage("Damage");
        }
        // A collision with anything destroys the projectile; only players and allies get the
        // Damage message.
        isDead = true;

        Destroy(gameObject);
    }

    private IEnumerator Die()
    {
        yield return new WaitForSeconds(deathTime);

        isDead = true;

        // Stop Fire
        GetComponentInChildren<ParticleSystem>().Stop();

        // Disable collider
        GetComponent<CircleCollider2D>().enabled = false;

        // Disable sprite renderer
        GetComponent<SpriteRenderer>().enabled = false;

        // The two-second gap lets particles already emitted play out before removal.
        yield return new WaitForSeconds(2.0f);

        Destroy(gameObject);
    }
}
