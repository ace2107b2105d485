/*
 * Runs a spider enemy that fades in and then repeats a cycle: it fires a burst of eggs, then
 * dashes to a new random spot while bobbing up and down. Start hides the sprite and turns the
 * collider off, so the spider cannot be hit until FadeIn finishes; FadeIn then starts Shoot. Shoot
 * picks a destination and passes it to MoveSetup. MoveSetup records the start point, start time
 * and distance, which MoveTo reads every frame from Update to place the spider along the path.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Spider : Enemy {
    public float moveSpeed = 4f;
    public GameObject spiderEgg;
    public GameObject spiderFade;
    private SpriteRenderer sr;
    private CircleCollider2D circle;
    private Animator animator;
    private GameObject camera;
    // randomly position, and move towards there
    private bool isMoving = false;
    private float startTime, distance;
    private Vector3 startPosition, moveHere;
    public float score;
    AudioSource[] sounds;
    private float speed = 0.001f;
    private float range = 10f;

    public Spider() {
        health = 50f;
        isDead = false;
    }

    private void Start() {
        sr = GetComponent<SpriteRenderer>();
        circle = GetComponent<CircleCollider2D>();
        animator = GetComponent<Animator>();
        sounds = GetComponents<AudioSource>();
        camera = GameObject.FindGameObjectWithTag("MainCamera");

        sr.material.color = new Color(1, 1, 1, 0);

        circle.enabled = false;

        moveHere = transform.position;

        StartCoroutine("FadeIn");
    }

    IEnumerator FadeIn() {
        for (int i = 0; i <= 10; i++) {
            sr.material.color = new Color(1, 1, 1, 0.1f * i);
            yield return new WaitForSeconds(0.1f);
        }

        circle.enabled = true;

        StartCoroutine("Shoot");
    }

    /// <summary>
    /// Each round fires 20 eggs 0.1 s apart, about 2 s in all, then starts a move and waits 4 s
    /// before the next round. The loop ends once isDead is set.
    /// </summary>
    IEnumerator Shoot() {
        yield return new WaitForSeconds(1f);

        while (!isDead) {

            animator.SetBool("isShooting", true);
            for (int i = 0; i < 20; i++) {
                GameObject egg = Instantiate(spiderEgg, transform.position, Quaternion.identity);
                // SendMessage runs Init at once, before the egg's Start, so the sideways value is
                // already set when Start applies the launch force.
                egg.SendMessage("Init", Random.Range(-0.899f, 0.899f));

                yield return new WaitForSeconds(0.1f);
            }

            animator.SetBool("isShooting", false);

            // randomly calculate destination
            Vector3 leftPos = new Vector3(Random.Range(-1.6f, -0.4f), Random.Range(0.5f, 1f));
            Vector3 rightPos = new Vector3(Random.Range(0.4f, 1.6f), Random.Range(0.5f, 1f));

            // Picks whichever of the two random points is farther from the spider's current
            // position.
            if (Vector3.Distance(leftPos, transform.position) > Vector3.Distance(rightPos, transform.position)) {
                MoveSetup(leftPos);
            } else {
                MoveSetup(rightPos);
            }

            yield return new WaitForSeconds(4f);
        }
    }

    private void MoveSetup(Vector3 moveVector) {
        sounds[1].Play();
        moveHere = moveVector;
        isMoving = true;

        startTime = Time.time;
        distance = Vector3.Distance(transform.position, moveHere);
        startPosition = transform.position;
    }

    private void MoveTo() {

        if (isMoving) {
            // Progress is elapsed time times moveSpeed, divided by the total distance. For
            // example, moveSpeed 4 over a distance of 2 reaches 1 after 0.5 s, and Lerp clamps any
            // value past 1 to the destination.
            float diffCovered = (Time.time - startTime) * moveSpeed;
            float fracDist = diffCovered / distance;
            transform.position = Vector3.Lerp(startPosition, moveHere, fracDist);

            if (fracDist >= 1f) {
                isMoving = false;
                return;
            }

            // While the spider is still travelling, a fading after-image is left at each frame's
            // position.
            Instantiate(spiderFade, transform.position, Quaternion.identity);
        }

    }

    private void Update() {
        if (!isDead && !GameIsPaused()) {
            SineFloat();
            MoveTo();
        }
    }

    private void SineFloat() {
        // With range 10 this moves the spider by 0.001 * sin(2.5 * time) each frame, a cycle of
        // about 2.5 s. The step is applied per frame and is not scaled by frame time.
        transform.Translate(new Vector3(0, speed * Mathf.Sin(range * (Time.time / 4)), 0));
    }

    public override void Damage(float damage) {
        health -= damage;

        PlayEnemyHitSound();

        // The isDead check stops a later lethal hit from exploding the spider a second time. The
        // collider is turned off first so no more hits register.
        if (health <= 0.0f && !isDead) {
            isDead = true;
            circle.enabled = false;
            Explode();
        } else {
            StartCoroutine(Flash());
        }
    }

    // Override explode to spawn explosion and remove gameObject
    public override void Explode() {
        HandleWeaponPickups(1);
        HandleScore(score);

        _explosionController.Explode(transform, _explosionController.explosionPoolMedium, explosionColor);
        Destroy(gameObject);
    }
}
