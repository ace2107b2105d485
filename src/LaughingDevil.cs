/*
 * Runs a three-phase boss. After it fades in, FadeInTeeth starts the coroutine named by phase.
 * Each Phase1 or Phase2 cycle ends by fading out, drifting back up, calling CheckPhase and fading
 * in again, which starts the coroutine for the updated phase. Phases 1 and 2 spawn
 * LaughingDevilClone copies and send them along paths that mirror or share the boss's own moves.
 * Phase 3 detaches the body and hands, starts the demon fire and loops TiltAndLaugh until death.
 * Damage lowers health and updates the bar, and the first drop to zero disables the collider and
 * calls Explode; ExplodeFromParent then takes every part down.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LaughingDevil : Boss
{
    public GameObject teeth;
    public GameObject tearDrop;
    public float speed = 1f;
    public float direction = 1f;
    /// <summary>
    /// Holds the name of the coroutine that FadeInTeeth starts, so its value must match Phase1,
    /// Phase2 or Phase3 exactly; CheckPhase only ever moves it forward.
    /// </summary>
    public string phase = "Phase1";
    /// <summary>
    /// Passed to HandleScore when the boss explodes.
    /// </summary>
    public float score;
    public UbhShotCtrl shotController;
    /// <summary>
    /// Fired from TiltAndLaugh after each tilt, with its random-shot centre angle set by the side
    /// the face moved to.
    /// </summary>
    public UbhShotCtrl gravitySpitShot;
    public GameObject gojinClone;
    public GameObject demonFireParticles;
    public ParticleSystem bodyParticles;
    public SpriteRenderer body;
    public LaughingDevilHand rightHand;
    public LaughingDevilHand leftHand;
    public LaughingDevilBody bodyScript;

    private SpriteRenderer sr;
    private SpriteRenderer teethSr;
    private CircleCollider2D circle;
    private Animator animator;
    private Animator teethAnimator;
    private AudioSource[] audio;
    private bool isReady;
    /// <summary>
    /// Captured from health in Start and used by CheckPhase as the base for the 90% and 65%
    /// thresholds.
    /// </summary>
    private float maxHealth;
    private Vector3 startPos;
    /// <summary>
    /// Set only by Phase3; ExplodeFromParent checks it before stopping and destroying the fire.
    /// </summary>
    private ParticleSystem demonFireParticlesSpawned;

    public LaughingDevil()
    {
        health = 100;
        isDead = false;
    }

    private void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        teethSr = teeth.GetComponent<SpriteRenderer>();
        circle = GetComponent<CircleCollider2D>();
        animator = GetComponent<Animator>();
        audio = GetComponents<AudioSource>();
        teethAnimator = teeth.GetComponent<Animator>();

        startPos = transform.position;
        maxHealth = health;

        // The boss starts fully transparent with its collider off, so it can't be hit before
        // FadeInTeeth finishes.
        sr.material.color = new Color(1, 1, 1, 0);
        teethSr.color = new Color(1, 1, 1, 0);
        circle.enabled = false;
        bodyParticles.Stop();

        DisplayHealthBar();
        DisplayBossName();
        PlayBossMusic(null, 0.25f);

        StartCoroutine("FirstFadeIn");
    }

    private IEnumerator FirstFadeIn()
    {
        // Fading in begins two seconds after the boss appears.
        yield return new WaitForSeconds(2);
        StartCoroutine("FadeInFace");
        StartCoroutine("FadeInTeeth");
    }

    private IEnumerator FadeInFace()
    {
        // Eleven steps set alpha to 0, 0.1 and on up to 1.0, taking about 1.1 seconds.
        for (int i = 0; i <= 10; i++)
        {
            sr.material.color = new Color(1, 1, 1, 0.1f * i);
            yield return new WaitForSeconds(0.1f);
        }
    }

    private IEnumerator FadeInTeeth()
    {
        for(int i = 0; i <= 10; i++)
        {
            teethSr.color = new Color(1, 1, 1, 0.1f * i);
            yield return new WaitForSeconds(0.1f);
        }

        // The collider turns on and the current phase coroutine starts only once the teeth are
        // opaque. StartFadeIn reuses this coroutine, so every fade-in at the end of a phase
        // launches the next one.
        circle.enabled = true;
        StartCoroutine(phase);
    }

    private IEnumerator FadeInBody()
    {
        bodyParticles.Play();
        for(int i=0; i<=10; i++)
        {
            body.color = new Color(1, 1, 1, 0.1f * i);
            yield return new WaitForSeconds(0.1f);
        }
    }

    private IEnumerator FadeOutBody()
    {
        for(int i=10; i >= 0; i--)
        {
            body.color = new Color(1, 1, 1, 0.1f * i);
            yield return new WaitForSeconds(0.1f);
        }
    }

    private IEnumerator FadeOutFace()
    {
        for (int i = 10; i >= 0; i--)
        {
            sr.material.color = new Color(1, 1, 1, 0.1f * i);
            yield return new WaitForSeconds(0.1f);
        }
    }

    private IEnumerator FadeOutTeeth()
    {
        // The collider goes off as the fade starts, so the fading boss can't be hit.
        circle.enabled = false;
        for (int i = 10; i >= 0; i--)
        {
            teethSr.color = new Color(1, 1, 1, 0.1f * i);
            yield return new WaitForSeconds(0.1f);
        }
    }

    private IEnumerator Phase1()
    {
        // The clone fades in on its own during the one-second wait. By then its Start has run, so
        // StartPhase1 can use its collider.
        GameObject gojinCloneObj = Instantiate(gojinClone, transform.position, Quaternion.identity);
        Vector3 direction = new Vector3(-1.3f, 0.3f, 0);

        // Half the time the boss's path is mirrored to the right. The clone always gets the
        // opposite x, so the two head to opposite sides, e.g. boss (-1.3, 0.3) and clone (1.3,
        // 0.3).
        if(Random.Range(0, 2) == 0)
        {
            direction = new Vector3(-direction.x, direction.y, 0);
        }

        yield return new WaitForSeconds(1);

        if (gojinCloneObj)
        {
            gojinCloneObj.GetComponent<LaughingDevilClone>().StartPhase1(new Vector3(-direction.x, direction.y, 0));
        }

        // About 100 steps of 0.01 in t, each waiting at least 0.01 seconds, pass the current
        // position and the vector to HandleStraightLineMove.
        for(float i=0; i<1; i += 0.01f)
        {
            transform.position = BezierCurveManager.HandleStraightLineMove(transform.position, direction, i);
            yield return new WaitForSeconds(0.01f);
        }

        teethAnimator.SetBool("isCrying", true);
        yield return new WaitForSeconds(0.5f);
        // Parenting the tear drop to the boss makes it follow the boss's later moves.
        GameObject spawnedTearDrop = Instantiate(tearDrop, transform.position + new Vector3(-0.36f, 0.08993f, 0), Quaternion.identity);
        spawnedTearDrop.transform.parent = transform;
        yield return new WaitForSeconds(0.5f);
        teethAnimator.SetBool("isCrying", false);
        teethAnimator.SetBool("isLaughing", true);
        yield return new WaitForSeconds(2);
        teethAnimator.SetBool("isLaughing", false);

        // While faded out, the boss moves toward (0, 0.6, 0), the resting point every phase
        // returns to.
        StartFadeOut();

        yield return new WaitForSeconds(2);

        direction = new Vector3(0, 0.6f, 0);
        for(float i=0; i<1; i += 0.01f)
        {
            transform.position = BezierCurveManager.HandleStraightLineMove(transform.position, direction, i);
            yield return new WaitForSeconds(0.01f);
        }

        yield return new WaitForSeconds(1);

        // CheckPhase runs before StartFadeIn so that FadeInTeeth starts the coroutine for the
        // updated phase; if nothing changed, Phase1 runs again.
        CheckPhase();

        StartFadeIn();
    }

    private IEnumerator Phase2()
    {
        // The three targets are split so clone 1 visits directions 0 then 1, clone 2 visits 1 then
        // 2, and the boss visits 2 then 0. The shuffle changes which mover gets which target.
        List<Vector3> directions = new List<Vector3>();
        directions.Add(new Vector3(0, 1, 0));
        directions.Add(new Vector3(-1, 0.215f, 0));
        directions.Add(new Vector3(1, 0.215f, 0));

        // Randomize the directions
        directions = directions.Shuffle().Take(directions.Count).ToList();

        GameObject gojinCloneObj1 = Instantiate(gojinClone, transform.position, Quaternion.identity);
        GameObject gojinCloneObj2 = Instantiate(gojinClone, transform.position, Quaternion.identity);

        yield return new WaitForSeconds(1);

        if (gojinCloneObj1)
        {
            LaughingDevilClone script = gojinCloneObj1.GetComponent<LaughingDevilClone>();
            List<Vector3> cloneDirections = new List<Vector3>();
            cloneDirections.Add(directions[0]);
            cloneDirections.Add(directions[1]);
            // Clones in this phase get 15 health instead of their default 10.
            script.StartPhase2(cloneDirections, 15);
        }

        if(gojinCloneObj2)
        {
            LaughingDevilClone script = gojinCloneObj2.GetComponent<LaughingDevilClone>();
            List<Vector3> cloneDirections = new List<Vector3>();
            cloneDirections.Add(directions[1]);
            cloneDirections.Add(directions[2]);
            script.StartPhase2(cloneDirections, 15);
        }

        for (float i = 0; i < 1; i += 0.01f)
        {
            transform.position = BezierCurveManager.HandleStraightLineMove(transform.position, directions[2], i);
            yield return new WaitForSeconds(0.01f);
        }

        teethAnimator.SetBool("isCrying", true);
        GameObject spawnedTearDrop = Instantiate(tearDrop, transform.position + new Vector3(-0.36f, 0.08993f, 0), Quaternion.identity);
        spawnedTearDrop.transform.parent = transform;
        yield return new WaitForSeconds(0.5f);

        for (float i = 0; i < 1; i += 0.01f)
        {
            transform.position = BezierCurveManager.HandleStraightLineMove(transform.position, directions[0], i);
            yield return new WaitForSeconds(0.01f);
        }

        spawnedTearDrop = Instantiate(tearDrop, transform.position + new Vector3(-0.36f, 0.08993f, 0), Quaternion.identity);
        spawnedTearDrop.transform.parent = transform;
        yield return new WaitForSeconds(0.5f);

        teethAnimator.SetBool("isCrying", false);
        teethAnimator.SetBool("isLaughing", false);

        StartFadeOut();

        yield return new WaitForSeconds(2);

        for (float i = 0; i < 1; i += 0.01f)
        {
            transform.position = BezierCurveManager.HandleStraightLineMove(transform.position, new Vector3(0, 0.6f, 0), i);
            yield return new WaitForSeconds(0.01f);
        }

        yield return new WaitForSeconds(4);

        CheckPhase();

        StartFadeIn();
    }

    /// <summary>
    /// Lowers the first AudioSource by 0.01 per step until it reaches zero; from full volume that
    /// takes about 100 steps.
    /// </summary>
    private IEnumerator FadeOutDemonFire()
    {
        while(audio[0].volume > 0)
        {
            audio[0].volume -= 0.01f;
            yield return new WaitForSeconds(0.01f);
        }
    }

    private IEnumerator Phase3()
    {
        // Nothing at the end of this coroutine calls StartFadeIn, so Phase3 is the last phase and
        // runs until death.
        animator.SetBool("inFinalForm", true);
        // The body and hands are detached before the face starts moving, so TiltAndLaugh's moves
        // of this transform don't carry them. Their isDisconnected flags are set at the same time.
        DisconnectHands();

        // The fire sits at a fixed world position. Its ParticleSystem is kept so ExplodeFromParent
        // can stop and remove it.
        GameObject spawnedDemonFire = Instantiate(
            demonFireParticles,
            new Vector3(0, -2.19f, -0.01f),
            Quaternion.identity
        );
        demonFireParticlesSpawned = spawnedDemonFire.GetComponent<ParticleSystem>();
        audio[0].Play();

        yield return new WaitForSeconds(2);
        StartCoroutine("FadeInBody");
        rightHand.StartFadeIn();
        leftHand.StartFadeIn();

        yield return new WaitForSeconds(1.5f);
        StartCoroutine("TiltAndLaugh");
        rightHand.StartSwipe();
        leftHand.StartSwipe();

        // Polling keeps this coroutine alive until death without doing anything else.
        while(!isDead)
        {
            yield return new WaitForSeconds(0.5f);
        }
    }

    private IEnumerator TiltAndLaugh()
    {
        // Rotate between 40 and 25 degrees
        while(!isDead)
        {
            // Each cycle starts after a random pause of 2 to 5 seconds.
            yield return new WaitForSeconds(Random.Range(2f, 5f));

            // The sideways offset is 0.35 to 0.5 units toward a random side, and the tilt leans
            // against it: moving right gives an angle of -25 to -40 degrees, moving left +25 to
            // +40. The face turns half the angle and the body all of it, e.g. offset 0.4 with
            // angle -30 gives face -15 and body -30 degrees.
            float moveLeftOrRight = Random.Range(0, 2) == 0 ? Random.Range(-0.35f, -0.5f) : Random.Range(0.35f, 0.5f);
            float moveDown = Random.Range(-0.3f, -0.2f);
            float angleFromCenter = moveLeftOrRight >= 0 ? Random.Range(-40f, -25f) : Random.Range(25f, 40f);

            Vector3 destination = transform.position + new Vector3(moveLeftOrRight, moveDown, 0);
            Quaternion rotationDestination = Quaternion.Euler(0, 0, angleFromCenter / 2);
            Quaternion bodyRotationDestination = Quaternion.Euler(0, 0, angleFromCenter);

            if(!isDead)
            {
                teethAnimator.SetBool("isLaughing", true);

                // Each of the 50 steps lerps from the current pose toward the target with a
                // growing t, so the move eases in and ends on the target. The isDead condition
                // stops it mid-move.
                for (float i = 0; i < 1 && !isDead; i += 0.02f)
                {
                    transform.position = BezierCurveManager.HandleStraightLineMove(transform.position, destination, i);
                    transform.rotation = Quaternion.Lerp(transform.rotation, rotationDestination, i);
                    bodyScript.transform.rotation = Quaternion.Lerp(bodyScript.transform.rotation, bodyRotationDestination, i);
                    yield return new WaitForSeconds(0.001f);
                }
            }

            if (!isDead)
            {
                // The spit's centre angle follows the tilt side: 225 after moving right, 135 after
                // moving left.
                gravitySpitShot.m_shotList[0].m_shotObj.GetComponent<UbhRandomShot>().m_randomCenterAngle = moveLeftOrRight >= 0 ? 225 : 135;
                gravitySpitShot.StartShotRoutine();
            }

            yield return new WaitForSeconds(2);

            if (!isDead)
            {
                teethAnimator.SetBool("isLaughing", false);

                for (float i = 0; i < 1 && !isDead; i += 0.02f)
                {
                    // Returning moves the face to (0, 0.6, 0) and the detached body to (0, -0.23,
                    // 0), both upright.
                    transform.position = BezierCurveManager.HandleStraightLineMove(transform.position, new Vector3(0, 0.6f, 0), i);
                    transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(0, 0, 0), i);
                    bodyScript.transform.rotation = Quaternion.Lerp(bodyScript.transform.rotation, Quaternion.Euler(0, 0, 0), i);
                    bodyScript.transform.position = BezierCurveManager.HandleStraightLineMove(bodyScript.transform.position, new Vector3(0, -0.23f, 0), i);
                    yield return new WaitForSeconds(0.001f);
                }
            }

            // Half the cycles add a spin: i climbs from 0 to 1080 in steps of 10, giving 108
            // rotation steps, and then the face is brought back upright.
            if (Random.Range(0f, 100f) <= 50f)
            {
                // ExplodeFromParent destroys the teeth object, so the animator is checked before
                // each use here.
                if(teethAnimator)
                {
                    teethAnimator.SetBool("isLaughing", true);
                }

                for (float i = 0; i < 360*3 && !isDead; i += 10)
                {
                    transform.rotation = Quaternion.Euler(0, 0, transform.rotation.z + i);
                    yield return new WaitForSeconds(0.00001f);
                }

                yield return new WaitForSeconds(1);

                if (teethAnimator)
                {
                    teethAnimator.SetBool("isLaughing", false);
                }

                for (float i = 0; i < 1 && !isDead; i += 0.02f)
                {
                    transform.position = BezierCurveManager.HandleStraightLineMove(transform.position, new Vector3(0, 0.6f, 0), i);
                    transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(0, 0, 0), i);
                    yield return new WaitForSeconds(0.001f);
                }
            }
        }
    }

    private void DisconnectHands()
    {
        // Clearing a parent leaves each part where it is in the world, so later moves of this
        // transform no longer carry it.
        bodyScript.transform.parent = null;
        rightHand.transform.parent = null;
        leftHand.transform.parent = null;
        bodyScript.isDisconnected = true;
        rightHand.isDisconnected = true;
        leftHand.isDisconnected = true;
    }

    private void StartFadeOut()
    {
        StartCoroutine("FadeOutFace");
        StartCoroutine("FadeOutTeeth");
    }

    private void StartFadeIn()
    {
        StartCoroutine("FadeInFace");
        StartCoroutine("FadeInTeeth");
    }

    private void CheckPhase()
    {
        // Both checks run in one call, so a big drop can skip a phase. With maxHealth 100 and
        // health 60 in Phase1, the first check sets Phase2 and the second then sets Phase3.
        if(health < maxHealth * 0.9f && phase == "Phase1")
        {
            phase = "Phase2";
        }

        if(health < maxHealth * 0.65f && phase == "Phase2")
        {
            phase = "Phase3";
        }
    }

    private void Update()
    {
        if (!isDead && !GameIsPaused())
        {
            SineMovement();
        }
    }

    private void SineMovement()
    {
        // Each frame shifts the boss by 0.0025 × sin(2t), a bob with a period of about 3.14
        // seconds.
        transform.Translate(new Vector3(0, 0.0025f * Mathf.Sin(2 * Time.time), 0));
    }

    public override void OnCollisionEnter2D(Collision2D collision)
    {
        // Only the final form hurts on contact; Player or Ally objects receive a Damage message
        // with no argument.
        if (phase == "Phase3")
        {
            if (collision.gameObject.tag == "Player" || collision.gameObject.tag == "Ally")
            {
                collision.gameObject.SendMessage("Damage");
            }
        }
    }

    /// <summary>
    /// Works like Damage but without the hit sound or the flash.
    /// </summary>
    public void DamageNoFlash(float damage)
    {
        health -= damage;
        UpdateHealthBar(health);
        // isDead guards the death branch, so Explode runs only once even if more hits arrive.
        if (health <= 0 && !isDead)
        {
            isDead = true;
            circle.enabled = false;
            Explode();
        }
    }

    public override void Damage(float damage)
    {
        health -= damage;
        PlayEnemyHitSound();
        UpdateHealthBar(health);
        if (health <= 0 && !isDead)
        {
            isDead = true;
            circle.enabled = false;
            Explode();
        }
        else
        {
            StartCoroutine(Flash());
        }
    }

    /// <summary>
    /// The teeth object is destroyed 0.417 seconds after its isDead flag is set. The flicker lasts
    /// one waitTime per explosion point, e.g. 20 points give 2 seconds.
    /// </summary>
    public override IEnumerator ExplodeFromParent(GameObject explosionPointsGroup)
    {
        float waitTime = 0.1f;
        FadeOutHealthBar();
        FadeOutBossMusic();
        ReleaseBullets();
        StartCoroutine("FadeOutDemonFire");
        bodyParticles.Stop();
        // The demon fire is spawned only in Phase3.
        if (demonFireParticlesSpawned)
        {
            demonFireParticlesSpawned.Stop();
        }
        rightHand.KillHand();
        leftHand.KillHand();
        StartCoroutine("FadeOutBody");
        StartCoroutine("FadeOutFace");
        teethAnimator.SetBool("isDead", true);
        HandleWeaponPickups(dropRate, 10);
        HandleScore(score);
        // Unparenting the explosion object keeps it from being destroyed with this GameObject at
        // the end.
        bossExplosion.transform.parent = null;
        bossExplosion.SetActive(true);
        yield return new WaitForSeconds(0.417f);
        Destroy(teethAnimator.gameObject);

        List<Transform> explosionPoints = GetExplosionPointsFromParent(explosionPointsGroup);
        StartCoroutine(Flicker(explosionPoints.Count * waitTime));
        // Waiting on the explosion coroutine keeps the boss and the demon fire alive until that
        // coroutine completes.
        yield return StartCoroutine(_explosionController.Explode(_explosionController.explosionPoolMedium, explosionPoints, waitTime, explosionColor));

        if (demonFireParticlesSpawned)
        {
            Destroy(demonFireParticlesSpawned.gameObject);
        }
        Destroy(this.gameObject);
    }
}
