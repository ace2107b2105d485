/*
 * Runs a two-phase boss fight. Start hides every sprite, disables the collider and launches the
 * intro coroutine. The intro spawns wisps from a pool, fades the body in, screeches, then enables
 * the collider and starts Phase1. Phase1 runs the four attacks named in phase1Attacks in shuffled
 * rounds until Damage pushes health to PHASE_2_STARTING_HEALTH or below, which raises
 * currentPhase. Phase1 only sees that change after the running attack ends, and hits are ignored
 * until Phase2 sets phase2Started. Phase2 runs three attacks in order, and the last one loops
 * until isDead. Death relies on the wispDangerZoneObj and whiteOutObj created earlier.
 */
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using UnityEngine;
using static UnityEngine.Random;

public class Fel : Boss
{
    private Animator animator;
    /// <summary>
    /// TOP_LEFT and TOP_RIGHT mirror each other in x. LaserAttack picks one and sweeps to the
    /// mirrored x, so either corner gives the same sweep in reverse.
    /// </summary>
    private static readonly Vector3 TOP_LEFT = new Vector3(-1.7f, 0.7f, 0f);
    private static readonly Vector3 TOP_RIGHT = new Vector3(1.7f, 0.7f, 0f);
    /// <summary>
    /// LaserAttack flies back here at its end, and LegReachAttack places the boss here directly
    /// before it fades back in.
    /// </summary>
    private static readonly Vector3 STARTING_POSITION = new Vector3(0f, 0.45f, 0f);
    private static readonly Vector3 BOTTOM = new Vector3(0f, -2f, 0f);
    /// <summary>
    /// The right foot stretches to this point and the left foot to the same point with x negated,
    /// for example (-2.2, -1.3).
    /// </summary>
    private static readonly Vector3 BOTTOM_RIGHT = new Vector3(2.2f, -1.3f, 0f);
    /// <summary>
    /// Damage compares this int with the float health. The phase flips on the first hit that brings
    /// health to this value or lower.
    /// </summary>
    private static readonly int PHASE_2_STARTING_HEALTH = 250;
    private SpriteRenderer sr;
    private CircleCollider2D circle;
    private ParticleSystem particleSystem;
    private GameObject camera;
    private RippleEffect rippleEffect;
    /// <summary>
    /// Created once in Start. BlankAttack drives its second FadeInHandler found by
    /// GetComponentsInChildren, which includes the root object in its results. Death fades this
    /// object's own handler and stops its child particle systems.
    /// </summary>
    private GameObject whiteOutObj;
    private FelFoot felFootRight;
    private FelFoot felFootLeft;
    private GameObject wispDangerZoneObj;
    /// <summary>
    /// Assigned partway through FirstFadeIn. BatSwarmAttack and FlyTowardsPlayer read it, so they
    /// depend on the intro having run first.
    /// </summary>
    private GameObjectPool pool;
    /// <summary>
    /// Holds coroutine method names, because Phase1 starts each attack by string. An entry that
    /// does not match a method name in this class will not start an attack.
    /// </summary>
    private List<string> phase1Attacks = new List<string>();
    /// <summary>
    /// Set as the first step of Phase2. While currentPhase is 2 and this is still false, Damage
    /// only flashes, so the boss cannot lose health while the last phase-1 attack finishes.
    /// </summary>
    private bool phase2Started = false;
    /// <summary>
    /// Only Damage raises this, and it does so once. Phase1 checks it between attacks.
    /// </summary>
    private int currentPhase = 1;
    public SpriteRenderer eyesSR;
    public SpriteRenderer headSR;
    public SpriteRenderer wingsSR;
    public SpriteRenderer feetSR;
    public Animator wingsAnimator;
    public GameObject whiteOut;
    public GameObject redWisp;
    public GameObject blackWisp;
    public GameObject scythe;
    /// <summary>
    /// ScytheAttack spawns one scythe per entry, 2 seconds apart.
    /// </summary>
    public List<Vector3> scytheSpawnPoints = new List<Vector3>();
    /// <summary>
    /// SpawnBlanks reads these blank lists. BlankAttack mirrors the diagonal and full-screen lists
    /// with sign multipliers, so each one authors only half a pattern.
    /// </summary>
    public List<Vector3> blankSpawnPointsTop = new List<Vector3>();
    public List<Vector3> blankSpawnPointsMiddle = new List<Vector3>();
    public List<Vector3> blankSpawnPointsDiagonal = new List<Vector3>();
    public List<Vector3> blankSpawnPointsFullScreen = new List<Vector3>();
    public UbhShotCtrl laserBulletController;
    public UbhShotCtrl randomShotController;
    public EnemyLaser felsLaser;
    public EnemyLaser felsSecondLaser;
    public GameObject wispDangerZone;
    public UbhShotCtrl screechAttackController;
    public GameObject wispBulletWarningLeft;
    public GameObject wispBulletWarningRight;
    public GameObject wispBulletWarningUp;
    public ParticleSystem scytheParticles;
    public ParticleSystem laserParticles;
    public GameObject batsObjectPool;
    /// <summary>
    /// Each spawned wisp follows a random entry, so this list must not be empty or the index is
    /// invalid.
    /// </summary>
    public List<Transform> batFollowPoints;
    public GameObject felBlank;
    public GameObject felFoot;
    public AudioSource screechAttackSound;
    public AudioSource flappingSound;
    public AudioSource felMove;
    public AudioSource bigScreech;
    public AudioSource felLaserSound;
    public AudioSource felPreFireLaserSound;
    public EntitySoundManager entitySoundManager;
    /// <summary>
    /// Passed to HandleScore when Death runs.
    /// </summary>
    public float score = 800f;

