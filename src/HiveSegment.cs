/*
 * A destructible part of the hive boss that cannot be hit until the hive enables its collider;
 * after that it loses health and flashes on each hit. When it dies it passes its full starting
 * health to the hive as damage, fires its death shot, fades out and runs a chain of explosions
 * before hiding its sprite.
 */
using System.Collections;
using UnityEngine;

public class HiveSegment : Enemy
{
    private SpriteRenderer sr;
    private CircleCollider2D circle;
    private Animator animator;
    private ParticleSystem particleSystem;
    private float originalHealth;
    public TheHive theHive;
    public UbhShotCtrl deathShot;
    public Transform shotTarget;

    public HiveSegment()
    {
        this.health = 30f;
        this.isDead = false;
    }

    private void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        circle = GetComponent<CircleCollider2D>();
        // The collider stays off until TheHive calls EnableCollider once the fight begins.
        circle.enabled = false;
        // Captured in Start, so it holds the constructor value of 30 before any damage is taken.
        originalHealth = health;
    }

    public void EnableCollider()
    {
        circle.enabled = true;
    }

    public override void Damage(float damage)
    {
        health -= damage;
        PlayEnemyHitSound();
        if (health <= 0 && !this.isDead)
        {
            this.isDead = true;
            StartCoroutine(Death());
            // Returning here skips Flash, so a dying segment does not flash while it fades.
            return;
        }

        StartCoroutine(Flash());
    }

    private IEnumerator Flash()
    {
        for (int i = 0; i < 2; i++)
        {
            sr.material.SetFloat("_FlashAmount", 1f);
            yield return new WaitForSeconds(.035f);
            sr.material.SetFloat("_FlashAmount", 0f);
            yield return new WaitForSeconds(.035f);
        }
    }
    
    private IEnumerator FadeOut()
    {
        // fade out
        for (var i = 10; i >= 0; i--)
        {
            // Alpha steps from 1.0 down to 0 in 11 steps of 0.1 seconds, about 1.1 seconds in all.
            sr.material.color = new Color(1f, 1f, 1f, 0.1f * i);
            yield return new WaitForSeconds(0.1f);
        }
    }

    private IEnumerator Death()
    {
        var _explosionTime = 0.1f;
        circle.enabled = false;

        // Each destroyed segment costs the hive 30 health, its own starting value.
        theHive.Damage(originalHealth);
        deathShot.StartShotRoutine(0f);

        StartCoroutine(FadeOut());

        var explosionPoints = GetExplosionPointsFromParent(explosionPointsParent);
        yield return StartCoroutine(_explosionController.Explode(_explosionController.explosionPoolMedium,
            explosionPoints, _explosionTime, explosionColor));
        sr.enabled = false;
    }
}
