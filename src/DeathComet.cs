/*
 * Runs a three-phase boss fight as a chain of coroutines, each starting the next by name. When
 * realDeathComet is assigned, the object only plays a rumbling fly-in, spawns realDeathComet and
 * removes itself. Otherwise Start spawns orbiting skulls and cycles a move, a skull volley and a
 * random bullet pattern until health falls to 70 percent. It then loops tentacles and spearheads
 * until 50 percent, and finally detaches the torso and repeats guns, crosses, tentacles and swords
 * until death. Shared state is health, phase and isDead, which the loops check before scheduling
 * more work; DeathCometGun calls StartHeadShot back into this class.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

public class DeathComet : Boss
{
    private const int FLY_IN = 0;
    private const int HUMAN_FACE = 1;
    private const int MOVE = 2;
    /// <summary>
    /// Number of skulls spawned by SpawnSkulls; each gets an origin angle 0.8 apart, giving 0, 0.8,
    /// 1.6 up to 5.6.
    /// </summary>
    private const int MAX_SKULLS = 8;
    /// <summary>
    /// Crosses placed per volley in Phase3; even and odd indices alternate sides, so a volley goes
    /// left, right, left.
    /// </summary>
    private const int CROSSES_TO_SPAWN = 3;

    private Animator animator;
    private SpriteRenderer sr;
    private CircleCollider2D circle;
    private ParticleSystem particleSystem;
    private AudioSource[] audio;
    private GameObject camera;
    private PostProcessProfile defaultProfile;
    private PostProcessVolume postProcessVolume;

    /// <summary>
    /// Every skull spawned by SpawnSkulls; entries stay after a skull dies so RespawnSkulls can
    /// call Respawn on them in Phase2.
    /// </summary>
    private List<Skull> skulls = new List<Skull>();
    /// <summary>
    /// Tiny swords of the current SpawnSwords wave; they are launched together and the list is then
    /// replaced with an empty one.
    /// </summary>
    private List<DeathCometSwordProjectile> tinySwords = new List<DeathCometSwordProjectile>();

    private DeathCometTorso deathCometTorso;

    public SpriteRenderer deathCometEyes;
    public GameObject realDeathComet;
    public GameObject skull;
    public GameObject tentacle;
    public GameObject tentacleAbove;
    public GameObject spearhead;
    public GameObject psychedelicParticleManager;
    public GameObject humanFace;
    public GameObject deathCometGun;
    public GameObject cross;
    public GameObject deathCometSword;
    public GameObject deathCometTinySword;
    public List<Vector3> tinySwordSpawnPoints;
    public SpriteRenderer torso;
    public ParticleSystem drips;
    public PostProcessProfile deathCometProfileOne;
    public PostProcessProfile deathCometProfileTwo;
    public List<UbhShotCtrl> ubhShots;
    public UbhShotCtrl headShot;
    public AudioClip audioClip;
    public float score;

    /// <summary>
    /// Health captured in Start; CheckForNextPhase compares health against fractions of it.
    /// </summary>
    private float maxHealth;

    /// <summary>
    /// HeadStab turns this off during its opening 2 s pause and its move, so the bob does not shift
    /// the head meanwhile.
    /// </summary>
    public bool enableSineMovment = true;
    /// <summary>
    /// Goes 1 to 2 to 3, changed only in CheckForNextPhase and by at most one step per call.
    /// </summary>
    public int phase = 1;

    /// <summary>
    /// Fixed spots the boss flies between; FlyToNewPositon picks a side spot when centred and
    /// MID_POSITION otherwise.
    /// </summary>
    private static Vector3 LEFT_POSITION = new Vector3(-1.45f, 0.45f, 0f);
    private static Vector3 RIGHT_POSITION = new Vector3(1.45f, 0.45f, 0f);
    private static Vector3 MID_POSITION = new Vector3(0f, 0.6f, 0f);

    public DeathComet()
    {
        // Starting health; Start copies whatever health holds then into maxHealth, so the phase
        // thresholds scale from it.
        health = 50f;
        isDead = false;
    }

    void Start()
    {
        animator = GetComponent<Animator>();
        sr = GetComponent<SpriteRenderer>();
        circle = GetComponent<CircleCollider2D>();
        particleSystem = GetComponent<ParticleSystem>();
        audio = GetComponents<AudioSource>();
        camera = GameObject.FindGameObjectWithTag("MainCamera");
        // Caches the torso's controller, which Phase3 and the head moves drive.
        if (torso)
        {
            deathCometTorso = torso.gameObject.GetComponent<DeathCometTorso>();
        }
        maxHealth = health;
        // With realDeathComet set, only the intro runs: no health bar, music or skulls, and
        // FixedUpdate skips the bob.
        if (realDeathComet)
        {
            StartCoroutine("FlyIn");
            return;
        }
        // The real fight starts: UI and music first, then SpawnSkulls begins the phase 1 chain.
        DisplayHealthBar();
        DisplayBossName();
        PlayBossMusic(audioClip, 0.25f);
        StartCoroutine("SpawnSkulls");
    }

    private IEnumerator FlyIn()
    {
        audio[0].Play();

        ScreenShakeController.TriggerShake(10f, 0.025f, true);
        // The rumble fades in from 0 to 0.5 in steps of 0.01 every 0.1 s, about 5 s, while the
        // camera shakes.
        for (float volume = 0f; volume <= 0.5f; volume += 0.01f)
        {
            audio[0].volume = volume;
            yield return new WaitForSeconds(0.1f);
        }

        ScreenShakeController.TriggerShake(2f, 0.02f, true);

        yield return new WaitForSeconds(2f);
            
        ScreenShakeController.TriggerShake(10f, 0.015f, true);

        // Fades back down to about 0.02 over roughly another 5 s, with the shake easing in stages.
        for (float volume = 0.5f; volume >= 0.02f; volume -= 0.01f)
        {
            audio[0].volume = volume;
            yield return new WaitForSeconds(0.1f);
        }

        ScreenShakeController.TriggerShake(2f, 0.01f, true);
        
        yield return new WaitForSeconds(2f);
        
        ScreenShakeController.TriggerShake(1f, 0.005f, true);
        
        // The successor appears in place; this object hides its sprite and particles at once but
        // is only destroyed 2 s later.
        Instantiate(realDeathComet, transform.position, Quaternion.identity);
        particleSystem.Stop();
        sr.enabled = false;

        yield return new WaitForSeconds(2f);

        Destroy(gameObject);
    }

    private IEnumerator SpawnSkulls()
    {
        yield return new WaitForSeconds(1f);
        // With angleDif 0.8 the eight skulls get origin angles 0 to 5.6 around the boss's current
        // position, and each is given this transform.
        float angleDif = 0.8f;

        for (int i = 0; i < MAX_SKULLS; i++)
        {
            Skull skull = Instantiate(this.skull, transform.position, Quaternion.identity).GetComponent<Skull>();
            skull.SetOriginAngle(i * angleDif, transform.position, gameObject.transform);
            skulls.Add(skull);
        }

        // Passing true makes the move end in a skull volley, which starts the phase 1 loop.
        StartCoroutine("FlyToNewPositon", true);
    }

    private IEnumerator FlyToNewPositon(bool shootSkulls)
    {
        Vector3 destination = MID_POSITION;
        
        // Within 0.1 of x = 0 the boss counts as centred and goes to LEFT_POSITION or
        // RIGHT_POSITION at random, since Range(0, 2) yields 0 or 1; from anywhere else it returns
        // to MID_POSITION, so moves alternate between the middle and a side.
        if (transform.position.x < 0.1f && transform.position.x > -0.1f)
        {
            destination = UnityEngine.Random.Range(0, 2) == 0 ? LEFT_POSITION : RIGHT_POSITION;
        }

        audio[2].Play();
        
        // About 25 steps 0.01 s apart, each feeding the current position back in, with the step
        // value i rising from 0 toward 0.25.
        for (float i = 0f; i < 0.25f; i += 0.01f)
        {
            transform.position = BezierCurveManager.HandleStraightLineMove(transform.position, destination, i);
            yield return new WaitForSeconds(0.01f);
        }

        // Only the phase 1 chain passes true; Phase2 moves without triggering a volley.
        if (shootSkulls)
        {
            StartCoroutine("ShootSkulls", true);
        }
    }

    private IEnumerator FlyToGivenPositon(Vector3 givenPosition)
    {
        // Same stepping as FlyToNewPositon, but to a caller-chosen spot and with no follow-up.
        audio[2].Play();
        for (float i = 0f; i < 0.25f; i += 0.01f)
        {
            transform.position = BezierCurveManager.HandleStraightLineMove(transform.position, givenPosition, i);
            yield return new WaitForSeconds(0.01f);
        }
    }

    private IEnumerator ShootSkulls(bool randomShot)
    {
        // Only living skulls that are not already attacking are told to shoot, so a skull
        // mid-attack is not restarted.
        foreach (Skull skull in GetListOfActiveNonShootingSkulls())
        {
            skull.StartShoot();
        }

        yield return new WaitForSeconds(2f);

        // Phase2 passes false so the volley does not branch into the phase 1 bullet-pattern chain.
        if (randomShot && !isDead)
        {
            StartCoroutine("RandomUBHShot");
        }
    }

    private IEnumerator RandomUBHShot()
    {
        // The eyes stay lit while one randomly chosen controller from ubhShots fires; its shooting
        // flag is polled every 0.1 s.
        deathCometEyes.enabled = true;
        int shotToStart = UnityEngine.Random.Range(0, ubhShots.Count);
        ubhShots[shotToStart].StartShotRoutine();
        while (ubhShots[shotToStart].shooting)
        {
            yield return new WaitForSeconds(0.1f);
        }

        deathCometEyes.enabled = false;

        // Phases are checked only after a pattern finishes, so a health threshold can be crossed
        // well before the switch.
        CheckForNextPhase();

        // Phase 1 loops back to another move and volley; phase 2 or 3 both enter Phase2, which
        // hands over to Phase3 itself.
        if (phase == 1 && !isDead)
        {
            StartCoroutine("FlyToNewPositon", true);
        }
        else if (!isDead)
        {
            StartCoroutine("Phase2");
        }
    }
    
    private IEnumerator Phase2()
    {
        // The particle manager is created once here; Death looks it up with FindObjectOfType to
        // stop it.
        Instantiate(psychedelicParticleManager, Vector3.zero, Quaternion.identity);
        RespawnSkulls();
        StartCoroutine("FlyToGivenPositon", MID_POSITION);
        
        // One cycle takes about 7 s: 3 to 6 tentacles (the int Range excludes 7) plus a mirrored
        // spearhead pair, a move after 2 s, a skull volley after 2 s more, then a phase check
        // after 3 s.
        while (!isDead && phase == 2)
        {
            SpawnTentacles(UnityEngine.Random.Range(3, 7));
            SpawnSpearheads();
            yield return new WaitForSeconds(2f);
            StartCoroutine("FlyToNewPositon", false);
            
            yield return new WaitForSeconds(2f);
            StartCoroutine("ShootSkulls", false);

            yield return new WaitForSeconds(3f);
            
            CheckForNextPhase();
        }

        if (!isDead)
        {
            StartCoroutine("Phase3");
        }



    }

    private IEnumerator Phase3()
    {

        // The collider is off for the 5 s move to centre and the face transition, so the boss
        // cannot be hit then.
        circle.enabled = false;
        StartCoroutine("FlyToGivenPositon", MID_POSITION);
        yield return new WaitForSeconds(5f);

        ScreenShakeController.TriggerShake(1.1f, 0.05f, true);
        // Living skulls take 10 damage, the human face appears and the sprite is hidden for 0.9 s
        // before the boss reappears with its torso.
        DestroySkulls();
        Instantiate(humanFace, transform.position, Quaternion.identity);
        audio[1].Play();
        sr.enabled = false;
        drips.Stop();
        yield return new WaitForSeconds(0.9f);
        sr.enabled = true;
        torso.enabled = true;
        drips.Play();
        particleSystem.Play();
        torso.gameObject.GetComponent<ParticleSystem>().Play();
        // Unparenting lets the torso move on its own; for this reason Death stops the torso's
        // particle system separately.
        torso.gameObject.transform.parent = null;
        deathCometTorso.isDisconnected = true;
        circle.enabled = true;

        // Each pass lasts about 71 s: a gun that shoots the head, then two rounds of three
        // crosses, each followed by targeted tentacles and a sword wave, with one large sword
        // between the rounds. isDead is rechecked after each wait so nothing new spawns after
        // death.
        while (!isDead)
        {
            // The gun gets this boss as deathComet right after Instantiate, before its Start runs,
            // so it can later call StartHeadShot.
            Instantiate(deathCometGun, transform.position + new Vector3(-0.85f, -0.095f, 0f), Quaternion.identity)
                .GetComponent<DeathCometGun>().deathComet = this;
            yield return new WaitForSeconds(3f);

            for (int i = 0; i < CROSSES_TO_SPAWN && !isDead; i++)
            {
                yield return new WaitForSeconds(6f);

                // Even i spawns on the left in x -1.7 to -1, odd i on the right in x 1 to 1.7,
                // with y between 0 and 0.5.
                Vector3 positionToSpawnCross = new Vector3(
                        i % 2 == 0
                            ? UnityEngine.Random.Range(-1.7f, -1f)
                            : UnityEngine.Random.Range(1.7f, 1f),
                        UnityEngine.Random.Range(0f, 0.5f),
                        0f);
                if (!isDead)
                {
                    Instantiate(cross, positionToSpawnCross, Quaternion.identity);
                }
            }

            yield return new WaitForSeconds(8f);
            if (!isDead)
            {
                // Clearing headShot releases any HeadShot or HeadStab waiting on it, so they move
                // on to ResetHeadAndTorso.
                animator.SetBool("headShot", false);
                // Three tentacles from above, 2 s apart, running alongside the sword wave that
                // starts 0.5 s later.
                StartCoroutine("SpawnTargetedTentacles", 3);
            }

            yield return new WaitForSeconds(0.5f);
            if (!isDead)
            {
                StartCoroutine("SpawnSwords");
            }

            yield return new WaitForSeconds(6f);
            if (!isDead)
            {
                // A single large sword at a fixed spot right of centre, turned 90 degrees.
                Instantiate(deathCometSword, new Vector3(1.3f, 0.2f, 0f), Quaternion.Euler(0, 0, 90));
            }

            yield return new WaitForSeconds(3f);

            for (int i = 0; i < CROSSES_TO_SPAWN && !isDead; i++)
            {
                yield return new WaitForSeconds(6f);
                Vector3 positionToSpawnCross = new Vector3(
                        i % 2 == 0
                            ? UnityEngine.Random.Range(-1.7f, -1f)
                            : UnityEngine.Random.Range(1.7f, 1f),
                        UnityEngine.Random.Range(0f, 0.5f),
                        0f);
                if (!isDead)
                {
                    Instantiate(cross, positionToSpawnCross, Quaternion.identity);
                }
            }

            yield return new WaitForSeconds(8f);
            if (!isDead)
            {
                animator.SetBool("headShot", false);
                StartCoroutine("SpawnTargetedTentacles", 3);
            }
            yield return new WaitForSeconds(0.5f);
            if (!isDead)
            {
                StartCoroutine("SpawnSwords");
            }
            
            yield return new WaitForSeconds(6f);

        }
    }

    /// <summary>
    /// Public entry used by DeathCometGun; it starts HeadShot by name.
    /// </summary>
    public void StartHeadShot()
    {
        StartCoroutine("HeadShot");
    }

    private IEnumerator HeadShot()
    {
        // Sets headShot, takes a fixed 5 damage (which can start Death) and fires the head
        // pattern.
        animator.SetBool("headShot", true);
        Damage(5f);

        headShot.StartShotRoutine();
        
        // Targets are fixed offsets from where head and torso are now: the head goes 0.2 right and
        // 0.35 down and tilts to -20 degrees, the torso goes 0.05 right and 0.125 down and tilts
        // to -4.
        Vector3 destination = transform.position + new Vector3(0.2f, -0.35f, 0f);
        Vector3 torsoDestination = deathCometTorso.transform.position + new Vector3(0.05f, -0.125f, 0f);

        // 50 steps with i from 0 to 0.98; after death the remaining steps run without moving or
        // waiting.
        for (float i = 0; i < 1f; i += 0.02f)
        {
            if (!isDead)
            {
                transform.position = BezierCurveManager.HandleStraightLineMove(transform.position, destination, i);
                transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(0f, 0f, -20f), i);
                deathCometTorso.transform.rotation = Quaternion.Lerp(deathCometTorso.transform.rotation,
                    Quaternion.Euler(0f, 0f, -4f), i);
                deathCometTorso.transform.position =
                    BezierCurveManager.HandleStraightLineMove(deathCometTorso.transform.position, torsoDestination, i);
                yield return new WaitForSeconds(0.001f);
                
            }
        }

        // Holds the pose until headShot is cleared, for example by Phase3 before a tentacle wave,
        // then eases back.
        while (animator.GetBool("headShot"))
        {
            yield return new WaitForSeconds(0.1f);
        }
        
        StartCoroutine("ResetHeadAndTorso");

    }

    public void StartHeadStab()
    {
        // Public entry that starts HeadStab, the counterpart of StartHeadShot.
        StartCoroutine("HeadStab");
    }
    
    private IEnumerator HeadStab()
    {
        // Same damage and shot as HeadShot, but with a stronger short shake, a 2 s pause with the
        // bob off, and the head moving left and tilting to +20 degrees instead.
        animator.SetBool("headShot", true);
        Damage(5f);

        headShot.StartShotRoutine();
        ScreenShakeController.TriggerShake(.25f, 0.05f, true);
        enableSineMovment = false;
        
        yield return new WaitForSeconds(2f);
        
        Vector3 destination = transform.position + new Vector3(-0.2f, -0.35f, 0f);
        Vector3 torsoDestination = deathCometTorso.transform.position + new Vector3(0.05f, -0.125f, 0f);

        for (float i = 0; i < 1f && !isDead; i += 0.02f)
        {
            transform.position = BezierCurveManager.HandleStraightLineMove(transform.position, destination, i);
            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(0f, 0f, 20f), i);
            deathCometTorso.transform.rotation = Quaternion.Lerp(deathCometTorso.transform.rotation,
                Quaternion.Euler(0f, 0f, -4f), i);
            deathCometTorso.transform.position =
                BezierCurveManager.HandleStraightLineMove(deathCometTorso.transform.position, torsoDestination, i);
            yield return new WaitForSeconds(0.001f);
        }

        // The bob resumes once the move ends or death cuts it short.
        enableSineMovment = true;
        while (animator.GetBool("headShot"))
        {
            yield return new WaitForSeconds(0.1f);
        }
        
        StartCoroutine("ResetHeadAndTorso");
    }

    private IEnumerator ResetHeadAndTorso()
    {
        // The torso goes back to a fixed spot under it.
        Vector3 destination = MID_POSITION;
        // Eases the head to MID_POSITION and both rotations back to 0 degrees over 50 steps,
        // stopping early on death.
        Vector3 torsoDestination = new Vector3(0f, -0.2f, 0f);

        for (float i = 0; i < 1f && !isDead; i += 0.02f)
        {
            transform.position = BezierCurveManager.HandleStraightLineMove(transform.position, destination, i);
            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(0f, 0f, 0f), i);
            deathCometTorso.transform.rotation = Quaternion.Lerp(deathCometTorso.transform.rotation,
                Quaternion.Euler(0f, 0f, 0f), i);
            deathCometTorso.transform.position =
                BezierCurveManager.HandleStraightLineMove(deathCometTorso.transform.position, torsoDestination, i);
            yield return new WaitForSeconds(0.001f);
        } 
        
    }

    private IEnumerator SpawnSwords()
    {
        // One tiny sword per entry in tinySwordSpawnPoints, offset from the boss's current
        // position and rotated i times 45 degrees (0, 45, 90 and so on), 0.1 s apart.
        for (int i = 0; i < tinySwordSpawnPoints.Count; i++)
        {
            float rotation = i == 0 ? 0 : i * 45f;
            tinySwords.Add(Instantiate(deathCometTinySword, transform.position + tinySwordSpawnPoints[i], Quaternion.Euler(0, 0, rotation)).GetComponent<DeathCometSwordProjectile>());
            yield return new WaitForSeconds(0.1f);
        }

        // After a 0.5 s pause the whole wave is launched at once.
        yield return new WaitForSeconds(0.5f);
        
        foreach (DeathCometSwordProjectile tinySword in tinySwords)
        {
            tinySword.StartTinySwordMovement();
        }

        // A fresh list so the next wave starts empty; the launched swords are no longer tracked.
        tinySwords = new List<DeathCometSwordProjectile>();
    }
    

    private void RespawnSkulls()
    {
        // Calls Respawn on every skull in the list, dead or alive.
        skulls.ForEach(skull => skull.Respawn());
    }

    private void DestroySkulls()
    {
        // Skulls already dead are skipped; the others take 10 damage.
        skulls.ForEach(skull =>
        {
            if (!skull.isDead)
            {
                skull.Damage(10);
            }
        });
    }

    private void SpawnTentacles(int numberOfTentacles)
    {
        for (int i = 0; i < numberOfTentacles; i++)
        {
            // All tentacles spawn at the same point, (-5, 5).
            Instantiate(tentacle, new Vector3(-5f, 5f, 0f), Quaternion.identity);
        }
    }
    
    private IEnumerator SpawnTargetedTentacles(int numberOfTentacles)
    {
        for(int i = 0; i < numberOfTentacles; i++)
        {
            // Each spawns at (0, 5), 2 s apart.
            Instantiate(tentacleAbove, new Vector3(0f, 5, 0f), Quaternion.identity);
            yield return new WaitForSeconds(2f);
        }
    
    }

    private void SpawnSpearheads()
    {
        // One spearhead at x 0.3 to 1.5 and y 1.5 to 4, and its mirror at the same height with
        // negative x.
        Vector3 position = new Vector3( UnityEngine.Random.Range(0.3f, 1.5f), UnityEngine.Random.Range(1.5f,4f), 0f);
        Instantiate(spearhead,position , Quaternion.identity);
        Instantiate(spearhead, new Vector3(-position.x, position.y,0f) , Quaternion.identity);
    }

    private void CheckForNextPhase()
    {
        if (!isDead)
        {
            // With maxHealth 50, phase 2 comes at health 35 or less and phase 3 at 25 or less. The
            // else-if allows one step per call, so a drop from 50 to 20 still takes two checks to
            // reach phase 3.
            if (maxHealth * 0.7 >= health && phase == 1)
            {
                phase = 2;
            } else if (maxHealth * 0.5 >= health && phase == 2)
            {
                phase = 3;
            }
        }
    }

    /// <summary>
    /// Living skulls that are not attacking; built from GetListOfActiveSkulls, so destroyed skulls
    /// are already filtered out.
    /// </summary>
    private List<Skull> GetListOfActiveNonShootingSkulls()
    {
        List<Skull> listOfSkulls = new List<Skull>();
        
        GetListOfActiveSkulls().ForEach(skull =>
        {
            if (!skull.isAttacking && !skull.isDead)
            {
                listOfSkulls.Add(skull);
            }
        });

        return listOfSkulls;
    }

    private List<Skull> GetListOfActiveSkulls()
    {
        List<Skull> listOfSkulls = new List<Skull>();

        skulls.ForEach(skull =>
        {
            // The Unity bool check drops skulls whose objects have been destroyed before isDead is
            // read.
            if (skull && !skull.isDead)
            {
                listOfSkulls.Add(skull);
            }
        });

        return listOfSkulls;
    }

    private List<Skull> GetListOfAllSkulls()
    {
        List<Skull> listOfSkulls = new List<Skull>();
        
        skulls.ForEach(skull =>
        {
            // Keeps every skull whose object still exists, dead or not.
            if (skull)
            {
                listOfSkulls.Add(skull);
            }
        });

        return listOfSkulls;
    }

    void FixedUpdate()
    {
        // No bob for the intro object or after death.
        if (!isDead && realDeathComet == null)
        {
            SineMovement();
        }
    }

    private void SineMovement()
    {
        if (enableSineMovment)
        {
            // Adds 0.0025 × sin(2t) per fixed step, a gentle vertical bob with a period of π
            // seconds.
            transform.Translate(new Vector3(0f, 0.0025f * Mathf.Sin(2f * Time.time), 0f));
        }
    }

    public override void Damage(float damage)
    {
        // Health can go below zero. Only the first drop to zero or less starts Death, guarded by
        // isDead, and every other hit flashes.
        health -= damage;
        PlayEnemyHitSound();
        UpdateHealthBar(health);

        if (health <= 0 && !isDead)
        {
            isDead = true;
            FadeOutHealthBar();
            // Disabling the collider stops further hits after death.
            circle.enabled = false;
            animator.SetBool("isDead", true);
            StartCoroutine("Death");
        }
        else
        {
            StartCoroutine("Flash");
        }
    }
    
    private IEnumerator Flash()
    {
        // Two white flashes, each 0.035 s on and 0.035 s off, about 0.14 s in total.
        for (int i = 0; i < 2; i++)
        {
            sr.material.SetFloat("_FlashAmount", 1f);
            yield return new WaitForSeconds(0.035f);
            sr.material.SetFloat("_FlashAmount", 0f);
            yield return new WaitForSeconds(0.035f);
        }
    }

    private IEnumerator Death()
    {

        float explosionDelay = 0.1f;
        // Cleanup runs before the explosions: music, pickups, score, bullets, skulls, particles
        // and every shot controller, including headShot.
        FadeOutBossMusic();
        HandleWeaponPickups(dropRate, 5);
        HandleScore(score);
        ReleaseBullets();
        skulls.ForEach(skull => Destroy(skull.gameObject));
        List<ParticleSystem> ps = GetComponentsInChildren<ParticleSystem>().ToList();
        // The torso's particle system is added by hand because Phase3 unparents the torso, so
        // GetComponentsInChildren may not find it.
        ps.Add(torso.gameObject.GetComponent<ParticleSystem>());
        
        PsychedelicManager psychedelicManager = FindObjectOfType<PsychedelicManager>();
        if (psychedelicManager)
        {
            psychedelicManager.StopGeneratingParticles();
        }
        
        ps.ForEach(particle => particle.Stop());
        List<UbhShotCtrl> allShots = new List<UbhShotCtrl>();
        allShots.AddRange(ubhShots);
        allShots.Add(headShot);
        allShots.ForEach(ubhShot => ubhShot.StopShotRoutine());
        // The fade runs alongside the explosions and is not waited on.
        StartCoroutine(FadeOutOnDeath());
        // bossExplosion is unparented so it is not removed along with this object.
        bossExplosion.transform.parent = null;
        bossExplosion.SetActive(true);
        List<Transform> midExplosionPoints = GetExplosionPointsFromParent(explosionPointsParent);
        // Waits for the medium explosion sequence to finish before removing the manager and the
        // boss.
        yield return StartCoroutine(_explosionController.Explode(_explosionController.explosionPoolMedium, midExplosionPoints, explosionDelay, explosionColor));

        DeathCometManager deathCometManager = FindObjectOfType<DeathCometManager>();

        if (deathCometManager)
        {
            Destroy(deathCometManager.gameObject);
        }
        Destroy(gameObject);
    }

    private IEnumerator FadeOutOnDeath()
    {
        // Body and torso fade from alpha 1 to 0 in 11 steps of 0.1 s, then the eyes fade the same
        // way, about 2.2 s in all.
        for (int i = 10; i >= 0; i--)
        {
            sr.material.color = new Color(1f, 1f, 1f, 0.1f * i);
            torso.material.color = new Color(1f, 1f, 1f, 0.1f * i);
            yield return new WaitForSeconds(0.1f);
        }

        for (int i = 10; i >= 0; i--)
        {
            deathCometEyes.material.color = new Color(1f, 1f, 1f, 0.1f * i);
            yield return new WaitForSeconds(0.1f);
        }

    }
    
}
