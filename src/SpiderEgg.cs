/*
 * Controls an egg projectile. On spawn it is pushed down and sideways; after two seconds it homes
 * in on the Player object by adding force every 0.1 s. Touching the Player or an Ally damages them
 * and kills the egg, and leaving the screen destroys it outright. When the egg dies it turns its
 * collider off, plays a death animation and is then removed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpiderEgg : Enemy {
    private SpriteRenderer sr;
    private Rigidbody2D rb;
    private BoxCollider2D box;
    private Animator animator;
    private float x = 0.2f;
    public float force = 5f;
    private GameObject player;
    public float deathTime = 10f;

    public SpiderEgg() {
        health = 1f;
        isDead = false;
    }

    /// <summary>
    /// The spawner calls this through SendMessage before Start runs, so the sideways part of the
    /// launch force is already in place.
    /// </summary>
    public void Init(float x) {
        this.x = x;
    }

    private void Start() {
        sr = GetComponent<SpriteRenderer>();
        rb = GetComponent<Rigidbody2D>();
        box = GetComponent<BoxCollider2D>();
        animator = GetComponent<Animator>();
        player = GameObject.Find("Player");

        rb.AddForce(new Vector3(x, -1f, 0f) * force);

        StartCoroutine(Spawn());
    }

    // Delay before moving towards player
    IEnumerator Spawn() {
        yield return new WaitForSeconds(2f);
        animator.SetBool("isReady", true);

        // The loop stops if the player object is destroyed, because a destroyed object tests
        // false.
        while (!isDead && player) {
            rb.AddForce((player.transform.position - transform.position).normalized * force / 3f);
            yield return new WaitForSeconds(0.1f);
        }
    }

    // Destroy the egg off screen - not based on time
    public override void OnBecameInvisible() {
        Destroy(gameObject);
    }

    private void OnCollisionEnter2D(Collision2D collision) {
        if (collision.gameObject.tag == "Player" || collision.gameObject.tag == "Ally") {
            collision.gameObject.SendMessage("Damage");
            // With health 1, this one point of damage kills the egg unless it is already dying.
            Damage(1);
        }
    }

    public override void Damage(float damage) {
        health -= damage;

        PlayEnemyHitSound();

        if (health <= 0.0f && !isDead) {
            isDead = true;
            box.enabled = false;
            StartCoroutine("Die");
        } else {
            StartCoroutine("Flash");
        }
    }

    IEnumerator Flash() {
        for (int i = 0; i < 2; i++) {
            sr.material.SetFloat("_FlashAmount", 1);
            yield return new WaitForSeconds(0.035f);
            sr.material.SetFloat("_FlashAmount", 0);
            yield return new WaitForSeconds(0.035f);
        }
    }

    IEnumerator Die() {
        animator.SetBool("isDead", true);

        // Waits 0.417 s while the death animation plays, then removes the egg.
        yield return new WaitForSeconds(0.417f);

        Destroy(gameObject);
    }

    /// <summary>
    /// Waits deathTime seconds, 10 by default, then runs the same Die sequence.
    /// </summary>
    IEnumerator DeathCountdown() {
        yield return new WaitForSeconds(deathTime);
        StartCoroutine("Die");
    }
}
