/*
 * A short-lived projectile pushed along its down axis. After a random 0.75 to 1.0 s it hides,
 * stops its particles and leaves a red cover explosion and a vortex at its current spot, then is
 * removed two seconds later. Contact with a player sends Damage but does not stop the projectile.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VortexSpawner : MonoBehaviour
{
    public float speed = 1.0f;
    public GameObject vortex;
    public GameObject redCoverExplosion;

    private bool isDead = false;
    private Rigidbody2D rb = null;

    private void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        // A single force along -transform.up sets the travel direction from the spawn rotation.
        rb.AddForce(-transform.up * speed);

        StartCoroutine("SpawnVortex");
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            collision.gameObject.SendMessage("Damage");
        }
    }

    private IEnumerator SpawnVortex()
    {
        yield return new WaitForSeconds(Random.Range(0.75f, 1.0f));
        isDead = true;

        // Stop projectile spawner
        GetComponentInChildren<ParticleSystem>().Stop();

        // Disable collider
        GetComponent<CircleCollider2D>().enabled = false;

        // Disable sprite renderer
        GetComponent<SpriteRenderer>().enabled = false;

        // Explosion
        Instantiate(redCoverExplosion, transform.position, Quaternion.identity);

        // Vortex
        Instantiate(vortex, transform.position, Quaternion.identity);

        // Kill self
        yield return new WaitForSeconds(2);

        // Removal waits two seconds so emitted particles can play out after the sprite and
        // collider are gone.
        Destroy(gameObject);
    }
}
