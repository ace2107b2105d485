/*
 * Handles a weak bee enemy that flies in a straight line along its local down direction at a fixed
 * speed. Any hit that takes its 3 health to zero or below kills it. If still alive after deathTime
 * seconds, it stops its particles and removes itself one second later. If killed, it halts,
 * explodes, and removes itself once its own particles are gone.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WorkerBee : Enemy
{
    private SpriteRenderer sr;
    private Rigidbody2D rb;
    private CircleCollider2D circle;
    private Animator animator;
    private new ParticleSystem particleSystem;
    private GameObject camera;

    public SpriteRenderer wings;
    public float deathTime;
    public float speed = 5f;
    public float score;

    public WorkerBee()
    {
        health = 3f;
        isDead = false;
    }

    void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        rb = GetComponent<Rigidbody2D>();
        circle = GetComponent<CircleCollider2D>();
        animator = GetComponent<Animator>();
        particleSystem = GetComponent<ParticleSystem>();
        camera = GameObject.FindGameObjectWithTag("MainCamera");

        // Started by name. The timer keeps running after a kill, but its body does nothing if
        // isDead is set by then.
        StartCoroutine("DieAfterSetTime");

        // Velocity is set once, and nothing else in this class steers the bee.
        rb.velocity = -transform.up * speed;

    }

    public override void Damage(float damage)
    {
        health -= damage;

        PlayEnemyHitSound();

        if (health <= 0 && !isDead)
        {
            isDead = true;
            StartCoroutine(Death());
        }
        else
        {
            StartCoroutine(Flash());
        }
    }

    IEnumerator Death()
    {
        circle.enabled = false;
        wings.enabled = false;
        particleSystem.Stop();
        _explosionController.Explode(transform, _explosionController.explosionPoolSmall, explosionColor);
        // Stops the body so nothing moves while the particles fade.
        rb.velocity = Vector2.zero;
        HandleWeaponPickups(1);

        sr.enabled = false;

        // The false argument checks only this object's own particle system, not those of its
        // children.
        yield return new WaitUntil(() => particleSystem.IsAlive(false) == false);
        Destroy(gameObject);
    }

    IEnumerator DieAfterSetTime()
    {
        yield return new WaitForSeconds(deathTime);

        if (!isDead)
        {
            particleSystem.Stop();
            yield return new WaitForSeconds(1f);
            Destroy(gameObject);
        }
    }
}
