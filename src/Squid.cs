/*
 * Runs a squid enemy that, until it dies, keeps repeating three steps: it drifts down to y 0 near
 * its starting column, fires a bullet pattern, and rises back to y 1.5. A MoveToAnimationCurve
 * component on the same object does the movement; its MoveToPoint result is yielded, so each leg
 * finishes before the next starts. Lethal damage turns off the collider, spawns a small explosion,
 * awards pickups and score, and destroys the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Squid : Enemy {
    private Rigidbody2D rb;
    private SpriteRenderer sr;
    private BoxCollider2D box;
    private Animator animator;
    public float score;
    AudioSource[] sounds;
    private GameObject camera;
    private MoveToAnimationCurve _moveToAnimationCurve;

    public Squid() {
        health = 7f;
        isDead = false;
    }

    private void Start() {
        rb = GetComponent<Rigidbody2D>();
        sr = GetComponent<SpriteRenderer>();
        box = GetComponent<BoxCollider2D>();
        animator = GetComponent<Animator>();
        sounds = GetComponents<AudioSource>();
        camera = GameObject.FindGameObjectWithTag("MainCamera");
        _moveToAnimationCurve = GetComponent<MoveToAnimationCurve>();

        StartCoroutine(FloatAndShoot());
    }

    IEnumerator FloatAndShoot() {
        // The column is read once, so the ±0.15 random offset does not build up from cycle to
        // cycle.
        float xPos = transform.position.x;

        while (!isDead) {
            yield return _moveToAnimationCurve.MoveToPoint(gameObject,
                new Vector3(x: xPos + Random.Range(-0.15f, 0.15f), y: 0f, z: transform.position.z),
                duration: Random.Range(4f, 5f));

            animator.SetBool("isShooting", true);
            // The shot routine starts just as the squid begins to rise, so it fires while moving
            // up.
            ubhShotCtrl.StartShotRoutine(0f);
            yield return _moveToAnimationCurve.MoveToPoint(gameObject,
                new Vector3(x: xPos, y: 1.5f, z: transform.position.z),
                duration: Random.Range(1.25f, 1.5f));
            animator.SetBool("isShooting", false);
        }

    }

    public override void Damage(float damage) {
        health -= damage;

        PlayEnemyHitSound();

        if (health <= 0.0f && !isDead) {
            box.enabled = false;
            isDead = true;
            Explode();
        } else {
            StartCoroutine(Flash());
        }
    }

    // Override explode to spawn explosion and remove gameObject
    public override void Explode() {
        _explosionController.Explode(transform, _explosionController.explosionPoolSmall, explosionColor);

        HandleWeaponPickups(1);
        HandleScore(score);
        Destroy(gameObject);
    }

}
