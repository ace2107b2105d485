/*
 * A chargeable projectile. Start caches its components, Charged speeds up the animation and marks
 * it ready, and Fire drops kinematic mode, enables the collider, pushes it upward, starts a
 * lifetime timer and trail spawning, and detaches it from its parent. Its first non-trigger
 * contact damages the target and nearby targets, shows an area indicator, and runs the shared
 * death routine. Cancel removes the shot outright.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChargeShot : MonoBehaviour
{
    private SpriteRenderer sr;
    /// <summary>
    /// Objects tagged "Enemy (Immune to Splash Damage)" count as direct hits here but are missing
    /// from the splash list below, so they take only the direct damage.
    /// </summary>
    private static readonly List<string> validTags = new List<string> { "Enemy", "Shield", "Enemy (Immune to Splash Damage)" };
    private static readonly List<string> splashDamageTags = new List<string> { "Enemy", "Shield" };
    private Rigidbody2D rb;
    private Animator animator;
    private CircleCollider2D circle;

    private Quaternion rotation;

    public float speed = 2.5f;
    public float energyCost = 10f;
    public float damage = 6f;
    public float splashDamage = 1f;
    public float splashRadius = 0.1f;
    public float deathTime = 0.5f;

    public GameObject trail;
    public GameObject aoeIndicator;

    private bool isCharged = false;
    private bool isDead = false;

    private AudioSource hit;

    void Start()
    {
        sr = GetComponent<SpriteRenderer>();

        rb = GetComponent<Rigidbody2D>();

        animator = GetComponent<Animator>();

        circle = GetComponent<CircleCollider2D>();

        hit = GetComponent<AudioSource>();

        // LateUpdate reapplies this identity rotation every frame, so the sprite stays upright
        // whatever the parent or physics does to it.
        rotation = Quaternion.Euler(0, 0, 0);
    }

    public void Charged()
    {
        isCharged = true;
        animator.speed = 1.5f;
        animator.SetBool("isReady", true);
    }

    public void Fire()
    {
        animator.speed = 1.0f;
        // With the body kinematic the force below would not move it, and the collider stays off
        // until firing so a held charge collides with nothing.
        rb.isKinematic = false;
        circle.enabled = true;
        animator.SetBool("isCharged", true);
        // The force is applied once in the default force mode, so the launch speed depends on the
        // body's mass and the physics step, not on speed alone.
        rb.AddForce(new Vector2(0f, speed));
        StartCoroutine("ChargeShotDie");
        StartCoroutine("SpawnTrails");
        // From here the shot no longer moves with the object that held it while charging.
        transform.parent = null;
    }

    public void Cancel()
    {
        Destroy(gameObject);
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void LateUpdate()
    {
        transform.rotation = rotation;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(!collision.isTrigger)
        {
            if (validTags.Contains(collision.gameObject.tag))
            {
                collision.gameObject.SendMessage("Damage", damage);
                // The overlap also finds the directly hit collider when it is within splashRadius,
                // so with the default values an "Enemy" takes 6 + 1 = 7.
                HandleSplashDamage();
                // Needs a SpriteRenderer on the hit object whose material has a "_FlashColor"
                // property.
                sr.color = collision.gameObject.GetComponent<SpriteRenderer>().material.GetColor("_FlashColor");
            }
            // Any non-trigger collider ends the shot, tagged or not; isDead stops the trail loop.
            StartCoroutine("ChargeShotDeath");
            hit.Play();
            isDead = true;
            Instantiate(aoeIndicator, transform.position, Quaternion.identity);
        }
    }

    private void HandleSplashDamage()
    {
        foreach (Collider2D collider2D in Physics2D.OverlapCircleAll(transform.position, splashRadius))
        {
            if(splashDamageTags.Contains(collider2D.gameObject.tag))
            {
                collider2D.gameObject.SendMessage("Damage", splashDamage);   
            }
        }
    }

    IEnumerator ChargeShotDie()
    {
        // Timeout path: with no hit, the shot dies after deathTime (0.5 s by default). isDead is
        // not set here, so trails keep spawning until the object is destroyed.
        yield return new WaitForSeconds(deathTime);

        StartCoroutine("ChargeShotDeath");
    }

    IEnumerator SpawnTrails()
    {
        while (!isDead)
        {
            // One trail every 0.025–0.05 s, about 20 to 40 per second, each offset by up to ±0.05
            // in x and ±0.075 in y.
            yield return new WaitForSeconds(Random.Range(0.025f, 0.05f));
            Instantiate(trail, transform.position + new Vector3(Random.Range(-0.05f, 0.05f), Random.Range(-0.075f, 0.075f), 0.0f), Quaternion.identity).GetComponent<SpriteRenderer>().color = Color.white;
        }
    }

    IEnumerator ChargeShotDeath()
    {
        animator.SetBool("isDead", true);
        circle.enabled = false;
        // Freezes the shot in place while the 0.333 s death animation plays.
        rb.velocity = Vector3.zero;
        yield return new WaitForSeconds(0.333f);
        Destroy(gameObject);
    }
}