    public Fel()
    {
        this.health = 50f;
        this.isDead = false;
    }

    void Start()
    {
        // Components are cached before any coroutine starts, because every fade and attack reads
        // these fields.
        this.animator = this.GetComponent<Animator>();
        this.sr = this.GetComponent<SpriteRenderer>();
        this.circle = this.GetComponent<CircleCollider2D>();
        this.particleSystem = this.GetComponent<ParticleSystem>();
        // Screech reads the RippleEffect and Camera from the object tagged MainCamera.
        this.camera = GameObject.FindGameObjectWithTag("MainCamera");
        this.rippleEffect = this.camera.GetComponent<RippleEffect>();
        // Every part starts fully transparent so the fade-ins in FirstFadeIn and FadeFelIn begin
        // from invisible.
        this.eyesSR.color = Color.clear;
        this.headSR.material.color = Color.clear;
        this.wingsSR.material.color = Color.clear;
        this.feetSR.material.color = Color.clear;
        // The collider stays off for the whole intro. FirstFadeIn turns it back on just before
        // Phase1.
        this.circle.enabled = false;
        this.DisplayHealthBar();
        this.DisplayBossName();
        this.PopulatePhase1AttacksList();
        this.whiteOutObj = Instantiate(this.whiteOut, Vector3.zero, Quaternion.identity);
        StartCoroutine(this.FirstFadeIn());
        StartCoroutine(this.PlaySonarEffect());
    }

    /// <summary>
    /// Plays one random sound, waits, then starts a new copy of itself unless the boss is dead, so
    /// the chain ends on the first check after death.
    /// </summary>
    IEnumerator PlaySonarEffect()
    {
        entitySoundManager.PlayRandomSoundEffect();
        // The int overload excludes the maximum, so the wait is a whole number from 2 to 11
        // seconds.
        yield return new WaitForSeconds(Random.Range(2, 12));
        if (!this.isDead)
        {
            StartCoroutine(this.PlaySonarEffect());
        }
    }

    private void PopulatePhase1AttacksList()
    {
        this.phase1Attacks.Add("ScytheAttack");
        this.phase1Attacks.Add("LaserAttack");
        this.phase1Attacks.Add("ScreechAttack");
        this.phase1Attacks.Add("BatSwarmAttack");
    }

