/*
 * Vaktern projectile that grows in over about 2 s, then drifts under gravity while spinning and
 * shrinks away after deathTime. Touching anything explodes it and damages a Player or Ally.
 * Shooting it down explodes it and releases numBulletsToSpawn bullets aimed at the player before
 * it is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VakternShot : Enemy
{
    private Player player;
    private Rigidbody2D rb;
    private CircleCollider2D circle;
    private SpriteRenderer sr;
    
    public GameObject bullet;
    public int numBulletsToSpawn = 3;
    public float rotationSpeed;
    public float deathTime;
    public float appliedGravity;
    public AudioSource fallSound;

    public VakternShot()
    {
        isDead = false;
        health = 3;
    }

    private void Start()
    {
        player = FindObjectOfType<Player>();
        
        rb = GetComponent<Rigidbody2D>();
        circle = GetComponent<CircleCollider2D>();
        sr = GetComponent<SpriteRenderer>();
        
        // No collider while growing, so it can neither hit nor be hit until fully sized.
        circle.enabled = false;
        StartCoroutine(Grow());
    }
    
    /// <summary>
    /// Called right after Instantiate, before Start, and read only once growth ends, so the value
    /// is always in place in time.
    /// </summary>
    public void SetGravityScale(float gravityScale)
    {
        appliedGravity = gravityScale;
    }
    
    private IEnumerator Grow()
    {
        transform.localScale = Vector3.zero;
        // Scale rises in 0.05 steps every 0.1 s, roughly 21 steps or about 2 s.
        for (float i = 0;  i <= 1.05f; i += 0.05f)
        {
            transform.localScale = new Vector3(1 * i, 1 * i, 1 * i);
            yield return new WaitForSeconds(0.1f);
        }
        
        circle.enabled = true;
        // Zero means no gravity was set, so the shot drifts up or down at 0.4, chosen at random.
        if (appliedGravity == 0)
        {
            rb.gravityScale = Random.Range(0, 2) == 1 ? -0.4f : 0.4f;
        }
        else
        {
            rb.gravityScale = appliedGravity;
        }

        fallSound.Play();
        yield return new WaitForSeconds(deathTime);
        for (float i = 1;  i >= 0f; i -= 0.05f)
        {
            transform.localScale = new Vector3(1 * i, 1 * i, 1 * i);
            yield return new WaitForSeconds(0.1f);
        }
        Destroy(gameObject);
    }

    private IEnumerator ShootAtPlayer()
    {
        for (int i = 0; i < numBulletsToSpawn; i++)
        {
            float angleToPlayer = GetPlayersAngle();
            // The angle is negated to become the bullet's z rotation, with up to 5° of random
            // spread per bullet.
            angleToPlayer = UnityEngine.Random.Range(-angleToPlayer - 5f, -angleToPlayer + 5f);
            Instantiate(bullet, this.transform.position, Quaternion.Euler(0, 0, angleToPlayer));
            yield return new WaitForSeconds(0.1f);
        }
        // Destroying here also ends Grow, which may still be running.
        Destroy(gameObject);
    }
    
    private float GetPlayersAngle()
    {
        // Add the angle relative to the player
        if (player)
        {
            // The vector points from the player to the shot. Its unsigned angle to -x is 0 when
            // the player is straight to the right, and the sign depends on whether the shot is
            // below the player. With the player directly above, this gives 90, made -90, which
            // ShootAtPlayer turns into about +90, so the bullet points up.
            Vector2 playerDirection = this.transform.position - player.transform.position;
            var directionMultiplier = this.transform.position.y < player.transform.position.y ? -1.0f : 1.0f;
            return Vector2.Angle(-Vector2.right, playerDirection) * directionMultiplier;
        }
        // Without a player the angle is 0, so the bullets fly along +x.
        return 0;
    }

    private void FixedUpdate()
    {
        if (!isDead)
            Rotate();
    }
    
    private void Rotate()
    {
        // Inside FixedUpdate, Time.deltaTime is the fixed step, so rotationSpeed is in degrees per
        // second.
        rb.MoveRotation(rb.rotation + rotationSpeed * Time.deltaTime);
    }

    private void SpawnExplosion()
    {
        // The explosion takes its colour from the material's _FlashColor.
        FindObjectOfType<ExplosionManager>().SpawnExplosion(this.transform.position, 1, 0, sr.material.GetColor("_FlashColor"));
    }

    public override void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player" || collision.gameObject.tag == "Ally")
        {
            collision.gameObject.SendMessage("Damage");
        }
        SpawnExplosion();
        Destroy(gameObject);
    }
    
    public override void Damage(float damage)
    {
        health -= damage;
        PlayEnemyHitSound();
        
        if (health <= 0 && !isDead)
        {
            isDead = true;
            circle.enabled = false;
            SpawnExplosion();
            StartCoroutine(ShootAtPlayer());
        }
        else
        {
            StartCoroutine("Flash");
        }
    }

    private IEnumerator Flash()
    {
        for (int i = 0; i < 2; i++)
        {
            sr.material.SetFloat("_FlashAmount", 1);
            yield return new WaitForSeconds(0.035f);
            sr.material.SetFloat("_FlashAmount", 0);
            yield return new WaitForSeconds(0.035f);
        }
    }
}
