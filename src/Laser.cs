/*
 * The player's bullet. An Init overload pushes it and sets damage, and Start caches components and
 * schedules LaserDie. Update also destroys it outright once myTime passes lifespan. Touching a
 * solid collider damages enemy-side tags, can take on the target's flash color, plays the hit
 * sound and runs Death.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

public class Laser : MonoBehaviour
{
    /// <summary>
    /// Tags that receive Damage. Any other solid hit still ends the bullet.
    /// </summary>
    private static readonly List<string> validTags = new() {"Enemy", "Shield", "Enemy (Immune to Splash Damage)" };
    public float speed = 5f;
    public float deathTime = 1.5f;
    public float damage = 1f;
    public bool matchColor = true;
    /// <summary>
    /// A hard cap checked in Update, separate from deathTime. If deathTime is longer, the bullet is
    /// destroyed before its timed Death animation starts.
    /// </summary>
    protected float lifespan = 1.5f;
    
    protected bool isDead = false;
    protected SpriteRenderer sr;
    protected Rigidbody2D rb;
    protected CircleCollider2D circle;
    protected Animator animator;
    protected float myTime = 0f;
    protected AudioSource hit;

    // Start is called before the first frame update
    private void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        rb = GetComponent<Rigidbody2D>();
        circle = GetComponent<CircleCollider2D>();
        animator = GetComponent<Animator>();
        hit = GetComponent<AudioSource>();

        StartCoroutine("LaserDie");
    }

    public void Init(float dmg)
    {
        // The Rigidbody2D is fetched here so Init works even when it is called before Start.
        rb = GetComponent<Rigidbody2D>();
        rb.AddForce(new Vector2(0, speed));
        damage = dmg;
    }
    
    public void Init(float dmg, float direction, bool reorient = false)
    {
        rb = GetComponent<Rigidbody2D>();
        // direction is the sideways force. For example, direction 2 with speed 5 pushes with (2,
        // 5).
        rb.AddForce(new Vector2(direction, speed));
        damage = dmg;
        if (reorient)
        {
            StartCoroutine("ReOrient");
        }
    }

    public void Init(float dmg, Vector3 direction)
    {
        rb = GetComponent<Rigidbody2D>();
        // The vector is scaled but not normalized, so its length changes the push strength.
        rb.AddForce(direction * speed);
        damage = dmg;
    }
    
    private void Update()
    {
        myTime += Time.deltaTime;
        if (myTime > lifespan)
        {
            Destroy(gameObject);
        }
    }

    public virtual void OnTriggerEnter2D(Collider2D collision)
    {
        // Trigger colliders are ignored.
        if (!collision.isTrigger)
        {
            if (validTags.Contains(collision.gameObject.tag))
            {
                collision.gameObject.SendMessage("Damage", damage);
                if (matchColor)
                {
                    var collisionSR = collision.gameObject.GetComponent<SpriteRenderer>();
                    if (collisionSR)
                    {
                        // Copies the target material's _FlashColor so the impact sprite matches
                        // the enemy being hit.
                        sr.color = collisionSR.material.GetColor("_FlashColor");   
                    }
                }
            }

            // The sound plays on every solid hit, whatever its tag.
            hit.Play();
            isDead = true;
            StartCoroutine("Death");
        }
    }

    private IEnumerator ReOrient()
    {
        // After 0.1 s, a bullet that is still alive loses its sideways drift. It is restarted
        // straight up, turned 90 degrees, and its hit volume is lowered to 0.01.
        yield return new WaitForSeconds(0.1f);
        if (!isDead)
        {
            hit.volume = 0.01f;
            rb.velocity = Vector2.zero;
            rb.AddForce(new Vector2(0, speed));
            transform.rotation = Quaternion.Euler(0f, 0f, 90f);
        }
    }

    private IEnumerator LaserDie()
    {
        yield return new WaitForSeconds(deathTime);
        StartCoroutine("Death");
    }

    private IEnumerator Death()
    {
        // Mirrors the sprite on x half the time.
        if (UnityEngine.Random.Range(0, 2) == 1)
        {
            Vector3 theScale = transform.localScale;
            theScale.x *= -1;
            transform.localScale = theScale;
        }
        // Random.Range(1, 4) gives 1, 2 or 3, which picks one of three death animations.
        animator.SetBool("isDead" + UnityEngine.Random.Range(1, 4), true);
        sr.flipY = (UnityEngine.Random.Range(0, 2) == 0 ? false : true);
        circle.enabled = false;
        rb.velocity = Vector3.zero;
        // The 0.25 s wait lets the chosen animation play before removal.
        yield return new WaitForSeconds(0.25f);
        Destroy(gameObject);
    }
}
