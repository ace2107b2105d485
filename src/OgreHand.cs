/*
 * Drives one of the ogre's two hands: an enemy with its own health that follows an animation curve
 * near the boss and, when the Ogre's Attack loop calls for it, runs one of three attacks. Each
 * attack turns off the FollowAnimationCurve, moves or teleports the hand, and fires one of its
 * three shot controllers. Curve-following is restored at the end, in most cases only if the hand
 * is still alive. Hits lower the hand's health and also pass to the owning Ogre's HandDamage, so
 * hurting a hand drains the boss too. Once Damage or KillHand sets isDead, Update keeps the
 * controllers stopped and lets the hand sink while Die plays explosions and fades it out.
 */
using System.Collections;
using System.Collections.Generic;
using CandyCoded;
using UnityEngine;

public class OgreHand : Enemy
{
    /// <summary>
    /// Mirrors every horizontal target: the left hand squeezes toward x −1.7, finger-guns from +1.7
    /// and uses pattern spots with x negated.
    /// </summary>
    public bool isLeftHand = true;

    public GameObject[] explosions;

    public float score;

    private Animator _animator;
    public UbhShotCtrl shotControllerOne;
    public UbhShotCtrl shotControllerTwo;
    public UbhShotCtrl shotControllerThree;
    private float direction = -1;

    [SerializeField] private FollowAnimationCurve _followAnimationCurve;
    private MoveToAnimationCurve _moveToAnimationCurve;
    [SerializeField] private Ogre ogre;
    private GameObject camera;
    private Coroutine _activeShotRoutine;

    /// <summary>
    /// Pattern-shot spots as used by the right hand; the left hand negates x, so (1.2, 0.3) becomes
    /// (−1.2, 0.3).
    /// </summary>
    private List<Vector3> _handPositions = new List<Vector3>()
    {
        new Vector3(1.2f, 0.3f, 0),
        new Vector3(1f, -0.3f, 0),
        new Vector3(1.8f, 0, 0),
        new Vector3(0.5f, -0.5f, 0),
        new Vector3(0.7f, -0.7f, 0),
        new Vector3(1.5f, 0.5f, 0),
        new Vector3(0.25f, 0, 0)
    };

    public OgreHand()
    {
        health = 150;
        isDead = false;
    }

    void Start()
    {
        _animator = GetComponent<Animator>();
        camera = Camera.main.gameObject;

        // Prevent being hit while moving in
        _circleCollider2D.enabled = false;
        StartCoroutine(FadeIn());
    }

    /// <summary>
    /// Caches the movement helper and sprite renderer and hides the sprite. FadeIn and FadeOut
    /// write to _spriteRenderer.material, so they depend on this having run.
    /// </summary>
    public override void Init()
    {
        _moveToAnimationCurve = GetComponent<MoveToAnimationCurve>();
        _spriteRenderer = GetComponent<SpriteRenderer>();
        
        // Start fully transparent
        _spriteRenderer.material.color = new Color(1f, 1f, 1f, 0f);
    }


    /// <summary>
    /// Waits 0.25 s, then runs the same eleven-step, 0.1 s alpha ramp as the boss.
    /// </summary>
    IEnumerator FadeIn()
    {
        yield return new WaitForSeconds(0.25f);
        // Fade opacity
        for (int i = 0; i <= 10; i++)
        {
            _spriteRenderer.material.color = new Color(1f, 1f, 1f, 0.1f * i);
            yield return new WaitForSeconds(0.1f);
        }
        // A hand that died while fading in stays unhittable.
        _circleCollider2D.enabled = !isDead;
    }

    IEnumerator FadeOut()
    {
        _circleCollider2D.enabled = false;
        // Fade Opacity
        for (int i = 10; i >= 0; i--)
        {
            _spriteRenderer.material.color = new Color(1f, 1f, 1f, 0.1f * i);
            yield return new WaitForSeconds(0.1f);
        }
    }

