/*
 * A one-hit enemy that, once Init runs, moves straight down toward a point at y -3 in a coroutine,
 * ending the loop at y -2 or on death, then waits 2.5 seconds and destroys itself. A lethal hit
 * disables the collider, starts the death animation, awards pickups and score, and calls Explode;
 * any other hit flashes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Viper : Enemy {
    private SpriteRenderer sr;
    private BoxCollider2D box;
    private Animator animator;
    public float score = 25f;
    private GameObject camera;

    public Viper() {
        // One health point, so any hit kills it.
        health = 1f;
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

        // The same descent as Strider.
        while (transform.position.y > -2f && !isDead) {
            transform.position = BezierCurveManager.HandleStraightLineMove(transform.position, target, i);
            yield return new WaitForSeconds(0.01f);
            // After 100 steps of roughly 0.01 seconds each, the factor reaches 0.01.
            i += 0.0001f;
        }

        yield return new WaitForSeconds(2.5f);
        Destroy(gameObject);
    }

    public override void Damage(float damage) {
        health -= damage;

        PlayEnemyHitSound();

        // The isDead check keeps a second lethal hit from awarding pickups and score twice.
        if (health <= 0.0f && !isDead) {
            isDead = true;
            box.enabled = false;
            animator.SetBool("isDead", true);

            HandleWeaponPickups(1);
            HandleScore(score);
            // The score is handled here, before Explode.
            Explode();
        } else {
            StartCoroutine(Flash());
        }
    }
}
