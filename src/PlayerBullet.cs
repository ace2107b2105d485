/*
 * A pooled player bullet. Awake caches physics components, finds the PlayerShotManager and calls
 * the Init hook for subclasses. Each enable fires it when fireOnEnable is set. It either gets a
 * plain force, or gets a vertical force while its x position follows an animation curve rewritten
 * around the spawn point. Leaving the camera view or touching a non-trigger collider hands it back
 * through ReleaseBullet, which subclasses override to return it to a different pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CandyCoded;

public class PlayerBullet : MonoBehaviour
{
    public Vector2 bulletSpeed = new Vector2(0.0f, 10.0f);
    public bool useAnimationCurve;
    public Vector3AnimationCurve animationCurve;
    public float damage = 1.0f;
    public bool fireOnEnable = true;
    public bool mirrorOnX;
    public bool faceDirection;

    bool _isFinished;
    Vector3AnimationCurve _animationCurveCopy;
    float _initializationTime, _timeSinceStarted;
    Coroutine _animationCoroutine;

    protected Rigidbody2D Rigidbody2D;
    protected BoxCollider2D BoxCollider2D;
    protected PlayerShotManager PlayerShotManager;

    static readonly List<string> validTags = new List<string> { "Enemy", "Shield", "Enemy (Immune to Splash Damage)" };

    void Awake()
    {
        Rigidbody2D = GetComponent<Rigidbody2D>();
        BoxCollider2D = GetComponent<BoxCollider2D>();
        PlayerShotManager = FindObjectOfType<PlayerShotManager>();
        Init();
    }

    void Start()
    {
        if (faceDirection)
        {
            var point = transform.position + new Vector3(bulletSpeed.x, bulletSpeed.y, 0);
            // Faces the bullet along bulletSpeed; the default (0, 10) points it straight up.
            transform.LookAt2D(point);
        }
    }

    public virtual void Init() {}

    /// <summary>
    /// Each step sets x from the curve, waits one frame and then starts a fresh Animate, so it runs
    /// every frame until stopped.
    /// </summary>
    public IEnumerator Animate() {
        // Elapsed time is _timeSinceStarted minus _initializationTime; Update adds deltaTime to
        // the first, so this starts at 0 on each fire.
        transform.position = new Vector3(_animationCurveCopy.Evaluate(_timeSinceStarted - _initializationTime).x, transform.position.y, transform.position.z);
        yield return null;
        StartCoroutine(Animate());
    }

    void FireBulletWithAnimationCurve()
    {
        _initializationTime = Time.timeSinceLevelLoad;
        _timeSinceStarted = _initializationTime;
        // Velocity is cleared first so a reused pooled bullet does not keep its previous motion.
        Rigidbody2D.velocity = Vector2.zero;
        Rigidbody2D.AddForce(new Vector2(0.0f, bulletSpeed.y));
        BoxCollider2D.enabled = true;
        _animationCurveCopy = animationCurve.Clone();
        for (int i = 0; i < _animationCurveCopy.x.keys.Length; i++)
        {
            if (i == 0)
            {
                // Key 0 becomes the spawn x, so the curve starts exactly where the bullet is.
                _animationCurveCopy.x.EditKeyframeValue(i, transform.position.x);
            }
            else
            {
                // Later keys are offsets from spawn; with spawn x 2 and key 1, mirrorOnX gives 1
                // instead of 3.
                _animationCurveCopy.x.EditKeyframeValue(i, transform.position.x + _animationCurveCopy.x.keys[i].value * (mirrorOnX ? -1 : 1));
            }
        }
        // Stored so OnBecameInvisible can stop it before release.
        _animationCoroutine = StartCoroutine(Animate());
    }

    public virtual void FireBullet()
    {
        if (useAnimationCurve)
        {
             FireBulletWithAnimationCurve();
        }        
        else if (Rigidbody2D)
        {
            // A bullet with no curve and no Rigidbody2D is not moved at all.
            Rigidbody2D.velocity = Vector2.zero;
            Rigidbody2D.AddForce(new Vector2(bulletSpeed.x, bulletSpeed.y));
            BoxCollider2D.enabled = true;
        }
    }

    public virtual void OnEnable()
    {
        if (fireOnEnable)
            FireBullet();
    }

    void OnBecameInvisible()
    {
        BoxCollider2D.enabled = false;
        // Stops the curve driver before the bullet returns to the pool.
        if (_animationCoroutine != null) { StopCoroutine(_animationCoroutine); }
        ReleaseBullet();
    }

    public virtual void OnTriggerEnter2D(Collider2D collision)
    {
        if(!collision.isTrigger)
        {
            if (validTags.Contains(collision.gameObject.tag) && collision.gameObject)
            {
                // damage is overwritten per shot group by PlayerShotManager when the bullet is
                // spawned.
                collision.gameObject.SendMessage("Damage", damage);
            }
            // Any non-trigger collider releases the bullet, whether or not it was damaged.
            Destroy();
        }
    }

    void Destroy()
    {
        ReleaseBullet();
    }

    protected virtual void ReleaseBullet()
    {
        // Does nothing when no PlayerShotManager was found in Awake.
        PlayerShotManager?.ReleaseBullet(gameObject);
    }

    void Update()
    {
        _timeSinceStarted += Time.deltaTime;
    }
}