    // Squeeze sideways and then return to original position
    public IEnumerator SqueezeAttack()
    {
        if (!isDead)
        {
            // Both isPlaying and enabled are turned off so the curve stops moving the hand while
            // another routine positions it. Every restore turns both back on.
            _followAnimationCurve.isPlaying = false;
            _followAnimationCurve.enabled = false;
            // Only x is recorded; the return trip uses whatever y the hand has at that moment.
            float originalX = transform.localPosition.x;
            _animator.SetBool("isSqueezing", true);
            shotControllerOne.StartShotRoutine();
            if (!isDead)
            {
                // The left hand moves to x −1.7 and the right to +1.7, and shot controller one
                // keeps firing through both moves.
                yield return _moveToAnimationCurve.MoveToPoint(gameObject, new Vector3(isLeftHand ? -1.7f : 1.7f, transform.position.y), 5, true);      
            }

            if (!isDead)
            {
                yield return _moveToAnimationCurve.MoveToPoint(gameObject, new Vector3(originalX, transform.position.y), 5, true);
            }
            // This cleanup runs even if the hand died partway, because only the two moves are
            // guarded.
            shotControllerOne.StopShotRoutineAndPlayingShot();
            _animator.SetBool("isSqueezing", false);
            _followAnimationCurve.isPlaying = true;
            _followAnimationCurve.enabled = true;
        }
    }

    // Gun Attack
    public void StartShooting()
    {
        StartCoroutine(FingerGunAttack());
    }

    public IEnumerator FingerGunAttack()
    {
        if (!isDead)
        {
            _followAnimationCurve.isPlaying = false;
            _followAnimationCurve.enabled = false;
            yield return StartCoroutine(FadeOut());
            // Stored as a Vector2, so restoring it later sets the local z to 0.
            Vector2 originalPosition = transform.localPosition;
            // Teleports while invisible to the opposite side: the left hand to local x 1.7 and the
            // right to −1.7, both at local y 0.
            transform.localPosition = new Vector3(isLeftHand ? 1.7f : -1.7f, 0, 0);

            yield return StartCoroutine(FadeIn());
            _animator.SetBool("isShooting", true);
            // Fires up to 20 volleys, waiting out each one before the ContinueShooting trigger.
            // Death ends the loop early.
            for (int i = 0; i < 20 && !isDead; i++)
            {
                shotControllerTwo.StartShotRoutine();
                yield return new WaitUntil(() => !shotControllerTwo.shooting);
                _animator.SetTrigger("ContinueShooting");
            }
            if (!isDead)
            {
                _animator.SetBool("isShooting", false);
                yield return StartCoroutine(FadeOut());
                transform.localPosition = originalPosition;
                _followAnimationCurve.isPlaying = true;
                _followAnimationCurve.enabled = true;
                yield return StartCoroutine(FadeIn());
            }
        }
    }

    // Pattern Attack
    public void StartPatternShot()
    {
        StartCoroutine(PatternShot());
    }

    /// <summary>
    /// Unlike the other attacks there is no isDead check at entry, so a dead hand still fades out.
    /// </summary>
    public IEnumerator PatternShot()
    {
        // Fade Out
        yield return StartCoroutine(FadeOut());
        _followAnimationCurve.isPlaying = false;
        _followAnimationCurve.enabled = false;
        // A world position stored as a Vector2, so the restored z is 0.
        Vector2 originalPosition = transform.position;
        _animator.SetBool("ogrePalm", true);

        // Move To Position
        for (int i = 0; i < 3 && !isDead; i++)
        {
            // CandyCoded's Random extension supplies the spot for this round.
            Vector3 randomPosition = _handPositions.Random();
            transform.position = new Vector3(isLeftHand ? -randomPosition.x : randomPosition.x, randomPosition.y, randomPosition.z);
            // Fade In
            yield return StartCoroutine(FadeIn());
            // Shoot in pattern
            shotControllerThree.StartShotRoutine();
            // Each of the three rounds waits for its volley to end before fading out and moving to
            // the next spot.
            yield return new WaitUntil(() => !shotControllerThree.shooting);

            // Fade Out
            yield return StartCoroutine(FadeOut());
        }
        // Release; skipped when dead, as in FingerGunAttack, so a dead hand is not faded back in.
        if (!isDead)
        {
            _animator.SetBool("ogrePalm", false);
            transform.position = originalPosition;
            _followAnimationCurve.isPlaying = true;
            _followAnimationCurve.enabled = true;

            // Fade In
            yield return StartCoroutine(FadeIn());
        }
    }

