/*
 * Runs a larger squid enemy with child eyes that switches between two phases until it dies. Shoot
 * drops eggs and thrusts upward every 0.1 s until the squid passes y 1. Fall then pushes it down,
 * flips its sideways sway, and starts ShootCircleSpread, which fires rings from the eyes for as
 * long as the squid is not shooting. When Fall reaches y -0.55 it starts Shoot again, which sets
 * isShooting and so ends that ring loop. Update sways the body and keeps every surviving eye
 * centred on it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SquidMed : Enemy {
    /// <summary>
    /// ShootCircleSpread indexes eyes up to this count, so the object needs at least this many
    /// SmallEye children.
    /// </summary>
    private static int NUMBER_OF_EYES = 8;
    private Rigidbody2D rb;
    private SpriteRenderer sr;
    private BoxCollider2D box;
    private Animator animator;
    public GameObject eggs;
    public GameObject smallEye;

    public GameObject warningSign;

    public GameObject circleSpreadParent, circleSpread, circleSpreadEmpty;

    public float score;
    AudioSource[] sounds;
    private GameObject camera;
    public float thrust = 5f;
    public float fallSpeed = 2.5f;
    bool isShooting = true;
    List<SmallEye> eyes = new List<SmallEye>();
    bool fallRight = true;

    public SquidMed() {
        health = 25f;
        isDead = false;
    }

    private void Start() {
        rb = GetComponent<Rigidbody2D>();
        sr = GetComponent<SpriteRenderer>();
        box = GetComponent<BoxCollider2D>();
        animator = GetComponent<Animator>();
        sounds = GetComponents<AudioSource>();
        camera = GameObject.FindGameObjectWithTag("MainCamera");
        eyes = GetComponentsInChildren<SmallEye>().ToList();

        StartCoroutine(Spawn());

        Instantiate(warningSign, new Vector3(transform.position.x, -1.1f, 0), Quaternion.identity);
    }

    private void Update() {
        if (!isDead && !GameIsPaused()) {
            if (fallRight) {
                // Moves sideways by 0.001 * sin(6.65 * y) each frame. The sign depends on
                // fallRight, which Fall toggles at each descent.
                transform.Translate(-0.001f * Mathf.Sin(6.65f * transform.position.y), 0f, 0f);
            } else {
                transform.Translate(0.001f * Mathf.Sin(6.65f * transform.position.y), 0f, 0f);
            }
            UpdateEyes();
        }
    }

    public void UpdateEyes() {

        for (int i = 0; i < eyes.Count; i++) {
            // Destroyed eyes stay in the list but test false, so they are skipped.
            if (eyes[i]) {
                eyes[i].UpdateCenter(transform.position);
            }
        }
    }

    IEnumerator Spawn() {
        yield return new WaitForSeconds(Random.Range(2f, 3f));

        StartCoroutine(Shoot());
    }

    IEnumerator Shoot() {
        rb.velocity = Vector2.zero;
        animator.SetBool("isShooting", true);
        isShooting = true;

        while (!isDead && isShooting) {
            // Eggs are only dropped while the squid is above y -1.
            if (transform.position.y > -1f) {
                GameObject egg = Instantiate(eggs, transform.position - new Vector3(0f, 0.025f, 0f), Quaternion.identity);
                egg.SendMessage("Init", Random.Range(-0.399f, 0.399f));
            }

            sounds[1].Play();
            rb.AddForce(transform.up * thrust);

            yield return new WaitForSeconds(0.1f);
            // The check comes after the wait, so each step gets one egg and one thrust before the
            // limit at y 1 ends the phase.
            if (transform.position.y > 1f) {
                isShooting = false;
                break;
            }
        }

        if (!isDead) {
            animator.SetBool("isShooting", false);
            StartCoroutine(Fall());
        }

    }

    /// <summary>
    /// Returns true when every entry is destroyed or the list is empty.
    /// </summary>
    private bool IsEyesArrayEmpty() {
        bool isEmpty = true;
        eyes.ForEach(eye => {
            if (eye) {
                isEmpty = false;
            }
        });
        return isEmpty;
    }

    IEnumerator ShootCircleSpread() {
        while (!isDead && (!(IsEyesArrayEmpty()) && !isShooting)) {
            GameObject circleParent = Instantiate(circleSpreadParent, transform.position, Quaternion.identity);
            circleParent.SendMessage("Init", 0.175f);

            for (int i = 0; i < NUMBER_OF_EYES; i++) {

                // A destroyed eye is replaced by an empty placeholder at the body centre, so each
                // ring gets eight children under its parent.
                if (eyes[i] != null) {
                    GameObject circle = Instantiate(circleSpread, eyes[i].transform.position, Quaternion.identity);
                    circle.transform.parent = circleParent.transform;
                    circle.SendMessage("SetOriginAngle", eyes[i].GetOriginAngle());
                } else {
                    GameObject circle = Instantiate(circleSpreadEmpty, transform.position, Quaternion.identity);
                    circle.transform.parent = circleParent.transform;
                }

            }

            yield return new WaitForSeconds(Random.Range(0.75f, 1.99f));
        }
    }

    IEnumerator Fall() {
        fallRight = !fallRight;
        StartCoroutine(ShootCircleSpread());
        rb.velocity = Vector2.zero;
        rb.AddForce(-transform.up * fallSpeed);

        // Checks every 0.25 s until the body drops to y -0.55 or below.
        while (transform.position.y > -0.55f) {
            yield return new WaitForSeconds(0.25f);
        }

        StartCoroutine(Shoot());
    }

    private void OnCollisionEnter2D(Collision2D collision) {
        if (collision.gameObject.tag == "Player" || collision.gameObject.tag == "Ally") {
            collision.gameObject.SendMessage("Damage");
            rb.velocity = new Vector2(0, 0);
            // Making the body kinematic for 0.1 s stops the hit from pushing it. ResetRB then
            // turns physics back on and applies the downward push again, but only if the squid is
            // still above y -0.55.
            rb.isKinematic = true;
            StartCoroutine(ResetRB());
        }
    }

    IEnumerator ResetRB() {
        yield return new WaitForSeconds(0.1f);
        rb.isKinematic = false;
        if (transform.position.y > -0.55f) {
            rb.AddForce(-transform.up * fallSpeed);
        }
    }

    public override void Damage(float damage) {
        health -= damage;

        PlayEnemyHitSound();

        if (health <= 0.0f && !isDead) {
            box.enabled = false;
            // Each surviving eye takes 5 damage. Pickups and score are awarded before Explode, and
            // isDead is set only after it.
            DestroyEyes();

            HandleWeaponPickups(1);
            HandleScore(score);

            Explode();

            isDead = true;

        } else {
            StartCoroutine(Flash());
        }
    }

    private void DestroyEyes() {
        eyes.ForEach(eye => {
            if (eye) {
                eye.Damage(5f);
            }
        });
    }
}