    /// <summary>
    /// Sequence: the eyes fade in over 11 steps of 0.1 s. Next come five rounds of paired wisp
    /// batches, then a 1.2 s pause and a faster eye fade-out at 0.025 s per step. After that the
    /// body fades in (awaited), the music starts and the screech plays. Only after all of that are
    /// the collider and Phase1 enabled.
    /// </summary>
    IEnumerator FirstFadeIn()
    {
        for (int i = 0; i <= 10; i++)
        {
            this.eyesSR.color = new Color(1f, 1f, 1f, 0.1f * i);
            yield return new WaitForSeconds(0.1f);
        }
        List<GameObject> prefabs = new() { redWisp, blackWisp };
        int BATS_TO_SPAWN_PER_INTERVAL = 15;
        List<Vector3> destinations = new()
        {
            this.transform.position,
            new Vector3(0.25f, 0.450f, 0f),
            new Vector3(0.6f, 0.42f, 0),
            new Vector3(0.9f, 0.40f, 0),
            new Vector3(0.2f, 0f, 0),
        };
        // The pool is created here, and every later wisp call goes through it.
        GameObject batsPoolObject = Instantiate(this.batsObjectPool, this.transform.position, Quaternion.identity);
        this.pool = batsPoolObject.GetComponent<GameObjectPool>();
        // Runs alongside the spawning and raises the flapping volume from 0 to 0.5 over about 2.2
        // s.
        StartCoroutine(FadeInFlapping());
        // Each destination produces two calls, the second with x negated, 0.2 s apart and then 0.8
        // s apart. Five destinations at 15 wisps each request 150 wisps in all.
        foreach (Vector3 destination in destinations)
        {
            SpawnAndMoveWisps(BATS_TO_SPAWN_PER_INTERVAL, prefabs, destination);
            yield return new WaitForSeconds(0.2f);
            SpawnAndMoveWisps(BATS_TO_SPAWN_PER_INTERVAL, prefabs, new Vector3(-destination.x, destination.y, 0f));
            yield return new WaitForSeconds(0.8f);
        }
        yield return new WaitForSeconds(1.2f);

        for (int i = 10; i >= 0; i--)
        {
            eyesSR.color = new Color(1f, 1f, 1f, 0.1f * i);
            yield return new WaitForSeconds(0.025f);
        }
        // Awaited, so the music starts only once head and wings are fully opaque.
        yield return StartCoroutine(this.FadeFelIn());
        this.PlayBossMusic(this.bossMusic, 0.5f);
        yield return new WaitForSeconds(1.0f);
        bigScreech.Play();
        // The screech is not awaited. The 2 s wait that follows matches its duration, so the
        // collider turns on as the screech ends.
        StartCoroutine(Screech(2f));
        yield return new WaitForSeconds(2f);
        this.circle.enabled = true;
        StartCoroutine(Phase1());
    }

    /// <summary>
    /// Picks 10 random points within 2.5 units of the boss as spawn bounds. It asks the pool for
    /// numberOfWisps objects drawn from the given prefabs, then sends each one to a randomly chosen
    /// follow point.
    /// </summary>
    void SpawnAndMoveWisps(int numberOfWisps, List<GameObject> wisps, Vector3 destination)
    {
        List<Vector3> spawnBounds = new();
        for (int i = 0; i < 10; i++)
        {
            // The bounds are rebuilt on every call, so successive batches appear around wherever
            // the boss is at that moment.
            spawnBounds.Add(BezierCurveManager.GetRandomVector3WithinRadius(this.transform.position, 2.5f));
        }
        List<GameObject> batList = this.pool.SpawnPrefabs(
            numberOfWisps,
            wisps,
            spawnBounds
        );
        batList.ForEach((poolObject) =>
        {
            poolObject.GetComponent<Wisp>().StartMove(this.batFollowPoints[Random.Range(0, this.batFollowPoints.Count)], 0.5f);
        });
    }

    /// <summary>
    /// Each round runs all four attacks once in a new shuffled order and waits for each one to
    /// finish. The phase check after each attack hands off to Phase2 and ends this chain. After a
    /// full round a fresh Phase1 starts, so the order is reshuffled.
    /// </summary>
    IEnumerator Phase1()
    {
         List<string> randomizedAttacks = this.phase1Attacks.Shuffle().ToList();
         foreach (var attackToUse in randomizedAttacks)
         {
             yield return StartCoroutine(attackToUse);
             if (this.currentPhase == 2)
             {
                 StartCoroutine(Phase2());
                 yield break;
             }
         }
         StartCoroutine(Phase1());
     }

    /// <summary>
    /// phase2Started is set before anything else so that Damage counts hits again. Because
    /// LegReachAttack only returns after death, this sequence runs once.
    /// </summary>
    IEnumerator Phase2()
    {
        this.phase2Started = true;
        yield return StartCoroutine(this.FlyTowardsPlayer());
        yield return StartCoroutine(this.BlankAttack());
        yield return StartCoroutine(this.LegReachAttack());
    }

