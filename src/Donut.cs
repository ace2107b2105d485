/*
 * An enemy that spins in FixedUpdate and grows to full size before it can be hit. Once grown, it
 * fires four copies of the spread prefab every half second at right angles to its current
 * rotation. StopShooting and StartShooting toggle the firing loop. Damage follows the flash-or-die
 * pattern, and a lethal hit ends with a slow low-gravity fall.
 */
using System.Collections;
using UnityEngine;

public class Donut : Enemy
{
    public GameObject spread;
    public float thrust = 5f;
    public float rotationSpeed = 10f;
    private Rigidbody2D rb;
    private SpriteRenderer sr;
    private CircleCollider2D circle;
    private Animator animator;
    private bool isShooting = true;

    public Donut() {
        health = 25f;
        isDead = false;
    }

    void Start() {
        rb = GetComponent<Rigidbody2D>();
        sr = GetComponent<SpriteRenderer>();
        circle = GetComponent<CircleCollider2D>();
        animator = GetComponent<Animator>();

        // The collider stays off during the grow-in, so the donut cannot be hit until Spawn
        // enables it.
        circle.enabled = false;

        StartCoroutine("Spawn");
    }

    void Update()
    {
    }

    void FixedUpdate()
    {
        Spin();
    }

    private void Spin() {
        // rotationSpeed is in degrees per second; at 10, it turns about 10 degrees each second.
        rb.MoveRotation(rb.rotation + rotationSpeed * Time.deltaTime);
    }

    IEnumerator Spawn()
    {
        // From a scale of 0, this takes about 50 steps of .02 at 0.1 s each, so roughly five
        // seconds. The line after the loop snaps the scale to exactly 1.
        while (transform.localScale.x < 1f) {
            transform.localScale = new Vector3(transform.localScale.x + .02f, transform.localScale.y + .02f, 0f);
            yield return new WaitForSeconds(.1f);
        }
        transform.localScale = new Vector3(1f, 1f, 0f);
        circle.enabled = true;
        StartCoroutine("Shoot");
    }

    IEnumerator Shoot()
    {
        // The flag is checked only after each half-second wait, so StopShooting takes effect at
        // the next cycle.
        while (isShooting) {
            // Each volley is offset by the body's rotation. For example, at a rotation of 30 the
            // four shots face 120, 210, 300 and 30 degrees.
            Instantiate(spread, transform.position, Quaternion.Euler(0f, 0f, 90f + rb.rotation));
            Instantiate(spread, transform.position, Quaternion.Euler(0f, 0f, 180f + rb.rotation));
            Instantiate(spread, transform.position, Quaternion.Euler(0f, 0f, 270f + rb.rotation));
            Instantiate(spread, transform.position, Quaternion.Euler(0f, 0f, 0f + rb.rotation));

            yield return new WaitForSeconds(.5f);
        }
    }

    public void StopShooting() {
        isShooting = false;
    }

    public void StartShooting() {
        isShooting = true;
        StartCoroutine("Shoot");
    }

    public bool GetIsShooting() {
        return isShooting;
    }

    public override void Damage(float damage)
    {
        health -= damage;
        PlayEnemyHitSound();

        if (health <= 0f && !isDead) {
            animator.SetBool("isDead", true);
            circle.enabled = false;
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
        // The low gravity makes the body drift down during the .75 s before it is destroyed.
        rb.gravityScale = 0.06f;
        yield return new WaitForSeconds(.75f);
        Destroy(this.gameObject);
    }
}
