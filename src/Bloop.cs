/*
 * A floating enemy that bobs up and down while alive and the game is not paused, starting with 5
 * health. Damage drives everything else: each hit sets the hurt animation flag, subtracts health
 * and plays the hit sound, then either starts the death sequence once or runs a short white flash.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bloop : Enemy
{
    public GameObject acceptableDamage;
    SpriteRenderer sr;
    BoxCollider2D box;
    Animator animator;
    
    public Bloop()
    {
        this.health = 5f;
        this.isDead = false;
    }

    void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        animator = GetComponent<Animator>();
        box  = GetComponent<BoxCollider2D>();
    }

    void Update()
    {
        if (!this.isDead && !GameIsPaused()) {
            // The step is 0.001 × sin(time) per frame, so how far the enemy bobs grows with frame
            // rate.
            transform.Translate(new Vector3(0f, 0.001f * Mathf.Sin(1f * Time.time), 0f));
        }
    }

    public override void Damage(float damage)
    {
        if (!animator.GetBool("isHurt"))
        {
            animator.SetBool("isHurt", true);
        }

        this.health -= damage;
        
        PlayEnemyHitSound();

        // The isDead check keeps Die from starting twice, and disabling the collider stops further
        // hits during the 0.6 s explosion before the object is destroyed.
        if (this.health <= 0 && !isDead)
        {
            this.isDead = true;
            box.enabled = false;
            StartCoroutine("Die");
        } else
        {
            StartCoroutine("Flash");       
        }
    }

    IEnumerator Flash()
    {
        for (int i = 0; i < 2; i++)
        {
            sr.material.SetFloat("_FlashAmount", 1);
            yield return new WaitForSeconds(.035f);

            sr.material.SetFloat("_FlashAmount", 0);
            yield return new WaitForSeconds(.035f);
        }

    }

    IEnumerator Die()
    {
        FindObjectOfType<ExplosionManager>().SpawnExplosion(transform.position, 3, .2f);
        yield return new WaitForSeconds(.6f);
        Destroy(this.gameObject);
    }
}
