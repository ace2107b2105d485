/*
 * A beam that launches itself as soon as Start runs. A non-trigger contact within deathTime
 * damages a tagged target and ends the beam with no missiles. If it reaches deathTime without
 * contact, it dies and spawns eight missiles in a ring. Both endings go through Death, which plays
 * the hit sound, stops the beam and destroys it after 0.25 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HoningBeam : MonoBehaviour
{
    private SpriteRenderer sr;
    private static readonly List<string> validTags = new List<string> { "Enemy", "Shield", "Enemy (Immune to Splash Damage)" };
    private Rigidbody2D rb;
    private Animator animator;
    private CircleCollider2D circle;
    public float speed = 2.5f;
    public float energyCost = 15f;
    public float damage = 2f;
    public float deathTime = 0.1f;

    public GameObject honingMissile;

    private AudioSource hit;

    void Start()
    {
        sr = GetComponent<SpriteRenderer>();

        rb = GetComponent<Rigidbody2D>();

        animator = GetComponent<Animator>();

        circle = GetComponent<CircleCollider2D>();

        hit = GetComponent<AudioSource>();
        
        // A single force push at start. Like ChargeShot, the resulting speed depends on mass and
        // the physics step.
        rb.AddForce(new Vector2(0f, speed));

        StartCoroutine("HoningBeamDie");
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(!collision.isTrigger)
        {
            if (validTags.Contains(collision.gameObject.tag))
            {
                // Tagged targets receive a fixed 1 damage.
                collision.gameObject.SendMessage("Damage", 1f);
                sr.color = collision.gameObject.GetComponent<SpriteRenderer>().material.GetColor("_FlashColor");
            }
            // Stopping the timer is what keeps a beam that hit something from also spawning
            // missiles.
            StopCoroutine("HoningBeamDie");
            StartCoroutine("Death");
        }
    }

    IEnumerator HoningBeamDie()
    {
        yield return new WaitForSeconds(deathTime);
     
        // Death waits 0.25 s before destroying the beam, so the missiles below still spawn at the
        // beam's current position.
        StartCoroutine("Death");
        SpawnMissiles();
    }

    void SpawnMissiles()
    {
        // Eight missiles at 45° steps (0, 45 … 315) fan out around the full circle.
        Instantiate(honingMissile, gameObject.transform.position, Quaternion.Euler(0f, 0f, 0f));
        Instantiate(honingMissile, gameObject.transform.position, Quaternion.Euler(0f, 0f, 45f));
        Instantiate(honingMissile, gameObject.transform.position, Quaternion.Euler(0f, 0f, 90f));
        Instantiate(honingMissile, gameObject.transform.position, Quaternion.Euler(0f, 0f, 135f));
        Instantiate(honingMissile, gameObject.transform.position, Quaternion.Euler(0f, 0f, 180f));
        Instantiate(honingMissile, gameObject.transform.position, Quaternion.Euler(0f, 0f, 225f));
        Instantiate(honingMissile, gameObject.transform.position, Quaternion.Euler(0f, 0f, 270f));
        Instantiate(honingMissile, gameObject.transform.position, Quaternion.Euler(0f, 0f, 315f));
    }
    
    IEnumerator Death()
    {
        hit.Play();
        animator.SetBool("isDead", true);
        circle.enabled = false;
        // Holds the beam still during the death animation.
        rb.velocity = Vector3.zero;
        yield return new WaitForSeconds(0.250f);
        Destroy(gameObject);
    }
}
