/*
 * An enemy that fades in, trails a target at a random offset, blinks when hit and plays a death
 * animation at zero health. Each behaviour runs as its own coroutine. The shared isDead flag ends
 * movement and switches Damage from flashing to dying.
 */
using System.Collections;
using UnityEngine;

public class Wisp : Enemy
{
    public float score;

    private CircleCollider2D circle;
    private GameObject camera;
    private Animator animator;

    private Vector3 offset;
    private ParticleSystem particles;

    private SpriteRenderer sr;

    private Transform toFollow;

    private Wisp()
    {
        health = 2f;
        isDead = false;
    }

    private void Start()
    {
        particles = GetComponentInChildren<ParticleSystem>();
        sr = GetComponent<SpriteRenderer>();
        circle = GetComponent<CircleCollider2D>();
        animator = GetComponent<Animator>();
        camera = GameObject.FindGameObjectWithTag("MainCamera");

        StartCoroutine("FadeIn");
    }

    public void StartFadeIn()
    {
        StartCoroutine("FadeIn");
    }

    private IEnumerator FadeIn()
    {
        // Eleven steps raise alpha from 0 to 1 in steps of 0.1, taking about 1.1 seconds in all.
        for (var i = 0; i <= 10; i++)
        {
            sr.material.color = new Color(1f, 1f, 1f, 0.1f * i);
            yield return new WaitForSeconds(.1f);
        }
    }

    public void StartFadeOut()
    {
        StartCoroutine(FadeOut());
    }

    public void StartFadeOutAndDestroyAfter()
    {
        StartCoroutine(FadeOut(true));
    }

    private IEnumerator FadeOut(bool destroyAfter = false)
    {
        for (var i = 10; i >= 0; i--)
        {
            sr.material.color = new Color(1f, 1f, 1f, 0.1f * i);
            yield return new WaitForSeconds(.1f);
        }

        if (destroyAfter)
        {
            Destroy(gameObject);
        }
    }

    public void StartMove(Transform toFollow, float radius)
    {
        this.toFollow = toFollow;
        // The offset is fixed for the whole move, so the wisp holds a steady spot near toFollow
        // rather than its exact position.
        offset = BezierCurveManager.GetRandomVector3WithinRadius(Vector3.zero, radius);

        StartCoroutine(Move());
    }


    public void EnableCollider()
    {
        circle.enabled = true;
    }

    private IEnumerator Move()
    {
        while (!isDead)
        {
            // Time runs from 0 to 0.025 in steps of 0.0001, about 250 steps of 0.01 seconds each,
            // then the inner loop restarts from 0 until the wisp dies.
            for (var time = 0f; time <= 0.025f && !isDead; time += .0001f)
            {
                transform.position =
                    BezierCurveManager.HandleStraightLineMove(transform.position, toFollow.position + offset, time);
                yield return new WaitForSeconds(.01f);
            }
        }
    }

    /// <summary>
    /// Overridden with an empty body, so collisions trigger no behaviour here.
    /// </summary>
    public override void OnCollisionEnter2D(Collision2D collision)
    {
    }

    public override void Damage(float damage)
    {
        health -= damage;
        PlayEnemyHitSound();

        // Example: from 2 health, a hit of 1 leaves 1 and flashes. A second hit reaches 0, marks
        // the wisp dead and disables its collider so it stops taking collider hits.
        if (health <= 0f && !isDead)
        {
            isDead = true;
            circle.enabled = false;
            StartCoroutine("Die");
        }
        else
        {
            // Once dead, later Damage calls land here and flash instead of dying again.
            StartCoroutine("Flash");
        }
    }

    private IEnumerator Flash()
    {
        for (var i = 0; i < 2; i++)
        {
            sr.material.SetFloat("_FlashAmount", 1f);
            yield return new WaitForSeconds(.035f);
            sr.material.SetFloat("_FlashAmount", 0f);
            yield return new WaitForSeconds(.035f);
        }
    }

    private IEnumerator Die()
    {
        // The object is hidden, not destroyed, after a 0.1-second delay.
        animator.SetBool("isDead", true);
        yield return new WaitForSeconds(.1f);
        sr.enabled = false;
    }
}
