/*
 * Drives a boss that floats in a figure-eight around its spawn point, cycles through three bullet
 * patterns of its own, each followed by a matching attack from its two hands, and explodes when
 * its health runs out. Start caches components and the start position, then launches FadeIn, Blink
 * and Attack as parallel coroutines. Health is one pool shared with the hands: OgreHand forwards
 * each of its hits to HandDamage, while direct hits arrive through Damage. Either route sets
 * isDead once and calls Explode, and Attack, Blink, Update and the shot routine all poll isDead to
 * stop. ExplodeFromParent holds the death sequence, which ends by destroying the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Ogre : Boss
{
    public UbhShotCtrl shotControllerOne;
    public UbhShotCtrl shotControllerTwo;
    public UbhShotCtrl shotControllerThree;

    public GameObject[] explosions;

    public float score;

    private SpriteRenderer sr;
    private CircleCollider2D circle;
    private Animator animator;
    private Vector3 startPos;
    private AudioSource[] sounds;
    private GameObject camera;
    private bool isBlinking;

    public float figureEightSpeed = 1;
    public float xScale = 1;
    public float yScale = 1;
    private float maxHealth;

    [SerializeField] private OgreHand leftHand;
    [SerializeField] private OgreHand rightHand;
    private Coroutine _activeShotRoutine;
    /// <summary>
    /// Kept so Damage can stop the attack loop as soon as a direct hit kills the boss.
    /// </summary>
    private Coroutine _attackRoutine;

    public Ogre()
    {
        health = 250;
        isDead = false;
    }

    void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        circle = GetComponent<CircleCollider2D>();
        animator = GetComponent<Animator>();
        sounds = GetComponents<AudioSource>();
        camera = GameObject.FindGameObjectWithTag("MainCamera");
        maxHealth = health;
        DisplayHealthBar();
        DisplayBossName();
        PlayBossMusic(null, 0.25f);

        // Start fully transparent
        sr.material.color = new Color(1f, 1f, 1f, 0f);
        // The collider stays off until FadeIn finishes, so the boss cannot be hit while it is
        // invisible.
        circle.enabled = false;

        // FigureEight offsets from this point every frame, so it has to be captured here, before
        // Update first moves the object.
        startPos = transform.position;
        StartCoroutine("FadeIn");
        StartCoroutine("Blink");
        _attackRoutine = StartCoroutine(Attack());
    }


    /// <summary>
    /// Eleven steps 0.1 s apart take alpha from 0 to 1 (i = 10 gives 1.0), and only then is the
    /// collider enabled.
    /// </summary>
    IEnumerator FadeIn()
    {
        // Fade opacity
        for (int i = 0; i <= 10; i++)
        {
            sr.material.color = new Color(1f, 1f, 1f, 0.1f * i);
            yield return new WaitForSeconds(0.1f);
        }
        circle.enabled = true;
    }

    IEnumerator FadeOut()
    {
        circle.enabled = false;
        // Fade Opacity
        for (int i = 10; i >= 0; i--)
        {
            sr.material.color = new Color(1f, 1f, 1f, 0.1f * i);
            yield return new WaitForSeconds(0.1f);
        }
    }


    /// <summary>
    /// After a 3 s opening pause, each pass runs the boss's three shot controllers in turn. After
    /// each one, if a hand survives, the hands run the matching attack: squeeze, finger gun, then
    /// pattern. Every step is awaited, so within this loop the boss and the hands never fire at the
    /// same time.
    /// </summary>
    IEnumerator Attack()
    {
        yield return new WaitForSeconds(3);
        while (!isDead)
        {
            yield return StartCoroutine(StartShotControllerShotRoutine(shotControllerOne, 0.5f));
            if (HandsAreAlive() && !isDead)
            {
                // A destroyed hand compares equal to null under Unity's object equality, so these
                // branches choose between both hands and whichever one is left. With both present,
                // their two enumerators are yielded together as one WaitForAll.
                if (leftHand && rightHand) { yield return new WaitForAll(new IEnumerator[]{leftHand?.SqueezeAttack(), rightHand?.SqueezeAttack()}); }
                else if (leftHand && rightHand == null) { yield return StartCoroutine(leftHand.SqueezeAttack()); }
                else if (rightHand && leftHand == null) { yield return StartCoroutine(rightHand.SqueezeAttack()); }
            }

            yield return StartCoroutine(StartShotControllerShotRoutine(shotControllerTwo, 0.5f));
            if (HandsAreAlive() && !isDead)
            {
                if (leftHand && rightHand) { yield return new WaitForAll(new IEnumerator[]{leftHand?.FingerGunAttack(), rightHand?.FingerGunAttack()}); }
                else if (leftHand && rightHand == null) { yield return StartCoroutine(leftHand.FingerGunAttack()); }
                else if (rightHand && leftHand == null) { yield return StartCoroutine(rightHand.FingerGunAttack()); }
            }
            

            yield return StartCoroutine(StartShotControllerShotRoutine(shotControllerThree, 0.5f));
            if (HandsAreAlive() && !isDead)
            {
                if (leftHand && rightHand) { yield return new WaitForAll(new IEnumerator[]{leftHand?.PatternShot(), rightHand?.PatternShot()}); }
                else if (leftHand && rightHand == null) { yield return StartCoroutine(leftHand.PatternShot()); }
                else if (rightHand && leftHand == null) { yield return StartCoroutine(rightHand.PatternShot()); }
            }
            
        }   
    }


    /// <summary>
    /// Sets the yelling animation, waits startWaitTime, then plays one of AudioSources 0–3 at pitch
    /// 0.7–0.75 (the integer Random.Range excludes 4). It then fires the controller and waits until
    /// its shooting flag clears. Yelling is left on after death because ExplodeFromParent sets it
    /// true.
    /// </summary>
    IEnumerator StartShotControllerShotRoutine(UbhShotCtrl shotController, float startWaitTime)
    {
        if (!isDead)
        {
            animator.SetBool("isYelling", true);
            yield return new WaitForSeconds(startWaitTime);
            int randomIndex = Random.Range(0, 4);
            sounds[randomIndex].pitch = Random.Range(0.7f, 0.75f);
            sounds[randomIndex].Play();
            shotController.StartShotRoutine();
            yield return new WaitUntil(() => !shotController.shooting);
            if (!isDead)
            {
                animator.SetBool("isYelling", false);
            }
        }
    }

    /// <summary>
    /// Each cycle waits a random 0.5–3 s, sets the isBlinking animator bool, then waits 0.583 s.
    /// The loop ends once isDead is set.
    /// </summary>
    IEnumerator Blink()
    {
        while (!isDead)
        {
            yield return new WaitForSeconds(Random.Range(.5f ,3.0f));
            animator.SetBool("isBlinking", true);
            yield return new WaitForSeconds(0.583f);
        }
        
    }

    /// <summary>
    /// True while at least one hand exists. Destroyed hands count as gone through Unity's null
    /// check.
    /// </summary>
    bool HandsAreAlive()
    {
        return leftHand != null || rightHand != null;
    }

    void StartHandGunShot()
    {
        if (!isDead)
        {
            if (leftHand != null)
            {
                leftHand.StartShooting();
            }

            if (rightHand != null)
            {
                rightHand.StartShooting();
            }
        }
    }

    void StartPatternShot()
    {
        if (!isDead)
        {
            if (leftHand != null)
            {
                leftHand.StartPatternShot();
            }

            if (rightHand != null)
            {
                rightHand.StartPatternShot();
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!GameIsPaused())
        {
            FigureEight();
            // While dead, all three controllers are stopped every frame, which also cuts off any
            // volley a still-running coroutine starts.
            if (isDead)
            {
                shotControllerOne.StopShotRoutineAndPlayingShot();
                shotControllerTwo.StopShotRoutineAndPlayingShot();
                shotControllerThree.StopShotRoutineAndPlayingShot();
            }
        }
    }

    void FigureEight()
    {
        // The x term runs at half the y frequency, which traces the figure-eight. With speed 1 and
        // both scales 1 at t = π/2 s, y is offset by −1 and x by sin(π/4) ≈ 0.71 from startPos.
        transform.position = startPos - Vector3.up * Mathf.Sin(Time.timeSinceLevelLoad * figureEightSpeed) * yScale + Vector3.right * Mathf.Sin(Time.timeSinceLevelLoad / 2 * figureEightSpeed) * xScale;
    }

    /// <summary>
    /// Puts hand hits into the boss's health with no hit sound or flash. On a killing hit it does
    /// not stop _attackRoutine, so Attack winds down through its isDead checks.
    /// </summary>
    public void HandDamage(float damage)
    {
        health -= damage;
        UpdateHealthBar(health);
        if (health <= 0 && !(isDead))
        {
            isDead = true;
            FadeOutHealthBar();
            circle.enabled = false;
            Explode();
        }
    }

    public override void Damage(float damage)
    {
        health -= damage;
        PlayEnemyHitSound();
        UpdateHealthBar(health);
        // The !isDead guard makes the death branch run only once, even if more hits land before
        // the collider is turned off.
        if (health <= 0 && !(isDead))
        {
            StopCoroutine(_attackRoutine);
            isDead = true;
            FadeOutHealthBar();
            circle.enabled = false;
            Explode();
        }

        else
        {
            StartCoroutine(Flash());
        }
    }

    private void DestroyHands()
    {
        leftHand?.KillHand();
        rightHand?.KillHand();
    }

    /// <summary>
    /// Stops the boss's fire and its hands, grants drops and score, then plays a chain of medium
    /// explosions over the points under explosionPointsGroup. After that it shows the big explosion
    /// and destroys the boss one second later.
    /// </summary>
    public override IEnumerator ExplodeFromParent(GameObject explosionPointsGroup)
    {
        float delayPerExplosion = 0.1f;
        FadeOutBossMusic();
        ReleaseBullets();
        animator.SetBool("isYelling", true);
        shotControllerOne.StopShotRoutineAndPlayingShot();
        shotControllerTwo.StopShotRoutineAndPlayingShot();
        shotControllerThree.StopShotRoutineAndPlayingShot();
        sr.material.color = new Color(1, 1, 1, 1);

        // Raising the speed to 25 makes the dying boss shake rapidly along its path.
        figureEightSpeed = 25;
        // Goes through KillHand, which skips hands that are already dead, so their score and
        // pickups are not granted a second time.
        DestroyHands();
        HandleWeaponPickups(dropRate, 5);
        HandleScore(score);
        // Uses one of sounds 0–3 plus sounds[5], so the object needs at least six AudioSources.
        sounds[Random.Range(0, 4)].Play();
        sounds[5].pitch = 0.8f;
        sounds[5].Play();
        List<Transform> points = GetExplosionPointsFromParent(explosionPointsGroup);
        // The flicker lasts as long as the explosion chain: for example, 12 points × 0.1 s gives
        // 1.2 s.
        StartCoroutine(Flicker(points.Count * delayPerExplosion));
        yield return StartCoroutine(_explosionController.Explode(_explosionController.explosionPoolMedium, points, delayPerExplosion, explosionColor));
        // Detached first so that Destroy(gameObject) does not take the child explosion down with
        // the boss.
        bossExplosion.transform.parent = null;
        bossExplosion.SetActive(true);
        yield return new WaitForSeconds(1f);
        Destroy(gameObject);
    }
}
