/*
 * Runs an enemy that, once Init is called, moves toward a point at y -3 in small steps until it
 * passes y -2; it then waits 2.5 s and removes itself. A lethal hit turns off the collider, starts
 * the death animation, awards pickups and score at once, and destroys the object 0.333 s later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Strider : Enemy {
    private SpriteRenderer sr;
    private BoxCollider2D box;
    private Animator animator;
    public float score = 25f;
    private GameObject camera;

    public Strider() {
        health = 12f;
        isDead = false;
    }

    public override void Init() {
        sr = GetComponent<SpriteRenderer>();
        box = GetComponent<BoxCollider2D>();
        animator = GetComponent<Animator>();
        camera = GameObject.FindGameObjectWithTag("MainCamera");

        StartCoroutine("FlyDown");
    }

    IEnumerator FlyDown() {
        Vector3 target = new Vector3(transform.position.x, -3f, 0f);
        float i = 0f;

        while (transform.position.y > -2f && !isDead) {
            // The interpolation factor grows by 0.0001 every 0.01 s step. The loop ends as soon as
            // y reaches -2, before the target at -3, or when the enemy dies.
            transform.position = BezierCurveManager.HandleStraightLineMove(transform.position, target, i);
            yield return new WaitForSeconds(0.01f);
            i += 0.0001f;
        }

        yield return new WaitForSeconds(2.5f);
        Destroy(gameObject);
    }

    public override void Damage(float damage) {
        health -= damage;

        PlayEnemyHitSound();

        if (health <= 0.0f && !isDead) {
            isDead = true;
            box.enabled = false;
            animator.SetBool("isDead", true);
            StartCoroutine("Death");
        } else {
            StartCoroutine("Flash");
        }
    }

    IEnumerator Flash() {
        for (int i = 0; i < 2; i++) {
            sr.material.SetFloat("_FlashAmount", 1);
            yield return new WaitForSeconds(0.035f);
            sr.material.SetFloat("_FlashAmount", 0);
            yield return new WaitForSeconds(0.035f);
        }
    }

    IEnumerator Death() {
        HandleWeaponPickups(1);
        HandleScore(score);

        // Pickups and score are granted before this delay, so they count even though the object
        // stays for its death animation.
        yield return new WaitForSeconds(0.333f);
        sr.enabled = false;
        Destroy(gameObject);
    }
}
