/*
 * Runs a regular wasp enemy. It appears at a random point at y = 2 and glides down to the position
 * it was placed at. It then enables its collider and runs two independent loops: one traces four
 * Bezier paths over and over, the other fires stinger and side volleys every few seconds. Both
 * loops stop once Damage sets isDead. After that, Death plays explosions and a fade, and destroys
 * the object when its particles have finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Wasp : Enemy
{
    private SpriteRenderer sr;
    private CircleCollider2D circle;
    private Animator animator;
    private new ParticleSystem particleSystem;
    private GameObject camera;

    public SpriteRenderer wings;
    public UbhShotCtrl stingerShot;
    public UbhShotCtrl sideShot;
    public bool isAttacking;
    public AudioSource waspSting;

    /// <summary>
    /// Each path holds three control points. direction multiplies every x, so -1 mirrors all paths,
    /// and it is read only when the paths are built in Start.
    /// </summary>
    public List<List<Vector2>> movementPaths = new List<List<Vector2>>();
    public float movementSpeed = 2f;
    public int direction = 1;
    public float score;

    public Wasp()
    {
        health = 125f;
        isDead = false;
    }

    void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        circle = GetComponent<CircleCollider2D>();
        animator = GetComponent<Animator>();
        particleSystem = GetComponent<ParticleSystem>();
        camera = GameObject.FindGameObjectWithTag("MainCamera");

        // Stays off until the wasp reaches its spawn point, so it can't be hit while entering.
        circle.enabled = false;
        InitializeMovementPaths();
        StartCoroutine(Spawn());
    }

    private void InitializeMovementPaths()
    {
        movementPaths.Add(GetInitializedListOfVector2s(new Vector2(direction * 0f, 1f), new Vector2(direction * 2f, 1f), new Vector2(direction * 2f, 0f)));
        movementPaths.Add(GetInitializedListOfVector2s(new Vector2(direction * 2f, -0.5f), new Vector2(direction * 1f, -0.25f), new Vector2(direction * 0.5f, 0.5f)));
        movementPaths.Add(GetInitializedListOfVector2s(new Vector2(direction * 0f, 1f), new Vector2(direction * -2f, 1f), new Vector2(direction * -2f, 0f)));
        movementPaths.Add(GetInitializedListOfVector2s(new Vector2(direction * -2f, -0.5f), new Vector2(direction * -1f, -0.25f), new Vector2(direction * -0.5f, 0.5f)));
    }

    private List<Vector2> GetInitializedListOfVector2s(Vector2 a, Vector2 b, Vector2 c)
    {
        List<Vector2> list = new();

        list.Add(a);
        list.Add(b);
        list.Add(c);

        return list;
    }

    IEnumerator Spawn()
    {
        yield return StartCoroutine(MoveToSpawnPoint());
        circle.enabled = true;
        StartCoroutine(Move());
        StartCoroutine(Attack());
    }

    IEnumerator MoveToSpawnPoint()
    {
        // The placed position becomes the target, and the wasp is moved above it to fly in from
        // there.
        Vector3 destination = transform.position;
        
        transform.position = new Vector3(Random.Range(-2f, 2f), 2, 0);
        
        // f grows by 0.005 per frame until the wasp is within 0.05 units. Unlike the other loops,
        // this one doesn't check isDead.
        for (float f = 0f; BezierCurveManager.GetAbsoluteDistanceBetweenPoints(transform.position, destination) > 0.05f; f += 0.005f)
        {
            while (GameIsPaused())
            {
                yield return null;
            }

            transform.position = BezierCurveManager.HandleStraightLineMove(transform.position, destination, f);
            yield return null;
        }

        yield return null;
    }

    IEnumerator Move()
    {
        // speedFactor is how fast f advances per second, and targetStepSize is the wanted distance
        // per step. With movementSpeed 2, they start at 0.2 and about 0.033 units.
        float speedFactor = movementSpeed / 10f;
        float targetStepSize = movementSpeed / 60f;

        while (!isDead)
        {
            foreach (List<Vector2> path in movementPaths)
            {
                // Each path starts from wherever the previous one ended, so the curves chain
                // without jumps.
                Vector2 origin = transform.position;

                float f = 0f;
                while (f <= 1f && !isDead)
                {
                    Vector3 previousPosition = transform.position;
                    transform.position = BezierCurveManager.HandleBezierCurveMovement(origin, path[0], path[1], path[2], f);

                    // A step shorter than the target raises the rate by 10%, and a longer one
                    // lowers it by 10%. This keeps on-screen speed near constant however the
                    // control points are spread. The rate carries over between paths.
                    speedFactor *= Vector3.Magnitude(transform.position - previousPosition) < targetStepSize ? 1.1f : 0.9f;
                    f += speedFactor * Time.deltaTime;

                    // Steps are paced by a 0.01 s wait, while f is advanced by Time.deltaTime.
                    yield return new WaitForSeconds(0.01f);
                }
            }
        }
    }

    IEnumerator Attack()
    {
        while (!isDead)
        {
            // One cycle is a 4–4.5 s pause, the sting cue, 0.41 s, the stinger volley, 1 s, then
            // the side volley: about 5.4–5.9 s in all. It doesn't wait for volleys to finish.
            yield return new WaitForSeconds(Random.Range(4f, 4.5f));
            if (!isDead)
            {
                animator.SetTrigger("isAttacking");
            }
            if (waspSting && !isDead)
            {
                waspSting.Play();
            }
            yield return new WaitForSeconds(0.41f);
            if (!isDead)
            {
                stingerShot.StartShotRoutine();
            }
            yield return new WaitForSeconds(1f);
            if (!isDead)
            {
                sideShot.StartShotRoutine();
            }
        }

        yield return null;
    }

    /// <summary>
    /// Returns a same-length array whose first entry is the current position and whose other
    /// entries are random points with x in [-2, 2] and y in [0, 1]. The input contents are ignored,
    /// and it needs at least one element.
    /// </summary>
    Vector3[] RandomizeArray(Vector3[] array)
    {
        Vector3[] newArray = new Vector3[array.Length];
        newArray[0] = transform.position;

        for (int i = 1; i < array.Length; ++i)
        {
            newArray[i] = new Vector3(Random.Range(-2f, 2f), Random.Range(0f, 1f), 0);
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
            StartCoroutine(Death());

        }
        else
        {
            StartCoroutine(Flash());
        }
    }

    IEnumerator FadeOut()
    {
        // Eleven steps from alpha 1.0 to 0.0, 0.05 s apart, about 0.55 s in total.
        for (int i = 10; i >= 0; i--)
        {
            sr.material.color = new Color(1f, 1f, 1f, 0.1f * i);
            wings.material.color = new Color(1f, 1f, 1f, 0.1f * i);
            yield return new WaitForSeconds(0.05f);
        }
    }

    IEnumerator Death()
    {
        float explosionInterval = 0.1f;

        circle.enabled = false;
        particleSystem.Stop();
        animator.SetBool("isDead", true);

        HandleWeaponPickups(1);

        HandleScore(score);

        List<Transform> explosionPoints = GetExplosionPointsFromParent(explosionPointsParent);

        // The explosions run alongside; the sequence waits on the fade instead.
        StartCoroutine(_explosionController.Explode(_explosionController.explosionPoolMedium, explosionPoints, explosionInterval, explosionColor));

        yield return StartCoroutine(FadeOut());

        sr.enabled = false;

        // Destroys only once the particle system has died out.
        yield return new WaitUntil(() => particleSystem.IsAlive() == false);
        Destroy(gameObject);
    }
}
