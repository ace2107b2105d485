/*
 * One damageable eye of the bull frog boss. It fades in together with its black overlay and its
 * Iris, bobs on a sine wave, drips slime particles, blinks at random and periodically fires the
 * iris shot. Each hit is also forwarded to the parent phase object through an EyeDamage message,
 * so the phase loses health alongside the eye. All the looping coroutines stop on the shared
 * isDead flag. The isAttacking flag suppresses blinking while a shot cycle runs. On death the eye
 * plays explosion bursts, fades out and destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BullFrogEye : Enemy
{
    public GameObject[] slimeParticles;
    public Transform[] slimeParticlePoints;
    public BullFrogEyeBlack bullFrogRightEyeBlack;
    public Iris iris;
    public float shotDelay;
    public GameObject[] explosions;
    public GameObject parent;
    
    private bool isAttacking;
    public float score = 200f;
    private GameObject camera;
    private float sineSpeed = 0.001f;
    private float sineRange = 30f;
    private CircleCollider2D circle;
    private SpriteRenderer sr;
    private Animator animator;

    public BullFrogEye()
    {
        health = 100;
        isDead = false;
    }

    // Start is called before the first frame update
    void Start()
    {
        camera = GameObject.FindGameObjectWithTag("MainCamera");

        circle = GetComponent<CircleCollider2D>();
        sr = GetComponent<SpriteRenderer>();
        animator = GetComponent<Animator>();

        // The eye starts fully transparent, and its collider stays off until FadeIn finishes, so
        // it cannot be hit while still invisible.
        sr.material.color = new Color(1, 1, 1, 0f);

        circle.enabled = false;

        // The four coroutines run side by side. The particle, blink and attack loops each end on
        // their next check once isDead is true.
        StartCoroutine("SpawnParticles");
        StartCoroutine("FadeIn");
        StartCoroutine("Blink");
        StartCoroutine("Attack");
    }

    IEnumerator SpawnParticles()
    {
        while (!isDead)
        {
            yield return new WaitForSeconds(Random.Range(0.25f, 0.35f));

            // A random attach point is chosen, and the particle is shifted by up to 0.05 on x.
            int spawnPoint = Random.Range(0, slimeParticlePoints.Length);
            Vector3 xOffset = new Vector3(Random.Range(-0.05f, 0.05f), 0, 0);

            Instantiate(slimeParticles[Random.Range(0, slimeParticles.Length)], slimeParticlePoints[spawnPoint].position + xOffset, Quaternion.identity);
        }
    }

    IEnumerator FadeIn()
    {
        bullFrogRightEyeBlack.TriggerFadeIn();
        iris.TriggerFadeIn();

        // The loop runs eleven steps with alpha 0, 0.1 … 1.0, about 1.1 seconds in total.
        for (int i = 0; i <= 10; i++)
        {
            sr.material.color = new Color(1, 1, 1, .1f * i);

            yield return new WaitForSeconds(.1f);
        }

        circle.enabled = true;
    }

    IEnumerator FadeOut()
    {
        bullFrogRightEyeBlack.TriggerFadeOut();
        iris.TriggerFadeOut();
        circle.enabled = false;
        for (int i = 10; i >= 0; i--)
        {
            sr.material.color = new Color(1, 1, 1, .1f * i);

            yield return new WaitForSeconds(.1f);
        }
    }

    IEnumerator Blink()
    {
        while (!isDead)
        {
            yield return new WaitForSeconds(Random.Range(2f, 8f));
            
            // The flags are checked again after the wait, because the eye may have died or started
            // attacking in the meantime.
            if (!isAttacking && !isDead)
            {
                animator.SetTrigger("isBlinking");
            }
        }
    }

    IEnumerator Attack()
    {
        // shotDelay offsets only the first cycle. After that, each cycle is 5 seconds idle
        // followed by 7 seconds with isAttacking set, a 12-second period.
        yield return new WaitForSeconds(shotDelay);

        while (!isDead)
        {
            isAttacking = false;
            yield return new WaitForSeconds(5f);

            if (!isDead)
            {
                iris.IrisRandomAimingShot();

                isAttacking = true;

                yield return new WaitForSeconds(7f);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!isDead && !GameIsPaused())
        {
            SineFloat();
        }
    }

    private void SineFloat()
    {
        // The per-frame step is 0.001·sin(7.5·time), so the bob repeats about every 0.84 seconds.
        transform.Translate(new Vector3(0, sineSpeed * Mathf.Sin(sineRange * (Time.time / 4)), 0));
    }

    public override void Damage(float damage)
    {
        health -= damage;
        PlayEnemyHitSound();

        // The message is sent before the death check, so the parent receives the killing hit as
        // well. If the parent has no EyeDamage receiver, Unity's default SendMessage logs an
        // error.
        parent.SendMessage("EyeDamage", damage);

        // The isDead guard makes sure Die starts only once, even if health keeps falling.
        if (health <= 0 && !isDead)
        {
            isDead = true;
            circle.enabled = false;

            StartCoroutine("Die");
        }
        else
        {
            bullFrogRightEyeBlack.TriggerFlash();
            StartCoroutine("Flash");
        }
    }

    IEnumerator Flash()
    {
        for (int i = 0; i < 2; i++)
        {
            sr.material.SetFloat("_FlashAmount", 1f);

            yield return new WaitForSeconds(0.035f);

            sr.material.SetFloat("_FlashAmount", 0f);

            yield return new WaitForSeconds(0.035f);
        }
    }

    IEnumerator Die()
    {
        animator.SetBool("isDead", true);

        // Setting iris.isDead switches the Iris from tracking the player to its figure-eight
        // motion.
        iris.isDead = true;

        HandleWeaponPickups(dropRate, 2);

        HandleScore(score);

        // This runs 15 bursts, each of 3 to 6 explosions (Random.Range's int upper bound is
        // exclusive) scattered within ±0.4. FadeOut starts at burst 10, so the fade overlaps the
        // last bursts.
        for (int i = 0; i < 15; i++)
        {
            int max = Random.Range(3, 7);

            for (int j = 0; j < max; j++)
            {
                int index = Random.Range(0, explosions.Length);

                Instantiate(explosions[index], transform.position + new Vector3(Random.Range(-0.4f, 0.4f), Random.Range(-0.4f, 0.4f), 0), Quaternion.identity);

                yield return new WaitForSeconds(Random.Range(0.05f, 0.1f));
            }

            if (i == 10)
            {
                StartCoroutine("FadeOut");
            }

            yield return new WaitForSeconds(0.05f);
        }
        
        Destroy(gameObject);
    }
}
