/*
 * Runs a boss enemy. Its collider stays off for four seconds after spawning. It then loops: pick a
 * point on alternating sides, glide there, and fire a three-volley attack. Every few moves it
 * instead goes to x = 0 and does a spin attack. Each hit is also passed to a linked TheHive. The
 * isDead flag, set once in Damage, is checked between steps so that running coroutines wind down
 * after death. Death stops every shot controller, plays explosions and a fade, and destroys the
 * object once its particles have finished.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TheQueen : Enemy
{
    private SpriteRenderer sr;
    private CircleCollider2D circle;
    private Animator animator;
    private new ParticleSystem particleSystem;
    private GameObject camera;

    [SerializeField] private GameObject bossExplosion;

    public SpriteRenderer wings;
    public UbhShotCtrl stingerShot;
    public UbhShotCtrl sideShot;
    public UbhShotCtrl upwardShot;
    public UbhShotCtrl spinShot;
    public bool isAttacking;
    public AudioSource waspSting;
    public AudioSource spinShotSound;

    /// <summary>
    /// Sign of the next destination's x. It starts at -1, so the first move goes left, and it flips
    /// after every turn.
    /// </summary>
    private int side = -1;

    public List<List<Vector2>> movementPaths = new List<List<Vector2>>();
    public float movementSpeed = 2f;
    public int direction = 1;
    public float score;

    public TheHive theHive;

    /// <summary>
    /// Counts turns since the last spin; MoveToPoint spins when it reads 4. It is reset to 0 and
    /// then incremented, so the sequence is 0,1,2,3, spin, 1,2,3, spin. After the first cycle,
    /// three regular attacks come between spins.
    /// </summary>
    int regularAttacks;

    public TheQueen()
    {
        health = 240f;
        isDead = false;
    }

    /// <summary>
    /// Unity runs an IEnumerator Start as a coroutine. The collider stays off through the 4 s wait,
    /// so the boss can't be hit before its first move.
    /// </summary>
    private IEnumerator Start()
    {
        sr = GetComponent<SpriteRenderer>();
        circle = GetComponent<CircleCollider2D>();
        animator = GetComponent<Animator>();
        particleSystem = GetComponent<ParticleSystem>();
        camera = GameObject.FindGameObjectWithTag("MainCamera");

        circle.enabled = false;
        
        InitializeMovementPaths();

        yield return new WaitForSeconds(4f);

        StartCoroutine(MoveToPoint());
        circle.enabled = true;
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

    IEnumerator MoveToPoint()
    {
        // The x magnitude is 0.5–1.8 on the current side and y is 0–0.75. For example, side = -1
        // and a roll of 1.2 gives x = -1.2.
        Vector3 destination = new(Random.Range(0.5f, 1.8f) * side, Random.Range(0.0f, 0.75f), 0);

        if (regularAttacks == 4)
        {
            // A spin turn keeps the random height but centres the boss horizontally.
            destination = new(0, destination.y, 0);
        }
        
        // f grows by 0.005 each frame and is passed to the straight-line helper. The loop stops
        // within 0.05 units of the target, or as soon as the boss dies.
        for (float f = 0f; BezierCurveManager.GetAbsoluteDistanceBetweenPoints(transform.position, destination) > 0.05f && !isDead; f += 0.005f)
        {
            // Holds position while the game is paused, without advancing f.
            while (GameIsPaused())
            {
                yield return null; 
            }
            
            if (isDead == false)
            {
                transform.position = BezierCurveManager.HandleStraightLineMove(transform.position, destination, f);
            }

            yield return null;
        }

        if (regularAttacks == 4)
        {
            if (!isDead)
            {
                yield return new WaitForSeconds(2f);
            }
            if (!isDead)
            {
                yield return StartCoroutine(SpinAttack());
            }

            regularAttacks = 0;
        }
        else
        {
            if (!isDead)
            {
                yield return StartCoroutine(Attack());
            }
        }
        

        // The increment and side flip also happen on a spin turn, so the move after a spin heads
        // to the opposite side.
        regularAttacks++;
        side *= -1;
        if (!isDead)
        {
            // Chains the next turn as a fresh coroutine rather than looping; the chain ends only
            // once isDead is set.
            StartCoroutine(MoveToPoint());
        }
    }

    /// <summary>
    /// Triggers the attack animation and sting sound, waits 0.41 s, then starts the stinger, side
    /// and upward volleys together. It blocks until all three controllers stop reporting shooting,
    /// so MoveToPoint doesn't move on mid-volley.
    /// </summary>
    IEnumerator Attack()
    {
        if (!isDead)
        {
            animator.SetTrigger("isAttacking");
        }
        if (waspSting && !isDead)
        {
            waspSting.Play();
        }
        if (!isDead)
        {
            yield return new WaitForSeconds(0.41f);
        }
        if (!isDead)
        {
            stingerShot.StartShotRoutine();
        }
        if (!isDead)
        {
            sideShot.StartShotRoutine();
        }
        if (!isDead)
        {
            upwardShot.StartShotRoutine();
        }

        if (!isDead)
        {
            yield return new WaitUntil(() => stingerShot.shooting == false && sideShot.shooting == false && upwardShot.shooting == false);
        }
    }

    /// <summary>
    /// Holds the spinAttack animator flag and the spin sound on while spinShot is shooting, then
    /// clears them. The sound is stopped even if the boss died mid-spin.
    /// </summary>
    IEnumerator SpinAttack()
    {
        if (!isDead)
        {
            animator.SetBool("spinAttack", true);
        }
        if (!isDead)
        {
            spinShot.StartShotRoutine();
        }
        if (!isDead)
        {
            spinShotSound.Play();
        }

        yield return new WaitUntil(() => spinShot.shooting == false);
        
        spinShotSound.Stop();

        if (!isDead)
        {
            animator.SetBool("spinAttack", false);
        }
    }

    public override void Damage(float damage)
    {
        // The hive receives the damage before the boss's own health changes, so it sees every hit
        // this method gets, including the killing one.
        theHive.Damage(damage);

        health -= damage;

        PlayEnemyHitSound();

        // The isDead guard makes the death sequence start only once, even if later hits push
        // health further below zero. A killing hit gets no flash.
        if (health <= 0f && !isDead)
        {
            isDead = true;
            StartCoroutine(theHive.Death(transform.position));
            StartCoroutine(Death());
        }
        else
        {
            StartCoroutine(Flash());
        }
    }

    IEnumerator Flash()
    {
        // Two on/off pulses of the material's _FlashAmount, 0.035 s each, about 0.14 s in total.
        for (int i = 0; i < 2; i++)
        {
            sr.material.SetFloat("_FlashAmount", 1f);
            yield return new WaitForSeconds(0.035f);
            sr.material.SetFloat("_FlashAmount", 0f);
            yield return new WaitForSeconds(0.035f);
        }
    }

    IEnumerator FadeOut()
    {
        // Eleven steps from alpha 1.0 down to 0.0, 0.1 s apart, for about 1.1 s. The wings fade in
        // step with the body.
        for (int i = 10; i >= 0; i--)
        {
            sr.material.color = new Color(1f, 1f, 1f, 0.1f * i);
            wings.material.color = new Color(1f, 1f, 1f, 0.1f * i);
            yield return new WaitForSeconds(0.1f);
        }
    }


    IEnumerator Death()
    {
        float explosionInterval = 0.1f;

        stingerShot.StopShotRoutine();
        sideShot.StopShotRoutine();
        upwardShot.StopShotRoutine();
        spinShot.StopShotRoutine();
        spinShotSound.Stop();
        circle.enabled = false;
        particleSystem.Stop();
        animator.SetBool("isDead", true);

        HandleWeaponPickups(dropRate, 1);

        HandleScore(score);

        ScreenShakeController.TriggerShake(0.3f, 0.018f, true);

        // Unparented so the explosion object isn't destroyed along with this GameObject at the end
        // of the sequence.
        bossExplosion.transform.parent = null;
        bossExplosion.SetActive(true);

        List<Transform> explosionPoints = GetExplosionPointsFromParent(explosionPointsParent);

        // The fade runs alongside the explosions; only the explosions are waited for.
        StartCoroutine(FadeOut());
        yield return StartCoroutine(_explosionController.Explode(_explosionController.explosionPoolMedium, explosionPoints, explosionInterval, explosionColor));

        sr.enabled = false;

        // Destroys only after the particle system has died out, so already emitted particles
        // aren't cut off.
        yield return new WaitUntil(() => particleSystem.IsAlive() == false);
        Destroy(gameObject);
    }
}
