/*
 * Drives one hand of the parent LaughingDevil. The hand stays hidden and non-colliding until
 * StartFadeIn. After StartSwipe it loops through Swipe, SummonPortal, PinchBullets,
 * SpawnMegaBullet, SlideDown and ResetHands, each stage starting the next by name and using
 * mirrored positions when hand is not "Left". Damage is passed on to the parent, so the hand's own
 * health is not reduced here. Setting isDead, as KillHand does, ends the loop at the next stage
 * boundary, because each stage checks it only on entry.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LaughingDevilHand : Enemy
{
    /// <summary>
    /// Any value other than "Left" takes the mirrored positions and offsets.
    /// </summary>
    public string hand = "Left";
    public UbhShotCtrl swipeShot;
    public UbhShotCtrl pinchShot;
    public UbhShotCtrl slideDownShot;

    /// <summary>
    /// When set, Update adds a slow vertical sine bob.
    /// </summary>
    public bool isDisconnected = false;

    public GameObject megaBullet;
    public GameObject vortex;

    private SpriteRenderer sr;
    private CircleCollider2D circle;
    private Animator animator;

    private Player player;

    private LaughingDevil gojinBase;
    private bool isTracking = false;




    public LaughingDevilHand()
    {
        this.health = 100f;
        this.isDead = false;
    }

    void Start()
    {
        sr = this.GetComponent<SpriteRenderer>();
        circle = this.GetComponent<CircleCollider2D>();
        animator = this.GetComponent<Animator>();
        sr.enabled = false;
        circle.enabled = false;

        gojinBase = this.GetComponentInParent<LaughingDevil>();


    }

    /// <summary>
    /// Empty override, so collisions with this hand do nothing here.
    /// </summary>
    public override void OnCollisionEnter2D(Collision2D collision)
    {
    }

    public void StartFadeIn()
    {
        sr.enabled = true;
        circle.enabled = true;
    }

    public void StartSwipe()
    {
        StartCoroutine("Swipe");
    }

    IEnumerator Swipe()
    {
        if (!isDead)
        {
            animator.SetBool("isSwiping", true);
            Vector3 destination = new Vector3(1f, 0.35f, 0f);
            Quaternion rotationDestination = Quaternion.Euler(178, 0f, 200f);
            swipeShot.StartShotRoutine();
            if (this.hand != "Left")
            {
                destination = new Vector3(-1f, 0.35f, 0f);

            }
            // 50 steps of t, about one frame each. Lerping from the current rotation with a
            // growing t closes a larger share of the remaining turn on every step.
            for (float i = 0; i < 1.0f; i += 0.02f)
            {
                transform.position = BezierCurveManager.HandleStraightLineMove(this.transform.position, destination, i);
                transform.rotation = Quaternion.Lerp(transform.rotation, rotationDestination, i);

                // The swipe shot is cut off once the hand rises above y 0.3, just short of the
                // 0.35 target.
                if (this.transform.position.y > 0.3f && swipeShot.shooting)
                {
                    swipeShot.StopShotRoutine();
                }
                yield return new WaitForSeconds(0.001f);
            }
            animator.SetBool("isSwiping", false);
            yield return new WaitForSeconds(0.5f);
            StartCoroutine("SummonPortal");
        }
        
    }

    IEnumerator SummonPortal()
    {
        if (!isDead)
        {
            animator.SetBool("isDown", true);
            transform.rotation = Quaternion.Euler(0f, 0f, 180f);
            yield return new WaitForSeconds(0.5f);

            // The vortex appears half a unit above the hand, and the hand stays down for 6.5 s
            // before pinching.
            Instantiate(vortex, this.transform.position + new Vector3(0f, 0.5f, 0f), Quaternion.identity);

            yield return new WaitForSeconds(6.5f);

            animator.SetBool("isDown", false);
            StartCoroutine("PinchBullets");
        }

    }

    IEnumerator PinchBullets()
    {
        if (!isDead)
        {
            animator.SetBool("isPinching", true);
            transform.rotation = Quaternion.Euler(0f, 0f, 0f);

            Vector3 destination = new Vector3(1.9f, 0.37f, 0f);
            pinchShot.StartShotRoutine();
            if (this.hand != "Left")
            {
                destination = new Vector3(-1.9f, 0.37f, 0f);

            }
            // 60 steps, 0.01 s apart, with t only running up to 0.295.
            for (float i = 0; i < 0.3f; i += 0.005f)
            {
                transform.position = BezierCurveManager.HandleStraightLineMove(this.transform.position, destination, i);

                yield return new WaitForSeconds(0.01f);
            }
            pinchShot.StopShotRoutine();
            animator.SetBool("isPinching", false);
            StartCoroutine("SpawnMegaBullet");
        }
    }

    IEnumerator SpawnMegaBullet()
    {
        if (!isDead)
        {
            animator.SetBool("isMetal", true);

            Vector3 offset = hand == "Left" ? new Vector3(-0.13f, -0.16f, 0f) : new Vector3(0.13f, -0.16f, 0f);
            GameObject mBullet = Instantiate(megaBullet, this.transform.position + offset, Quaternion.identity);
            // Parenting makes the mega bullet follow the hand for the 6 s it is held.
            mBullet.transform.parent = transform;

            yield return new WaitForSeconds(6f);

            animator.SetBool("isMetal", false);
            yield return new WaitForSeconds(2f);
            StartCoroutine("SlideDown");
        }
    }

    IEnumerator SlideDown()
    {
        if (!isDead)
        {
            animator.SetBool("isPointingDown", true);
            Vector3 destination = new Vector3(this.transform.position.x, -1f, 0f);
            slideDownShot.StartShotRoutine();
            for (float i = 0; i < 0.5f; i += 0.005f)
            {
                transform.position = BezierCurveManager.HandleStraightLineMove(this.transform.position, destination, i);
                // Once the hand is within 0.05 of the target y of -1, the shot stops;
                // StopShotRoutine is then called again on every remaining step.
                if (this.transform.position.y <= -0.95f)
                {
                    slideDownShot.StopShotRoutine();
                    animator.SetBool("isPointingDown", false);
                }
                yield return new WaitForSeconds(0.01f);
            }
            StartCoroutine("ResetHands");
        }
    }

    IEnumerator ResetHands()
    {
        if (!isDead)
        {
            // Home pose mirrored by hand: x ±1.14 at y -0.6 with a z rotation of ±243.348.
            float x = hand == "Left" ? -1.14f : 1.14f;
            float z = hand == "Left" ? -243.348f : 243.348f;

            Vector3 destination = new Vector3(x, -0.6f, 0f);
            Quaternion rotation = Quaternion.Euler(0f, 0f, z);
            for (float i = 0; i < 1.0f; i += 0.02f)
            {
                transform.position = BezierCurveManager.HandleStraightLineMove(this.transform.position, destination, i);
                transform.rotation = Quaternion.Lerp(transform.rotation, rotation, i);
                yield return new WaitForSeconds(0.001f);
            }

            yield return new WaitForSeconds(1f);
            StartCoroutine("Swipe");
        }
       
    }

    public void StartTrackPlayer()
    {
        // Needs an object named "Player" carrying a Player component; TrackPlayer and TrapPlayer
        // then run side by side.
        player = GameObject.Find("Player").GetComponent<Player>();
        StartCoroutine("TrackPlayer");
        StartCoroutine("TrapPlayer");
    }

    private void Update()
    {
        // A disconnected hand bobs only while it is alive and the game is not paused.
        if (!isDead && isDisconnected && !GameIsPaused()) {
            SineMovement();
        }
    }

    void SineMovement()
    {
        transform.Translate(new Vector3(0, 0.002f * Mathf.Sin(2 * Time.time), 0f));
    }

    public void KillHand()
    {
        isDead = true;
        swipeShot.StopShotRoutine();
        pinchShot.StopShotRoutine();
        slideDownShot.StopShotRoutine();
        Explode();

    }

    public override void Damage(float damage)
    {
        // All damage reaches the parent through DamageNoFlash, while the hand does its own flash
        // only while alive.
        gojinBase.DamageNoFlash(damage);
        if (!isDead)
        {
            StartCoroutine(Flash());
        }
    }

    public override IEnumerator ExplodeFromParent(GameObject explosionPointsGroup)
    {
        var delayTime = 0.1f;

        GetComponentInChildren<ParticleSystem>().Stop();
        animator.SetBool("isDead", true);
        List<Transform> explosionPointsFromParent = GetExplosionPointsFromParent(explosionPointsGroup);
        // The flicker lasts as long as the explosion sequence, 0.1 s per point; 8 points give 0.8
        // s. The object is destroyed only after Explode finishes.
        StartCoroutine(Flicker(explosionPointsFromParent.Count * delayTime));

        yield return StartCoroutine(_explosionController.Explode(
            _explosionController.explosionPoolMedium,
            explosionPointsFromParent,
            delayTime,
            explosionColor)
        );
        
        Destroy(gameObject);
    }


}