    /// <summary>
    /// The ripple is centred on the boss's viewport position, computed once at the start, so it
    /// does not follow later movement. The screen shake lasts 0.5 s longer than the screech itself.
    /// </summary>
    IEnumerator Screech(float duration)
    {
        this.animator.SetBool("isScreeching", true);
        this.rippleEffect.enabled = true;
        this.rippleEffect.ripplePosition = this.camera.GetComponent<Camera>().WorldToViewportPoint(this.transform.position);
        this.ScreenShakeController.TriggerShake(duration + 0.5f, 0.02f, true);
        yield return new WaitForSeconds(duration);

        this.animator.SetBool("isScreeching", false);
        this.rippleEffect.enabled = false;
    }

    /// <summary>
    /// The particles play while scythes spawn. With three spawn points the attack takes 3 × 2 + 1 =
    /// 7 seconds.
    /// </summary>
    IEnumerator ScytheAttack()
    {
        this.scytheParticles.Play();
        foreach (Vector3 spawnPoint in scytheSpawnPoints)
        {
            Instantiate(this.scythe, spawnPoint, Quaternion.identity);
            yield return new WaitForSeconds(2f);
        }

        scytheParticles.Stop();
        yield return new WaitForSeconds(1f);
    }

    /// <summary>
    /// Sequence: pre-fire sound, screech animation and particles, a 1 s wind-up, then the laser is
    /// shown, pre-fired and rotated. Once it reports firing, the sound switches and the laser holds
    /// for fireTime. When move is true, the boss then travels to destination while the laser is
    /// still on. After that the laser is stopped and hidden, and a 1 s tail follows.
    /// </summary>
    IEnumerator FireFelsLaser(bool move, Vector3 destination, float fireTime, EnemyLaser laserToFire, float rotation = -180)
    {
        this.felPreFireLaserSound.Play();
        this.animator.SetBool("isScreeching", true);
        this.laserParticles.Play();
        yield return new WaitForSeconds(1f);
        SpriteRenderer felsLaserSpriteRenderer = laserToFire.GetComponent<SpriteRenderer>();
        felsLaserSpriteRenderer.enabled = true;
        laserToFire.StartCustomPreFire(.05f);
        laserToFire.gameObject.transform.rotation = Quaternion.Euler(0, 0, rotation);
        // There is no timeout, so this waits for as long as the laser takes to report isFiring.
        yield return new WaitUntil(() => laserToFire.isFiring);
        this.felPreFireLaserSound.Stop();
        this.felLaserSound.Play();
        yield return new WaitForSeconds(fireTime);
        this.laserParticles.Stop();

        if (move)
        {
            StartCoroutine(this.FlyToNewPositon(destination, .0025f, true));
            // FlyToNewPositon is not awaited. This loop polls the same 0.05 distance threshold, so
            // both end together and the laser stops only on arrival.
            while (BezierCurveManager.GetAbsoluteDistanceBetweenPoints(this.transform.position, destination) > 0.05f)
            {
                yield return new WaitForSeconds(0.02f);
            }
        }
        laserToFire.StopFiring();
        felsLaserSpriteRenderer.enabled = false;
        yield return new WaitForSeconds(1f);
        this.animator.SetBool("isScreeching", false);
    }

    /// <summary>
    /// For example, TOP_LEFT (-1.7, 0.7) leads to a sweep to (1.7, 0.7), a 1 s pause, a sweep back
    /// to (-1.7, 0.7), then a return to STARTING_POSITION. The laser bullets fire only on the first
    /// sweep, and random shots fire on both.
    /// </summary>
    IEnumerator LaserAttack()
    {
        // The int overload returns 0 or 1, so each corner has an even chance.
        Vector3 destination = Random.Range(0, 2) == 0 ? Fel.TOP_LEFT : Fel.TOP_RIGHT;
        StartCoroutine(this.FlyToNewPositon(destination, .005f));
        // Polling the distance waits for the movement coroutine started above to reach its target.
        while (BezierCurveManager.GetAbsoluteDistanceBetweenPoints(this.transform.position, destination) > 0.05f)
        {
            yield return new WaitForSeconds(0.02f);
        }

        Vector3 finalPosition = new(-destination.x, destination.y, 0f);
        this.animator.SetBool("isScreeching", true);
        StartCoroutine(this.FlyToNewPositon(finalPosition, .001f, true));
        this.laserBulletController.StartShotRoutine();
        this.randomShotController.StartShotRoutine();
        while (BezierCurveManager.GetAbsoluteDistanceBetweenPoints(this.transform.position, finalPosition) > 0.05f)
        {
            yield return new WaitForSeconds(0.02f);
        }
        this.animator.SetBool("isScreeching", false);
        yield return new WaitForSeconds(1f);
        this.animator.SetBool("isScreeching", true);
        this.randomShotController.StartShotRoutine();
        Vector3 returnDest = new(-finalPosition.x, finalPosition.y, 0f);
        StartCoroutine(this.FlyToNewPositon(returnDest, .001f, true));
        while (BezierCurveManager.GetAbsoluteDistanceBetweenPoints(this.transform.position, returnDest) > 0.05f)
        {
            yield return new WaitForSeconds(0.02f);
        }
        this.animator.SetBool("isScreeching", false);
        yield return StartCoroutine(this.FlyToNewPositon(STARTING_POSITION, .001f));
    }

