/*
 * An orbiting enemy that circles a center point at a radius that slowly grows and shrinks. Start
 * hides it and runs Spawn, which grows it and only then enables its collider and isReady, and
 * Shoot needs isReady. On death it hides its sprite and particles but stays in the scene, so
 * Respawn can restore full health and rerun Spawn.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class Skull : Enemy
{
    private float angle;
    private Vector3 center;
    /// <summary>
    /// Copied from the constructor's health in Start so Respawn can restore it.
    /// </summary>
    private float maxHealth;
    private SpriteRenderer sr;
    private CircleCollider2D circle;
    private Animator animator;
    private ParticleSystem particleSystem;
    private GameObject camera;
    private Transform deathComet;
    public UbhShotCtrl ubhShotCtrl;
    public bool isAttacking;
    private bool isReady;

    public float distance = 1f;
    public float rotateSpeed = 0.5f;
    public int fluctuationRange = 5;


    public Skull()
    {
        health = 5;
        isDead = false;
    }

    // Start is called before the first frame update
    void Start()
    {
        maxHealth = health;

        sr = GetComponent<SpriteRenderer>();
        circle = GetComponent<CircleCollider2D>();
        animator = GetComponent<Animator>();
        particleSystem = GetComponent<ParticleSystem>();

        camera = GameObject.FindGameObjectWithTag("MainCamera");

        circle.enabled = false;
        gameObject.transform.localScale = new Vector3(0, 0, 0);
        StartCoroutine("Spawn");
        StartCoroutine("FluctuateDistance");
    }

    public void StartShoot()
    {
        if (!isDead)
            StartCoroutine("Shoot");
    }

    IEnumerator Shoot()
    {
        if(!isDead && isReady)
        { 
            isAttacking = true;
            animator.SetBool("isShooting", true);

            ubhShotCtrl.m_shotList[0].m_shotObj.GetComponent<UbhRandomShot>().m_randomCenterAngle = Random.Range(120f, 240f);
            ubhShotCtrl.StartShotRoutine(0);
            // Polls every 0.1 seconds so isAttacking and the animation stay set until the shot
            // routine finishes.
            while (ubhShotCtrl.shooting)
            {
                yield return new WaitForSeconds(0.1f);
            }

            animator.SetBool("isShooting", false);
            isAttacking = false;
        }
    }

    IEnumerator Spawn()
    {
        // Scale grows from 0 in steps of 0.1 every 0.1 seconds to about 1 before the collider is
        // enabled.
        for(float i =0; i <= 1.1f; i += 0.1f)
        {
            gameObject.transform.localScale = new Vector3(i, i, i);
            yield return new WaitForSeconds(0.1f);
        }
        circle.enabled = true;
        isReady = true;
    }

    IEnumerator FluctuateDistance()
    {
        while (true)
        {
            // With fluctuationRange 5, distance rises by 0.05 over half a second and then falls
            // back, e.g. 1.0 to 1.05 to 1.0.
            for (int i = 0; i < fluctuationRange; i++)
            {
                distance += 0.01f;
                yield return new WaitForSeconds(0.1f);
            }
            for (int i = 0; i < fluctuationRange; i++)
            {
                distance -= 0.01f;
                yield return new WaitForSeconds(0.1f);
            }
        }
    }

    private void FixedUpdate()
    {
        Spin();

        // Unity's bool test on a Transform is false when it is unassigned or destroyed, so the
        // skull then keeps its last center.
        if (deathComet)
        {
            SetCenter(deathComet.position);
        }
    }

    private void Spin()
    {
        // rotateSpeed is in radians per second; the (sin, cos) offset puts angle 0 straight above
        // center and moves clockwise as angle grows, e.g. angle π/2 gives offset (distance, 0).
        angle += rotateSpeed * Time.deltaTime;

        var offset = new Vector3(Mathf.Sin(angle), Mathf.Cos(angle), 0) * distance;
        transform.position = center + offset;
    }

    /// <summary>
    /// angle is in radians; the deathComet transform, if given, overrides center on every physics
    /// step.
    /// </summary>
    public void SetOriginAngle(float angle, Vector3 center, Transform deathComet)
    {
        this.angle = angle;
        this.center = center;
        this.deathComet = deathComet;
    }

    public void SetCenter(Vector3 center)
    {
        this.center = center;
    }

    public void Respawn()
    {
        //only respawn if isDead is true
        if (isDead)
        {
            gameObject.transform.localScale = new Vector3(0, 0, 0);
            health = maxHealth;
            isDead = false;
            isReady = false;
            sr.enabled = true;
            particleSystem.Play();
            animator.SetBool("isDead", false);
            StartCoroutine("Spawn");
        }
    }

    public override void Damage(float damage)
    {
        health -= damage;
        PlayEnemyHitSound();

        if (health <= 0 && !isDead)
        {
            isDead = true;
            circle.enabled = false;
            Explode();
        }
        //flash
        else
        {
            StartCoroutine(Flash());
        }

    }

    public override void Explode()
    {
        _explosionController.Explode(transform, _explosionController.explosionPoolSmall, explosionColor);
        sr.enabled = false;
        particleSystem.Stop();
    }
}
