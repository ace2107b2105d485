/*
 * Handles a bullet that damages objects tagged Player or Ally, or tagged optionalTag, when it
 * collides with them. It removes itself after any collision at all, or after deathTime seconds if
 * useDeathTime is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ThinBullet : MonoBehaviour
{
    public float deathTime = 10f;
    public bool useDeathTime;
    public string optionalTag;
    bool isDead;
    SpriteRenderer spriteRenderer;
    ParticleSystem particles;
    BoxCollider2D box;

    static readonly List<string> validTags = new() { "Player", "Ally" };

    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        particles = GetComponentInChildren<ParticleSystem>();
        box = GetComponent<BoxCollider2D>();

        if (useDeathTime)
        {
            StartCoroutine(DestroyThinBullet(deathTime));
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        // && binds tighter than ||, so an empty optionalTag disables only the extra tag check.
        // Damage is sent as a message with no argument.
        if (validTags.Contains(collision.gameObject.tag) || optionalTag.Length > 0 && collision.gameObject.tag == optionalTag)
        {
            collision.gameObject.SendMessage("Damage");
        }

        isDead = true;
        StartCoroutine(DestroyThinBullet());
    }

    /// <summary>
    /// Ends at once when there is no child particle system. Otherwise it waits until the emitted
    /// particles have played out.
    /// </summary>
    IEnumerator StopParticles()
    {
        if (particles != null)
        {
            if (particles.isPlaying)
            {
                particles.Stop();
            }
            yield return new WaitUntil(() => particles.IsAlive() == false);
        }
    }

    /// <summary>
    /// Hides the sprite and disables the collider first, so the bullet stops acting straight away.
    /// It then waits on the particles before destroying the object.
    /// </summary>
    IEnumerator DestroyThinBullet(float waitTime = 0f)
    {
        yield return new WaitForSeconds(waitTime);

        spriteRenderer.enabled = false;
        box.enabled = false;

        yield return new WaitForAll(StopParticles());

        Destroy(gameObject);
    }
}
