/*
 * Runs an enemy that spawns a warning marker below its column, loops its first sound, and fades in
 * over about 3.3 s. Its collider turns on after 2 s, so it can be hit before it is fully visible.
 * Attack starts the bullet pattern whenever it is called from elsewhere. On lethal damage the
 * enemy stops shooting and both sounds, spawns a small explosion, awards pickups and score, and
 * destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UmbrellaFish : Enemy {
    private SpriteRenderer sr;
    private CircleCollider2D circle;
    private Animator animator;
    public float score;
    private GameObject camera;
    public GameObject warning;
    private HealingCircle healingCircle;
    private AudioSource[] sounds;
    private bool isReady = false;
    private float stoppingPoint = 1f;

    public UmbrellaFish() {
        health = 10f;
        isDead = false;
        healable = false;
    }

    private void Start() {
        sr = GetComponent<SpriteRenderer>();
        circle = GetComponent<CircleCollider2D>();
        animator = GetComponent<Animator>();
        camera = GameObject.FindGameObjectWithTag("MainCamera");
        healingCircle = GetComponentInChildren<HealingCircle>();
        sounds = GetComponents<AudioSource>();

        sr.material.color = new Color(1, 1, 1, 0);

        circle.enabled = false;

        Instantiate(warning, new Vector3(transform.position.x, -1.1f, 0), Quaternion.identity);
        sounds[0].loop = true;
        sounds[0].Play();

        StartCoroutine(FadeIn());
        // Both coroutines start in the same frame. Fade steps are 0.3 s apart, so when the
        // collider turns on at 2 s the alpha is 0.6.
        StartCoroutine(EnableCollider());
    }

    public void Attack() {
        if (!isDead) {
            ubhShotCtrl.StartShotRoutine(0f);
        }
    }

    IEnumerator FadeIn() {
        for (int i = 0; i <= 10; i++) {
            sr.material.color = new Color(1, 1, 1, 0.1f * i);
            yield return new WaitForSeconds(0.3f);
        }
    }

    IEnumerator EnableCollider() {
        yield return new WaitForSeconds(2f);
        circle.enabled = true;
    }

    public override void Damage(float damage) {
        health -= damage;

        PlayEnemyHitSound();

        if (health <= 0.0f && !isDead) {
            // Shots are stopped before isDead is set. After that, Attack does not start new ones.
            ubhShotCtrl.StopShotRoutineAndPlayingShot();
            isDead = true;
            circle.enabled = false;
            Explode();
            sounds[0].Stop();
            sounds[1].Stop();
        } else {
            StartCoroutine(Flash());
        }
    }

    // Override explode to spawn explosion and remove gameObject
    public override void Explode() {
        _explosionController.Explode(transform, _explosionController.explosionPoolSmall, explosionColor);

        HandleWeaponPickups(1);
        HandleScore(score);

        // The sprite is hidden before Destroy, so nothing is drawn while destruction is pending.
        sr.enabled = false;

        Destroy(gameObject);

    }
}
