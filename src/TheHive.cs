/*
 * Runs the hive boss fight. Start spawns the swarm and, after two seconds, starts Phase1. Phase1
 * releases waves of worker bees and wasps while a background routine keeps spawning bees, then
 * moves the hive into place, shows its health bar, enables its segments and loops three attacks.
 * Once Damage drops health to PHASE_2_STARTING_HEALTH it advances currentPhase, which each step of
 * the loop checks, so the loop ends after its current step; the hive then explodes and spawns the
 * queen. Death is public and handles the final cleanup, score and pickups.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MyBox;
using UnityEngine;

public class TheHive : Boss
{
    public GameObject hiveSwarm;
    public GameObject workerBee;
    public GameObject wasp;
    public GameObject theQueen;
    public GameObject hiveFragments;
    public Transform buggoSpawnLocation;
    private HiveSwarm hiveSwarmObj;
    private Animator animator;
    private SpriteRenderer sr;
    private CircleCollider2D circle;
    private GameObject camera;
    private List<Vector3> buggoMovePoints;
    public float workerBeeSpawnWait = 4f;
    /// <summary>
    /// Keeps SpawnWorkerBeesIndefinitely running until Phase1 reaches its attack loop.
    /// </summary>
    private bool isSpawning = true;
    private GameObject theQueenObj;

    /// <summary>
    /// Starting from 450 health, 210 damage ends phase 1.
    /// </summary>
    public const int PHASE_2_STARTING_HEALTH = 240;

    public int currentPhase = 1;

    public TheHive()
    {
        this.health = 450f;
        this.isDead = false;
    }

    public UbhShotCtrl ringShot;
    public UbhShotCtrl thinShot;
    public UbhShotCtrl stingerShot;
    public ParticleSystem particles;
    public AudioSource hiveIdle;

    public float score = 800f;

    private IEnumerator Start()
    {
        animator = GetComponent<Animator>();
        sr = GetComponent<SpriteRenderer>();
        circle = GetComponent<CircleCollider2D>();
        camera = GameObject.FindGameObjectWithTag("MainCamera");
        circle.enabled = false;
        // The swarm spawns at a fixed point above the play area, and Phase1 raises its particle
        // count after each wasp wave.
        hiveSwarmObj = Instantiate(hiveSwarm, new Vector3(0, 2.15f, 0), Quaternion.identity).GetComponent<HiveSwarm>();
        yield return new WaitForSeconds(2f);
        StartCoroutine(Phase1());
    }

    private IEnumerator FadeInIdleNoise()
    {
        hiveIdle.Play();
        for (int i = 0; i <= 8; i++)
        {
            hiveIdle.volume = 0.05f*i;
            yield return new WaitForSeconds(.2f);
        }
    }
    
    IEnumerator Phase1()
    {
        // Each wave is awaited, so the next step starts only after the last bee's wait time has
        // passed.
        yield return StartCoroutine(SpawnWorkerBees(3, .3f));
        // Not awaited, so it runs alongside the waves and spawns one bee every workerBeeSpawnWait
        // seconds; the value is read on each loop, so the reductions below speed it up.
        StartCoroutine(SpawnWorkerBeesIndefinitely());

        // SpawnWasp returns only once the wasp is destroyed, so the fight advances only after the
        // player kills it.
        yield return StartCoroutine(SpawnWasp(Vector3.zero, 1));
        // The spawn interval drops from 4 to 3.5, then 3, then 2.5 seconds across the three wasp
        // waves.
        workerBeeSpawnWait -= .5f;
        hiveSwarmObj.IncreaseParticleAmmount(20);

        yield return StartCoroutine(SpawnWorkerBees(4, .25f));

        yield return StartCoroutine(
            SpawnWasp(BezierCurveManager.GetRandomVector3WithinRadius(new Vector3(0, 1, 0), 1), -1));
        workerBeeSpawnWait -= .5f;
        hiveSwarmObj.IncreaseParticleAmmount(50);

        yield return StartCoroutine(SpawnWorkerBees(5, .2f));

        // Both wasps are spawned at once, and the wave ends when both are gone.
        yield return new WaitForAll(new[]
            {SpawnWasp(new Vector3(.4f, -.1f, 0), 1), SpawnWasp(new Vector3(-.8f, .5f, 0), -1)});
        workerBeeSpawnWait -= .5f;
        hiveSwarmObj.IncreaseParticleAmmount(30);

        yield return StartCoroutine(SpawnWorkerBees(6, .18f));

        StartCoroutine(FadeInIdleNoise());
        yield return StartCoroutine(MoveToPoint(new Vector3(0, .5f, 0)));

        DisplayHealthBar();
        DisplayBossName();
        PlayBossMusic(this.bossMusic, 0.25f);
        particles.Play();
        // The segments could not be hit until now, so the hive takes damage only after it reaches
        // its place.
        EnableSegmentColliders();
        isSpawning = false;
        yield return new WaitForSeconds(1f);

        // The phase is checked again before each step, so a phase change during one attack skips
        // the rest of the cycle.
        while (currentPhase == 1)
        {
            if (currentPhase == 1)
            {
                yield return StartCoroutine(RingAttack());
            }

            if (currentPhase == 1)
            {
                yield return StartCoroutine(SpawnWorkerBees(8, .15f));
            }

            if (currentPhase == 1)
            {
                yield return new WaitForSeconds(0.5f);
            }

            if (currentPhase == 1)
            {
                yield return StartCoroutine(ThinBulletAttack());
            }

            if (currentPhase == 1)
            {
                yield return StartCoroutine(SpawnWorkerBees(8, .15f));
            }

            if (currentPhase == 1)
            {
                yield return new WaitForSeconds(2.5f);
            }

            if (currentPhase == 1)
            {
                yield return StartCoroutine(StingerAttack());
            }

            if (currentPhase == 1)
            {
                yield return StartCoroutine(SpawnWorkerBees(8, .15f));
            }

            if (currentPhase == 1)
            {
                yield return new WaitForSeconds(1.5f);
            }
        }

        // Phase 2 has begun: the hive stops turning, blows up and hands over to the queen at
        // buggoSpawnLocation.
        GetComponent<RotateConstantly>().isRotating = false;
        particles.Stop();
        hiveIdle.Stop();
        BlowUpTheHive();
        theQueenObj = Instantiate(theQueen, buggoSpawnLocation.position, Quaternion.identity);
        StartCoroutine(FadeOut());
        // Sets this hive on the queen's child TheQueen component.
        theQueenObj.GetComponentInChildren<TheQueen>().theHive = this;
    }

    private IEnumerator MoveToPoint(Vector3 destination)
    {
        float timer = 0f;
        // Loops until the hive is within 0.05 units of the destination; frames spent paused do not
        // advance timer.
        while (BezierCurveManager.GetAbsoluteDistanceBetweenPoints(transform.position, destination) > .05f)
        {
            while (GameIsPaused())
            {
                yield return null;
            }

            transform.position =
                BezierCurveManager.HandleStraightLineMove(transform.position, destination, timer);
            yield return null;
            // Timer grows by 0.00005 each moving frame and is passed to the straight-line move on
            // the next step.
            timer += .00005f;
        }

        yield return null;
    }

    private IEnumerator FadeOut()
    {
        // fade out
        for (var i = 10; i >= 0; i--)
        {
            sr.material.color = new Color(1f, 1f, 1f, 0.1f * i);
            yield return new WaitForSeconds(0.025f);
        }
    }

    void BlowUpTheHive()
    {
        var timeBetweenExplosions = .03f;
        var explosionPoints = GetExplosionPointsFromParent(explosionPointsParent);
        StartCoroutine(_explosionController.Explode(_explosionController.explosionPoolMedium, explosionPoints,
            timeBetweenExplosions, explosionColor));
        Instantiate(hiveFragments, transform.position, Quaternion.identity);
    }

    private IEnumerator SpawnWorkerBees(int beesToSpawn, float waitTime)
    {
        // Stops early once the hive is dead.
        for (int i = 0; i < beesToSpawn && !isDead; i++)
        {
            // Each bee spawns at a random point with x from -2.25 to 2.25 and y from 1.6 to 2.
            Instantiate(workerBee,
                new Vector3(Random.Range(-2.25f, 2.25f),
                    Random.Range(1.6f, 2f), 0), Quaternion.identity);
            yield return new WaitForSeconds(waitTime);
        }
    }

    private IEnumerator SpawnWorkerBeesIndefinitely()
    {
        while (!isDead && isSpawning)
        {
            Instantiate(workerBee,
                new Vector3(Random.Range(-2.25f, 2.25f),
                    Random.Range(1.6f, 2f), 0), Quaternion.identity);
            yield return new WaitForSeconds(workerBeeSpawnWait);
        }
    }

    private IEnumerator SpawnWasp(Vector3 spawnPoint, int direction = 1)
    {
        GameObject waspObj = Instantiate(wasp, spawnPoint, Quaternion.identity);
        waspObj.GetComponent<Wasp>().direction = direction;
        // A destroyed Unity object compares equal to null, so this waits until the wasp has been
        // destroyed.
        yield return new WaitUntil(() => { return waspObj == null; });
    }


    private IEnumerator RingAttack()
    {
        // The ring shot fires for a fixed 3.5 seconds and is then stopped, while the other two
        // attacks wait for their controller to finish.
        if (currentPhase == 1)
        {
            ringShot.StartShotRoutine(0);
            yield return new WaitForSeconds(3.5f);
            ringShot.StopShotRoutine();
        }

        yield return null;
    }

    private IEnumerator ThinBulletAttack()
    {
        if (currentPhase == 1)
        {
            thinShot.StartShotRoutine(0);
            yield return new WaitUntil(() => { return !thinShot.shooting; });
        }
    }

    private IEnumerator StingerAttack()
    {
        if (currentPhase == 1)
        {
            stingerShot.StartShotRoutine(0);
            yield return new WaitUntil(() => { return !stingerShot.shooting; });
        }
    }

    private void EnableSegmentColliders()
    {
        // Makes every HiveSegment under the hive hittable; each one destroyed then deals 30 damage
        // to the hive.
        GetComponentsInChildren<HiveSegment>().ToList().ForEach((segment) => { segment.EnableCollider(); });
    }

    public override void Damage(float damage)
    {
        this.health -= damage;
        PlayEnemyHitSound();
        UpdateHealthBar(this.health);
        // transition to phase 2
        if (currentPhase == 1 && this.health <= PHASE_2_STARTING_HEALTH)
        {
            // Happens once: currentPhase goes from 1 to 2 and the cracked animation starts.
            currentPhase++;
            animator.SetBool("isCracked", true);
        }

        // Reaching zero only marks the hive dead and disables its collider, returning before
        // Flash.
        if (this.health <= 0 && !this.isDead)
        {
            this.isDead = true;
            circle.enabled = false;
            return;
        }

        // Started by name through the string form of StartCoroutine.
        StartCoroutine("Flash");
    }

    private IEnumerator Flash()
    {
        for (int i = 0; i < 2; i++)
        {
            sr.material.SetFloat("_FlashAmount", 1f);
            yield return new WaitForSeconds(.035f);
            sr.material.SetFloat("_FlashAmount", 0f);
            yield return new WaitForSeconds(.035f);
        }
    }
    
    private IEnumerator StopParticles()
    {
        if (particles)
        {
            if (particles.isPlaying)
            {
                particles.Stop();
            }
            yield return new WaitUntil(() => { return !particles.IsAlive(); });
        }
    }

    public IEnumerator Death(Vector3 position)
    {
        FadeOutHealthBar();
        FadeOutBossMusic();
        ReleaseBullets();
        StartCoroutine(hiveSwarmObj.Stop());

        // The hive is moved to the given position first, before pickups and score are handled.
        transform.position = position;

        HandleWeaponPickups(this.dropRate, 12);
        HandleScore(this.score);
        // Waits for the remaining particles to clear, then two more seconds, before removing the
        // hive.
        yield return new WaitForAll(new[] {StopParticles()});
        yield return new WaitForSeconds(2f);
        Destroy(this.gameObject);
    }
}