    /// <summary>
    /// While dead, the controllers' shots and their coroutines are stopped every frame, so nothing
    /// a lingering attack starts can keep firing.
    /// </summary>
    void Update()
    {
        if (!GameIsPaused())
        {
            if (isDead)
            {
                shotControllerOne.StopShotRoutineAndPlayingShot();
                shotControllerOne.StopAllCoroutines();
                shotControllerTwo.StopShotRoutineAndPlayingShot();
                shotControllerTwo.StopAllCoroutines();
                shotControllerThree.StopShotRoutineAndPlayingShot();
                shotControllerThree.StopAllCoroutines();
                SlowFall();
            }
        }
    }

    void SlowFall()
    {
        // Moves 0.001 units down per frame in local space, so the sinking speed depends on the
        // frame rate.
        transform.Translate(new Vector3(0, -0.001f, 0));
    }

    /// <summary>
    /// A 10-point hit takes the hand from 150 to 140 and the boss from 250 to 240. Destroying one
    /// hand therefore costs the boss 150 health.
    /// </summary>
    public override void Damage(float damage)
    {
        health -= damage;
        PlayEnemyHitSound();
        // Forwarded before the death check, so the killing blow on a hand also counts against the
        // boss.
        ogre.HandDamage(damage);
        
        if (health <= 0 && !(isDead))
        {
            isDead = true;
            _circleCollider2D.enabled = false;
            StartCoroutine(Die());
        }

        else
        {
            StartCoroutine(Flash());
        }
    }

    /// <summary>
    /// Used when the boss dies; a hand already killed does not run Die again.
    /// </summary>
    public void KillHand()
    {
        if (!isDead)
        {
            isDead = true;
            StartCoroutine(Die());
        }
    }

    IEnumerator Die()
    {
        _animator.SetBool("isDead", true);
        shotControllerOne.StopShotRoutineAndPlayingShot();
        shotControllerTwo.StopShotRoutineAndPlayingShot();
        shotControllerThree.StopShotRoutineAndPlayingShot();
        _spriteRenderer.material.color = new Color(1, 1, 1, 1);
        // Two pickup rolls, against the boss's five.
        HandleWeaponPickups(dropRate, 2);
        HandleScore(score);

        for (int i = 0; i < 10; i++)
        {
            // Send 1 or 2 explosions
            int randomQuantity = Random.Range(1, 3);
            for (int j = 0; j < randomQuantity; j++)
            {
                int random = Random.Range(0, explosions.Length);
                // Each explosion spawns within ±0.21 units of the hand on both axes.
                Instantiate(explosions[random], transform.position + new Vector3(Random.Range(-0.21f, 0.21f), Random.Range(-0.21f, 0.21f), 0), Quaternion.identity);
                yield return new WaitForSeconds(Random.Range(0.1f, 0.2f));
            }
            // FadeOut starts after the sixth round and runs alongside the remaining four rounds of
            // explosions.
            if (i == 5)
            {
                StartCoroutine("FadeOut");
            }
            // Each round lasts 0.1 s plus one or two waits of 0.1–0.2 s, so the whole sequence
            // takes between 2 and 5 seconds.
            yield return new WaitForSeconds(0.1f);
        }
    }
}
