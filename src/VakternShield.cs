/*
 * Breakable shield belonging to the Vaktern eye. Enough damage turns off its collider and plays
 * its broken animation. After restoreTime seconds it comes back at full maxHealth, as long as the
 * eye is still alive.
 */
using System.Collections;
using UnityEngine;

public class VakternShield : Enemy
{
    private Animator animator;
    private SpriteRenderer sr;
    private CircleCollider2D circle;
    private VakternEye eye;

    public float maxHealth = 15f;
    public float restoreTime = 5f;

    public VakternShield()
    {
        health = 15f;
        isDead = false;
    }

    private void Start()
    {
        // Instantiate
        health = maxHealth;
        animator = GetComponent<Animator>();
        sr = GetComponent<SpriteRenderer>();
        circle = GetComponent<CircleCollider2D>();
        eye = GetComponentInParent<VakternEye>();
    }
    
    public void RestoreShield()
    {
        // Restoring is skipped once the eye has died, so the shield stays broken.
        if (!eye.isDead)
        {
            animator.SetBool("isDead", false);
            // Health may have gone further below zero while broken; this resets it to maxHealth
            // whatever its value.
            health = maxHealth;
            circle.enabled = true;
            isDead = false;
        }
    }

    private IEnumerator RestoreShieldRoutine()
    {
        yield return new WaitForSeconds(restoreTime);
        RestoreShield();
    }

    public override void Damage(float damage)
    {
        health -= damage;
        PlayEnemyHitSound();

        // While the eye is dead the shield can't break, and lethal hits only flash.
        if (health <= 0 && !isDead && !eye.isDead)
        {
            isDead = true;
            circle.enabled = false;
            animator.SetBool("isDead", true);
            StartCoroutine(RestoreShieldRoutine());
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
