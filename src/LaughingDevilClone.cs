/*
 * Runs a short-lived copy of the devil face. It fades in on spawn, waits for LaughingDevil to call
 * StartPhase1 or StartPhase2, flies one or two straight-line legs, laughs, drops a bulletBomb if
 * still alive and then kills itself. Every death goes through Damage, which disables the collider,
 * fades the face and runs Die to award pickups and score before the object is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LaughingDevilClone : Enemy
{
    public float score;
    public GameObject teeth;
    public Material blackAfterSpreadParticle;
    public Material redAfterSpreadParticle;
    public GameObject bulletBomb;

    private SpriteRenderer sr;
    private SpriteRenderer teethSr;
    private CircleCollider2D circle;
    private Animator animator;
    private Animator teethAnimator;

    private LaughingDevilClone()
    {
        // This is the default health; StartPhase2 overwrites it with the value it is given.
        health = 10;
        isDead = false;
    }

    private void Start()
    {
        circle = GetComponent<CircleCollider2D>();
        sr = GetComponent<SpriteRenderer>();
        teethSr = teeth.GetComponent<SpriteRenderer>();
        animator = GetComponent<Animator>();
        teethAnimator = teeth.GetComponent<Animator>();

        sr.material.color = new Color(1, 1, 1, 0);
        teethSr.color = new Color(1, 1, 1, 0);
        // The collider stays off until a phase coroutine turns it on, so the clone can't be hit
        // while it is only fading in.
        circle.enabled = false;

        StartCoroutine("FadeInFace");
        StartCoroutine("FadeInTeeth");
    }

    private IEnumerator FadeInFace()
    {
        for (int i = 0; i <= 10; i++)
        {
            sr.material.color = new Color(1, 1, 1, 0.1f * i);
            yield return new WaitForSeconds(0.1f);
        }
    }

    private IEnumerator FadeInTeeth()
    {
        for (int i = 0; i <= 10; i++)
        {
            teethSr.color = new Color(1, 1, 1, 0.1f * i);
            yield return new WaitForSeconds(0.1f);
        }
    }

    private IEnumerator FadeOutFace()
    {
        for (int i = 10; i >= 0; i--)
        {
            sr.material.color = new Color(1, 1, 1, 0.1f * i);
            // Eleven steps of 0.0417 seconds take about 0.46 seconds, close to the 0.417-second
            // wait in Die before destruction.
            yield return new WaitForSeconds(0.0417f);
        }
    }

    private IEnumerator FadeOutTeeth()
    {
        for (int i = 10; i >= 0; i--)
        {
            teethSr.color = new Color(1, 1, 1, 0.1f * i);
            yield return new WaitForSeconds(0.1f);
        }
    }

    public void StartPhase1(Vector3 direction)
    {
        // The boss calls this one second after spawning the clone. By then Start has set circle
        // and teethAnimator, which the coroutine needs.
        StartCoroutine("Phase1", direction);
    }

    private IEnumerator Phase1(Vector3 direction)
    {
        circle.enabled = true;

        for (float i = 0; i < 1; i += 0.01f)
        {
            transform.position = BezierCurveManager.HandleStraightLineMove(transform.position, direction, i);
            yield return new WaitForSeconds(0.01f);
        }

        yield return new WaitForSeconds(1);
        teethAnimator.SetBool("isLaughing", true);

        yield return new WaitForSeconds(2);

        // The bomb drops only if the clone is still alive. Passing its full health to Damage then
        // takes health to exactly zero, which runs the normal death path.
        if (!isDead)
        {
            Instantiate(bulletBomb, transform.position, Quaternion.identity);
        }
        Damage(health); // Kill itself regardless due to its nature (honestly fair)
    }

    public void StartPhase2(List<Vector3> directions, float health)
    {
        this.health = health;
        StartCoroutine("Phase2", directions);
    }

    private IEnumerator Phase2(List<Vector3> directions)
    {
        circle.enabled = true;

        // The clone travels to directions[0] and then to directions[1], about 100 steps each, with
        // a half-second pause between.
        for (float i = 0; i < 1; i += 0.01f)
        {
            transform.position = BezierCurveManager.HandleStraightLineMove(transform.position, directions[0], i);
            yield return new WaitForSeconds(0.01f);
        }

        yield return new WaitForSeconds(0.5f);

        for (float i = 0; i < 1; i += 0.01f)
        {
            transform.position = BezierCurveManager.HandleStraightLineMove(transform.position, directions[1], i);
            yield return new WaitForSeconds(0.01f);
        }

        yield return new WaitForSeconds(0.5f);

        teethAnimator.SetBool("isLaughing", true);

        yield return new WaitForSeconds(2);

        if (!isDead)
        {
            Instantiate(bulletBomb, transform.position, Quaternion.identity);
        }
        Damage(health); // Kill itself regardless due to its nature (honestly fair)
    }

    private void Update()
    {
        if (!isDead && !GameIsPaused())
        {
            SineMovement();
        }
    }

    private void SineMovement()
    {
        transform.Translate(new Vector3(0, 0.0025f * Mathf.Sin(2 * Time.time), 0));
    }

    public override void Damage(float damage)
    {
        health -= damage;
        PlayEnemyHitSound();
        // isDead makes the death branch run only once; it disables the collider, starts Die and
        // fades the face at the same time.
        if (health <= 0 && !isDead)
        {
            isDead = true;
            circle.enabled = false;
            StartCoroutine("Die");
            StartCoroutine("FadeOutFace");
        }
        else
        {
            StartCoroutine("Flash");
        }
    }

    private IEnumerator Flash()
    {
        ParticleSystem particles = GetComponentInChildren<ParticleSystem>();

        // Flashes twice, 0.035 seconds on and 0.035 off, about 0.14 seconds in all. Each flash
        // sets the sprite's _FlashAmount and swaps the child particle material from red to black.
        for (int i = 0; i < 2; i++)
        {
            sr.material.SetFloat("_FlashAmount", 1);
            particles.GetComponent<Renderer>().material = redAfterSpreadParticle;
            yield return new WaitForSeconds(0.035f);
            sr.material.SetFloat("_FlashAmount", 0);
            particles.GetComponent<Renderer>().material = blackAfterSpreadParticle;
            yield return new WaitForSeconds(0.035f);
        }
    }

    /// <summary>
    /// Pickups use a count of 1, against 10 for the boss. The teeth's isDead animation gets 0.417
    /// seconds before the object is destroyed.
    /// </summary>
    private IEnumerator Die()
    {
        teethAnimator.SetBool("isDead", true);
        HandleWeaponPickups(dropRate, 1);
        HandleScore(score);
        yield return new WaitForSeconds(0.417f);
        Destroy(this.gameObject);
    }
}
