/*
 * An enemy with 100 health that flashes on each non-lethal hit. On the lethal hit it switches the
 * animator to its death state, turns off its collider and drifts under very low gravity for one
 * second before it is destroyed.
 */
using System.Collections;
using UnityEngine;

public class Brain : Enemy
{
    public GameObject pinkBullet;
    public float thrust = 5f;
    private bool isDead;
    private SpriteRenderer sr;
    private Animator animator;
    private BoxCollider2D box;
    private Rigidbody2D rb;

    public Brain() {
        health = 100f;
    }

    void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        animator = GetComponent<Animator>();
        box = GetComponent<BoxCollider2D>();
        rb = GetComponent<Rigidbody2D>();
    }

    void Update()
    {
    }

    public override void Damage(float damage)
    {
        health -= damage;
        PlayEnemyHitSound();

        // The isDead check stops the death sequence from starting twice; once dead, any further
        // call falls into the else branch and only flashes.
        if (health <= 0f && !isDead) {
            animator.SetBool("isDead", true);
            box.enabled = false;
            StartCoroutine("Death");
            isDead = true;
        } else {
            StartCoroutine("Flash");
        }
    }

    IEnumerator Flash()
    {
        for (int i = 0; i < 2; i++) {
            sr.enabled = false;
            yield return new WaitForSeconds(.025f);
            sr.enabled = true;
            yield return new WaitForSeconds(.025f);
        }
    }

    IEnumerator Death()
    {
        // A tiny gravity scale makes the body sink slowly during the one-second death wait.
        rb.gravityScale = .01f;
        yield return new WaitForSeconds(1f);
        Destroy(this.gameObject);
    }
}
