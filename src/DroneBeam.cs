/*
 * Short-lived player beam pushed along its facing. It damages enemies and shields it touches, then
 * plays a hit animation and removes itself; otherwise it expires after deathTime seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DroneBeam : MonoBehaviour
{
    public float speed = 2.5f;
    public float damage = 2f;
    public float deathTime = 0.1f;
    private SpriteRenderer sr;
    private Rigidbody2D rb;
    private Animator animator;
    private CircleCollider2D circle;
    private AudioSource[] sounds;
    
    private static readonly List<string> validTags = new List<string>
    {
        "Enemy",
        "Shield",
        "Enemy (Immune to Splash Damage)"
    };
    
    private void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        rb = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
        circle = GetComponent<CircleCollider2D>();
        sounds = GetComponents<AudioSource>();
        StartCoroutine("DroneBeamDie");
    }

    /// <summary>
    /// Fetches the body itself because a spawner may call this right after Instantiate, before
    /// Start has run.
    /// </summary>
    public void Init(Vector3 direction)
    {
        rb = GetComponent<Rigidbody2D>();
        rb.AddForce(transform.right * speed);
    }
    
    void OnTriggerEnter2D(Collider2D collision)
    {
        // Trigger colliders are ignored. Any solid collider ends the beam, but only the listed
        // tags receive Damage, always with 1.
        if (!collision.isTrigger)
        {
            if (validTags.Contains(collision.gameObject.tag))
            {
                collision.gameObject.SendMessage("Damage", 1f);
            }
            StartCoroutine("Death");
        }
    }

    private IEnumerator DroneBeamDie()
    {
        yield return new WaitForSeconds(deathTime);
        Destroy(gameObject);
    }

    /// <summary>
    /// Whichever of this and DroneBeamDie finishes first destroys the object.
    /// </summary>
    private IEnumerator Death()
    {
        sounds[0].Play();
        animator.SetBool("isDead", true);
        circle.enabled = false;

        rb.velocity = Vector3.zero;
        yield return new WaitForSeconds(0.333f);
        Destroy(gameObject);
    }
}
