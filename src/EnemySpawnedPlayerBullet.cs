/*
 * A Laser variant spawned by enemies that hits enemy-side tags. Start caches the components, tints
 * the sprite with bulletColor and schedules LaserDie. Touching a non-trigger collider damages
 * listed tags with the inherited damage and runs Death. Unlike the base class, it plays no hit
 * sound and does not copy the target's color.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemySpawnedPlayerBullet : Laser
{
    /// <summary>
    /// Only these tags receive Damage. A hit on any other solid collider still ends the bullet.
    /// </summary>
    private static readonly List<string> validTags = new List<string>
    {
        "Enemy",
        "Shield",
        "Enemy (Immune to Splash Damage)"
    };

    public Color bulletColor;

    private IEnumerator LaserDie()
    {
        yield return new WaitForSeconds(deathTime);
        StartCoroutine("Death");
    }

    // Start is called before the first frame update
    void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        rb = GetComponent<Rigidbody2D>();
        circle = GetComponent<CircleCollider2D>();
        animator = GetComponent<Animator>();
        hit = GetComponent<AudioSource>();
        
        sr.color = bulletColor;
        StartCoroutine("LaserDie");
    }

    public override void OnTriggerEnter2D(Collider2D collision)
    {
        // Trigger colliders are ignored, so the bullet passes through other triggers.
        if (!collision.isTrigger)
        {
            if (validTags.Contains(collision.gameObject.tag))
                collision.gameObject.SendMessage("Damage", damage);
            
            isDead = true;
            StartCoroutine("Death");
        }
    }

    IEnumerator Death()
    {
        // Random.Range(0, 2) returns 0 or 1, so the sprite is mirrored on x half the time.
        if (UnityEngine.Random.Range(0, 2) == 1)
        {
            Vector3 theScale = transform.localScale;
            theScale.x *= -1;
            transform.localScale = theScale;
        }
        // The integer range 1 to 4 excludes 4, so this sets one of isDead1, isDead2 or isDead3 on
        // the animator.
        animator.SetBool("isDead" + UnityEngine.Random.Range(1, 4), true);
        sr.flipY = (UnityEngine.Random.Range(0, 2) == 0 ? false : true);
        // The collider is disabled and the bullet stopped so it cannot hit again during the 0.25 s
        // death animation.
        circle.enabled = false;
        rb.velocity = Vector3.zero;
        yield return new WaitForSeconds(0.25f);
        Destroy(gameObject);
    }
}
