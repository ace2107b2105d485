/*
 * A teleporting enemy that fades in, charges a shot pattern, fades out and reappears at a random
 * point, repeating until killed. Start hides the sprite and collider and runs FadeIn and the
 * Charge loop side by side, and Charge restarts FadeIn after each jump. With hasEyes set, the
 * first FadeIn spawns eight eye objects, and later cycles fade them with the ghost; all of this
 * goes only through SendMessage. Death grants rewards once, damages each surviving eye and
 * explodes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Ghost : Enemy
{
    public GameObject yellowTracer;
    public GameObject yellowEye;
    [SerializeField]
    private SpriteRenderer sr;
    [SerializeField]
    private CircleCollider2D circle;
    [SerializeField]
    private Animator animator;
    private GameObject camera;
    private bool isReady;
    private bool eyesSpawned;
    public bool hasEyes;
    /// <summary>
    /// This stays null until SpawnEyes runs, which is why every loop over it is guarded by
    /// eyesSpawned.
    /// </summary>
    private GameObject[] eyes;
    private float fade = 0.25f;
    private Transform[] tracerPoints;
    public float score;
    private AudioSource hit;

    public Ghost() {
        health = 15;
        isDead = false;
    }
    // Start is called before the first frame update
    void Start()
    {
        hit = GetComponent<AudioSource>();
        camera = Camera.main.gameObject;
        tracerPoints = GetComponentsInChildren<Transform>();
        circle.enabled = false;
        sr.material.color = new Color(1, 1, 1, 0);
        StartCoroutine(FadeIn());
        StartCoroutine(Charge());

    }
    
    private IEnumerator FadeIn() {
        if (hasEyes) {
            if (eyesSpawned) {
                FadeEyesIn();
            }
            else {
                SpawnEyes();
                eyesSpawned = true;
            }
        }
        yield return new WaitForSeconds(1.0f);
        for (int i = 1; i <= 4; i++) {
            sr.material.color = new Color(1, 1, 1, fade * i);
            // The collider turns on at i = 3 (alpha 0.75), one step before full opacity, so the
            // ghost becomes hittable 1.5 s after FadeIn starts.
            if (i == 3) { circle.enabled = true; }
            yield return new WaitForSeconds(0.25f);
        }
    }

    public void SpawnEyes() {
        eyes = new GameObject[8] {
            Instantiate(yellowEye, transform.position, Quaternion.identity),
            Instantiate(yellowEye, transform.position, Quaternion.identity),
            Instantiate(yellowEye, transform.position, Quaternion.identity),
            Instantiate(yellowEye, transform.position, Quaternion.identity),
            Instantiate(yellowEye, transform.position, Quaternion.identity),
            Instantiate(yellowEye, transform.position, Quaternion.identity),
            Instantiate(yellowEye, transform.position, Quaternion.identity),
            Instantiate(yellowEye, transform.position, Quaternion.identity),
        };

        for(int i = 0; i < eyes.Length; i++) {
            // Start angles of i * 0.8 spread the eight eyes from 0 to 5.6, and all of them share
            // the ghost's current position as their center.
            eyes[i].SendMessage("SetOriginAngle", i * 0.8f);
            eyes[i].SendMessage("SetCenter", transform.position);
        }
    }

    private IEnumerator Charge() {
        yield return new WaitForSeconds(2.5f);
        // Each cycle waits 2 s, charges and starts the shot routine, waits until shooting ends
        // plus 1 s, idles 3 s, then fades out over 1.25 s with the collider off. It then jumps to
        // a point in x -1.2..1.2, y -0.1..0.7.
        while(!isDead) {
            yield return new WaitForSeconds(2.0f);
            isReady = true;
            animator.SetBool("isCharging", true);

            ubhShotCtrl.StartShotRoutine(0f);
            
            yield return new WaitUntil(() => !ubhShotCtrl.shooting);
            yield return new WaitForSeconds(1f);
            isReady = false;
            animator.SetBool("isCharging", false);
            yield return new WaitForSeconds(3.0f);
            if (hasEyes && eyesSpawned) {
                FadeEyesOut();
            }
            circle.enabled = false;
            for (int i = 4; i >= 0; i--) {
                sr.material.color = new Color(1, 1, 1, fade * i);
                yield return new WaitForSeconds(0.25f);
            }

            Vector2 newPos = new Vector2(Random.Range(-1.2f, 1.2f), Random.Range(-0.1f, 0.7f));
            transform.position = newPos;
            // FadeIn runs alongside this loop, so its 1 s delay and 1 s fade overlap the next
            // cycle's 2 s wait.
            StartCoroutine("FadeIn");
        }
    }
    private void FadeEyesIn() {
        foreach (GameObject eye in eyes) {
            if (eye) {
                eye.SendMessage("PublicFadeIn", transform.position);
            }
        }
    }

    private void FadeEyesOut() {
        foreach (GameObject eye in eyes) {
            if (eye) {
                eye.SendMessage("PublicFadeOut");
            }
        }
    }



    public override void Damage(float damage)
    {
        health -= damage;
        PlayEnemyHitSound();
        if (health <= 0 && !isDead)
        {
            isDead = true;
            circle.enabled = false;
            HandleWeaponPickups(1);
            HandleScore(score);
            if (hasEyes) {
            StartCoroutine(DestroyEyes());
            }
            Explode();
            return;
        }
        StartCoroutine(Flash());
    }


    /// <summary>
    /// Sends 10 damage to each eye, one per frame, and the truthiness check skips eyes already
    /// destroyed.
    /// </summary>
    private IEnumerator DestroyEyes() {
        if (eyesSpawned) {
            foreach (GameObject eye in eyes) {
                if (eye) {
                    eye.SendMessage("Damage", 10.0f);
                    yield return null;
                }
            }
        }
    }
}