    IEnumerator ScreechAttack()
    {
        this.screechAttackSound.Play();
        // The screech runs for 8 s, but the bullets stop and this coroutine returns at 7 s. The
        // next attack therefore starts while the animation, ripple and shake still run for up to
        // 1.5 s more.
        StartCoroutine(this.Screech(8f));
        this.screechAttackController.StartShotRoutine();
        yield return new WaitForSeconds(7f);
        this.screechAttackController.StopShotRoutine();
    }

    /// <summary>
    /// The collider is disabled for the whole swarm, so the boss cannot be hit while invisible.
    /// Only pool objects that have a Wisp component fade out and later fade back in.
    /// </summary>
    IEnumerator BatSwarmAttack()
    {
        this.circle.enabled = false;
        this.pool.GetAllObjectsInPool().ForEach(bat =>
        {
            Wisp wisp = bat.GetComponent<Wisp>();
            if (wisp)
            {
                wisp.StartFadeOut();
            }
        });
        yield return StartCoroutine(this.FadeFelOut());
        // Five waves 1.2 s apart last 6 s. Each wave places warnings at x ±2.2 with a random y in
        // [-1, 1], plus two upward warnings at y -1.15, one on each side of centre.
        for (int i = 0; i < 5; i++)
        {
            Instantiate(wispBulletWarningLeft, new Vector3(-2.2f, Random.Range(-1f, 1f)), Quaternion.identity);
            Instantiate(wispBulletWarningRight, new Vector3(2.2f, Random.Range(-1f, 1f)), Quaternion.identity);
            Instantiate(wispBulletWarningUp, new Vector3(Random.Range(0f, 1.7f), -1.15f), Quaternion.identity);
            Instantiate(wispBulletWarningUp, new Vector3(-Random.Range(0f, 1.7f), -1.15f), Quaternion.identity);
            yield return new WaitForSeconds(1.2f);
        }
        this.pool.GetAllObjectsInPool().ForEach(bat =>
        {
            Wisp wisp = bat.GetComponent<Wisp>();
            if (wisp)
            {
                wisp.StartFadeIn();
            }
        });
        yield return StartCoroutine(this.FadeFelIn());
        this.circle.enabled = true;
    }

    /// <summary>
    /// Wings fade before head, each over 11 steps. Every step lasts at least one frame, so the
    /// total time depends on frame rate.
    /// </summary>
    IEnumerator FadeFelOut()
    {
        for (int i = 10; i >= 0; i--)
        {
            this.wingsSR.material.color = new Color(1f, 1f, 1f, 0.1f * i);
            yield return new WaitForSeconds(0.01f);
        }
        for (int i = 10; i >= 0; i--)
        {
            this.headSR.material.color = new Color(1f, 1f, 1f, 0.1f * i);
            yield return new WaitForSeconds(0.01f);
        }
    }

