/*
 * A stationary enemy with 30 health that flashes twice on each hit. On the first lethal hit it
 * disables its collider, plays its death animation and destroys itself once the clip's time has
 * passed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Pod : Enemy
{
    public float score;
    private SpriteRenderer sr;
    private CircleCollider2D circle;
    private Animator animator;

    public Pod() {
        health = 30;
        isDead = false;
    }

    void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        circle = GetComponent<CircleCollider2D>();
        animator = GetComponent<Animator>();
    }

    
    void Update()
    {
        
    }

    public override void Damage(float damage)
    {
        health -= damage;
        PlayEnemyHitSound();
        // isDead stops later hits from restarting Die, and the early return skips the flash.
        if (health <= 0 && !isDead)
        {
            isDead = true;
            circle.enabled = false;
            StartCoroutine("Die");
            return;
        }
        StartCoroutine("Flash");
    }

    private IEnumerator Flash() {
        int count = 0;
        // There are two on/off pulses of the shader's _FlashAmount, 0.035 s each, about 0.14 s per
        // hit.
        while (count < 2) {
            sr.material.SetFloat("_FlashAmount", 1.0f);
            yield return new WaitForSeconds(0.035f);
            sr.material.SetFloat("_FlashAmount", 0.0f);
            yield return new WaitForSeconds(0.035f);
            count++;
        }
    }

    private IEnumerator Die() {
        animator.SetBool("isDead", true);
        yield return new WaitForSeconds(0.417f); // Anim Length
        Destroy(gameObject);
    }
}
