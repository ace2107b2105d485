/*
 * An enemy that drifts down a Bezier path from its spawn, bobs briefly, then follows a new random
 * curve, while a parallel loop fires its shot routine every few seconds. Move and Shoot run until
 * Damage sets isDead, and Damage grants pickups and score once before Explode.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpaceFish : Enemy
{
    public float score;
    public float speed = 2f;
    private bool isFloating;
    private ParticleSystem particles;
    private SpriteRenderer sr;
    private CircleCollider2D circle;
    private Animator animator;
    private GameObject camera;
    private AudioSource hit;

    public SpaceFish() {
        health = 20;
        isDead = false;
    }
    // Start is called before the first frame update
    void Start()
    {
        particles = GetComponentInChildren<ParticleSystem>();
        sr = GetComponent<SpriteRenderer>();
        circle = GetComponent<CircleCollider2D>();
        animator = GetComponent<Animator>();
        camera = GameObject.FindGameObjectWithTag("MainCamera");
        hit = GetComponent<AudioSource>();

        StartCoroutine("Move");
        StartCoroutine("Shoot");
    }

    // Update is called once per frame
    void Update()
    {
        if(isFloating && !GameIsPaused()) {
            SineFloat();
        }
    }

    private void SineFloat() {
        float sineSpeed = 0.001f;
        float sineRange = 8f;
        transform.Translate(new Vector3(0f, sineSpeed * Mathf.Sin(sineRange * (Time.time / 4)), 0f));
    }


    private IEnumerator Move() {
        // The first path's four control points drop straight down 0.75 from the spawn position.
        Vector3[] points = new Vector3[4];
        points[0] = transform.position;
        points[1] = transform.position + new Vector3(0f, -0.25f, 0f);
        points[2] = transform.position + new Vector3(0f, -0.50f, 0f);
        points[3] = transform.position + new Vector3(0f, -0.75f, 0f);

        while(!isDead) {
             // About 250 steps of 0.004, 0.01 s apart, take roughly 2.5 s per curve. The isDead
             // check lets a death stop it mid-curve.
             for (float i = 0; i <= 1 && !isDead; i += 0.004f) {
                transform.position = BezierCurveManager.HandleBezierCurveMovement(points[0], points[1], points[2], points[3], i);
                yield return new WaitForSeconds(0.01f);
            }
            // isFloating lets Update add the sine bob only during the 0.8 s pause between curves.
            isFloating = true;
            yield return new WaitForSeconds(0.8f);
            isFloating = false;
            // Each new curve starts where the fish stands, keeping the path continuous, and its
            // other points are random in x -2..2, y -0.5..1.
            points = RandomizeArray(points);
        }
    }

    private IEnumerator Shoot() {
        yield return new WaitForSeconds(4f);
        while(!isDead) {
            // Particles run 1 s before and 1 s after each shot starts, then a 2.25 to 3.5 s gap
            // follows. The first shot comes at 5 s, and later shots come every 4.25 to 5.5 s.
            particles.enableEmission = true;
            yield return new WaitForSeconds(1f);
            ubhShotCtrl.StartShotRoutine(0f);
            yield return new WaitForSeconds(1f);
            particles.enableEmission = false;
            yield return new WaitForSeconds(Random.Range(2.25f, 3.5f));
        }
    }

    private Vector3[] ShiftArrayDown(Vector3[] array) {
        Vector3[] newArray = new Vector3[array.Length];

        System.Array.Copy(array, 4, newArray, 0, array.Length - 4);
        System.Array.Copy(array, 0, newArray, 4, 4);
        return newArray;
    }

    private Vector3[] RandomizeArray(Vector3[] array) {
        Vector3[] newArray = new Vector3[array.Length];
        newArray[0] = transform.position;

        for (int i = 1; i < array.Length; i++) {
            newArray[i] = new Vector3(Random.Range(-2f, 2f), Random.Range(-0.5f, 1f), 0f);
        }
        return newArray;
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
            Explode();
            return;
        }
        StartCoroutine(Flash());
    }
}