    /// <summary>
    /// Same order and 11 steps as FadeFelOut but with 0.1 s steps, so about 2.2 s in total.
    /// </summary>
    IEnumerator FadeFelOutSlow()
    {
        for (int i = 10; i >= 0; i--)
        {
            this.wingsSR.material.color = new Color(1f, 1f, 1f, 0.1f * i);
            yield return new WaitForSeconds(0.1f);
        }
        for (int i = 10; i >= 0; i--)
        {
            this.headSR.material.color = new Color(1f, 1f, 1f, 0.1f * i);
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Head first, then wings: the reverse of FadeFelOut's order.
    /// </summary>
    IEnumerator FadeFelIn()
    {
        for (int i = 0; i <= 10; i++)
        {
            this.headSR.material.color = new Color(1f, 1f, 1f, 0.1f * i);
            yield return new WaitForSeconds(0.01f);
        }
        for (int i = 0; i <= 10; i++)
        {
            this.wingsSR.material.color = new Color(1f, 1f, 1f, 0.1f * i);
            yield return new WaitForSeconds(0.01f);
        }
    }

    IEnumerator FadeInFlapping()
    {
        for (int i = 0; i <= 10; i++)
        {
            this.flappingSound.volume = 0.05f * i;
            yield return new WaitForSeconds(0.2f);
        }
    }

    /// <summary>
    /// Lowers the volume from 0.5 to 0 over 11 steps of 0.2 s.
    /// </summary>
    IEnumerator FadeOutFlapping()
    {
        for (int i = 10; i >= 0; i--)
        {
            this.flappingSound.volume = 0.05f * i;
            yield return new WaitForSeconds(0.2f);
        }
    }

    /// <summary>
    /// Each 0.02 s step passes the current position, not the start position, to
    /// HandleStraightLineMove along with a parameter that grows by increment per step starting at
    /// 0. The loop ends within 0.05 units of destination. Larger increments such as 0.025 move
    /// faster than 0.001.
    /// </summary>
    IEnumerator FlyToNewPositon(Vector3 destination, float increment, bool playSound = false)
    {
        if (playSound)
        {
            this.felMove.Play();
        }
        float i = 0f;
        while (BezierCurveManager.GetAbsoluteDistanceBetweenPoints(this.transform.position, destination) > 0.05f)
        {
            this.transform.position = BezierCurveManager.HandleStraightLineMove(this.transform.position, destination, i);
            yield return new WaitForSeconds(0.02f);
            i += increment;
        }
    }

    /// <summary>
    /// Head and wings fade together over 11 steps while the dive to BOTTOM runs un-awaited. This
    /// coroutine can therefore end before the boss arrives. The collider stays off until
    /// LegReachAttack enables it again.
    /// </summary>
    IEnumerator FlyTowardsPlayer()
    {
        this.circle.enabled = false;
        this.animator.SetBool("isSmashing", true);
        this.wingsAnimator.SetBool("isSmashing", true);
        StartCoroutine(this.FlyToNewPositon(BOTTOM, .025f, true));
        yield return new WaitForSeconds(0.2f);
        for (int i = 10; i >= 0; i--)
        {
            this.wingsSR.material.color = new Color(1f, 1f, 1f, 0.1f * i);
            this.headSR.material.color = new Color(1f, 1f, 1f, 0.1f * i);
            yield return new WaitForSeconds(0.01f);
        }
        StartCoroutine(this.FadeOutFlapping());
        this.pool.GetAllObjectsInPool().ForEach(bat =>
        {
            Wisp wisp = bat.GetComponent<Wisp>();
            if (wisp)
            {
                // Unlike BatSwarmAttack, the wisps are destroyed after fading, so none return.
                wisp.StartFadeOutAndDestroyAfter();
            }
        });
        this.animator.SetBool("isSmashing", false);
        this.wingsAnimator.SetBool("isSmashing", false);
    }

    /// <summary>
    /// The multipliers mirror the list. For example, (1.2, 0.5) with (1, -1) becomes (1.2, -0.5),
    /// and with (-1, -1) it becomes (-1.2, -0.5).
    /// </summary>
    IEnumerator SpawnBlanks(int xMod, int yMod, List<Vector3> blanksToSpawn, float waitTime)
    {
        foreach (Vector3 blank in blanksToSpawn)
        {
            Instantiate(this.felBlank, new Vector3(xMod * blank.x, yMod * blank.y, 0f), Quaternion.identity);
            yield return new WaitForSeconds(waitTime);
        }
    }

    IEnumerator BlankAttack()
    {
        FadeInHandler felHangingFadeInHandler = this.whiteOutObj.GetComponentsInChildren<FadeInHandler>()[1];
        felHangingFadeInHandler.StartFadeIn();
        yield return new WaitForSeconds(1f);
        // The two diagonal passes run side by side. Only the second is awaited, and it uses the
        // same list and wait time, so both finish together.
        StartCoroutine(this.SpawnBlanks(1, 1, blankSpawnPointsDiagonal, .2f));
        yield return StartCoroutine(this.SpawnBlanks(1, -1, blankSpawnPointsDiagonal, .2f));

        List<Vector3> spawnPoints = new();
        // 32 random blanks at 0.25 s each take 8 s.
        for (int i = 0; i < 32; i++)
        {
            spawnPoints.Add(new Vector3(Random.Range(-2.01f, 2.01f), Random.Range(-1.25f, 1.25f)));
        }
        yield return StartCoroutine(this.SpawnBlanks(1, 1, spawnPoints, .25f));
        yield return new WaitForSeconds(0.6f);
        StartCoroutine(this.SpawnBlanks(1, 1, blankSpawnPointsFullScreen, .25f));
        yield return StartCoroutine(this.SpawnBlanks(-1, -1, blankSpawnPointsFullScreen, .25f));
        felHangingFadeInHandler.StartFadeOut();
    }

    IEnumerator LegReachAttack()
    {
        // The boss is invisible after FlyTowardsPlayer, so it is placed here before fading back
        // in.
        this.transform.position = STARTING_POSITION;
        this.bigScreech.Play();
        // WaitForAll waits for both coroutines, so the 2 s screech sets the length of this step.
        yield return new WaitForAll(new IEnumerator[]
        {
            this.FadeFelIn(),
            this.Screech(2f)
        });
        StartCoroutine(this.FadeInFlapping());
        this.wingsAnimator.SetBool("isClosed", true);
        this.animator.SetBool("isStill", true);
        // The collider turns back on here, so Damage can kill the boss only once this attack is
        // underway.
        this.circle.enabled = true;
        this.felFootRight = Instantiate(this.felFoot, this.transform.position, Quaternion.Euler(0, 0, 90)).GetComponent<FelFoot>();
        this.felFootLeft = Instantiate(this.felFoot, this.transform.position, Quaternion.Euler(0, 0, 90)).GetComponent<FelFoot>();
        this.felFootRight.fel = this;
        this.felFootLeft.fel = this;
        // Death reads this object's particle systems and collider, so it must exist before the
        // boss can die.
        this.wispDangerZoneObj = Instantiate(this.wispDangerZone, Vector3.zero, Quaternion.identity);
        felMove.Play();
        yield return new WaitForAll(new IEnumerator[]
        {
            this.felFootRight.Stretch(BOTTOM_RIGHT),
            this.felFootLeft.Stretch(new Vector3(-BOTTOM_RIGHT.x, BOTTOM_RIGHT.y, 0))
        });
        // Every step checks isDead again because death can come during any wait. The foot null
        // checks allow a foot to be destroyed during the fight, and every volley is skipped while
        // either foot is missing.
        while (!this.isDead)
        {
            if (!this.isDead && this.felFootRight != null && this.felFootLeft != null)
            {
                yield return new WaitForAll(new IEnumerator[]
                {
                    this.felFootRight.ShootLeftOrRight(),
                    this.felFootLeft.ShootLeftOrRight()
                });
            }
            if (!this.isDead && this.felFootRight != null && this.felFootLeft != null)
            {
                yield return new WaitForAll(new IEnumerator[]
                {
                    this.FireFelsLaser(false, Vector3.zero, 3f, this.felsLaser),
                    this.felFootRight.ShootAtPlayer(1),
                    this.felFootLeft.ShootAtPlayer(1)
                });
            }
            if (!this.isDead)
            {
                yield return new WaitForSeconds(0.2f);
            }
            if (!this.isDead && this.felFootRight != null && this.felFootLeft != null)
            {
                yield return new WaitForAll(new IEnumerator[]
                {
                    this.FireFelsLaser(false, Vector3.zero, 3f, this.felsLaser, Random.Range(-150f, -180f)),
                    this.felFootRight.ShootAtPlayer(1),
                    this.felFootLeft.ShootAtPlayer(1)
                });
            }
            if (!this.isDead)
            {
                yield return new WaitForSeconds(0.2f);
            }
            if (!this.isDead && this.felFootRight != null && this.felFootLeft != null)
            {
                yield return new WaitForAll(new IEnumerator[]
                {
                    this.FireFelsLaser(false, Vector3.zero, 3f, this.felsLaser, Random.Range(-180f, -210f)),
                    this.felFootRight.ShootAtPlayer(1),
                    this.felFootLeft.ShootAtPlayer(1)
                });
            }
            if (!this.isDead)
            {
                yield return new WaitForSeconds(0.2f);
            }
            // Drawn once so the two lasers share it. For example, -195 and 195 (the same as -165)
            // sit 15° either side of the default -180.
            var laserAngle = Random.Range(-180f, -210f);
            if (!this.isDead && this.felFootRight != null && this.felFootLeft != null)
            {
                yield return new WaitForAll(new IEnumerator[]
                {
                    this.FireFelsLaser(false, Vector3.zero, 3f, this.felsLaser, laserAngle),
                    this.FireFelsLaser(false, Vector3.zero, 3f, this.felsSecondLaser, -laserAngle),
                    this.felFootRight.ShootRandomLeftOrRight(3),
                    this.felFootLeft.ShootRandomLeftOrRight(3)
                });
            }
            if (!this.isDead)
            {
                yield return new WaitForSeconds(6.5f);
            }
        }
    }

    public override void Damage(float damage)
    {
        // Example: health 260 minus 15 gives 245, which is at or below 250, so currentPhase
        // becomes 2. Later hits take this branch and only flash until Phase2 starts.
        if (this.currentPhase == 2 && !this.phase2Started)
        {
            StartCoroutine("Flash");
            return;
        }
        this.health = this.health - damage;
        this.PlayEnemyHitSound();
        this.UpdateHealthBar(this.health);
        if (this.currentPhase == 1 && this.health <= Fel.PHASE_2_STARTING_HEALTH)
        {
            this.currentPhase++;
        }
        // The isDead guard means Death starts only once, even if further hits land while it runs.
        if (this.health <= 0 && !this.isDead)
        {
            this.isDead = true;
            this.circle.enabled = false;
            StartCoroutine("Death");
        }
        else
        {
            StartCoroutine("Flash");
        }
    }

    IEnumerator Flash()
    {
        // Two on-off flashes of 0.035 s each, about 0.14 s in all.
        for (int i = 0; i < 2; i++)
        {
            this.sr.material.SetFloat("_FlashAmount", 1);
            yield return new WaitForSeconds(0.035f);
            this.sr.material.SetFloat("_FlashAmount", 0);
            yield return new WaitForSeconds(0.035f);
        }
    }

    /// <summary>
    /// Order: audio and health bar fade out. The danger zone's particles stop and its collider is
    /// disabled, and the white-out fades. Rewards and score are given and bullets are released. The
    /// explosion then plays and is awaited, the danger zone's particles are left to die out, and
    /// the zone and the boss are destroyed.
    /// </summary>
    IEnumerator Death()
    {
        float explosionDelay = 0.1f;
        StartCoroutine(FadeOutFlapping());
        this.FadeOutHealthBar();
        // Indexes 0 and 1 require the danger zone to hold at least two particle systems.
        ParticleSystem[] dangerZoneParticles = this.wispDangerZoneObj.GetComponentsInChildren<ParticleSystem>();
        dangerZoneParticles[0].Stop();
        dangerZoneParticles[1].Stop();
        this.wispDangerZoneObj.GetComponent<PolygonCollider2D>().enabled = false;
        this.wingsAnimator.SetBool("isClosed", false);
        this.animator.SetBool("isStill", false);
        this.whiteOutObj.GetComponent<FadeInHandler>().StartFadeOut();
        foreach (var particles in this.whiteOutObj.GetComponentsInChildren<ParticleSystem>())
        {
            particles.Stop();
        }
        this.FadeOutBossMusic();
        StartCoroutine(this.FadeFelOut());
        this.HandleWeaponPickups(this.dropRate, 12);
        this.HandleScore(this.score);
        this.ReleaseBullets();
        // Detaching the explosion keeps it alive when Destroy removes the boss below.
        this.bossExplosion.transform.parent = null;
        this.bossExplosion.SetActive(true);
        List<Transform> explosionPoints = GetExplosionPointsFromParent(this.explosionPointsParent);
        yield return StartCoroutine(this._explosionController.Explode(this._explosionController.explosionPoolMedium, explosionPoints, explosionDelay, this.explosionColor));
        // IsAlive stays true while emitted particles remain, so this lets the existing particles
        // finish before the zone is destroyed.
        yield return new WaitUntil(() => !dangerZoneParticles[0].IsAlive() && !dangerZoneParticles[1].IsAlive());
        Destroy(this.wispDangerZoneObj);
        Destroy(this.gameObject);
    }
}
