/*
 * A body segment of the Buggo enemy. While attached it trails its parent object at a fixed
 * distance, and it can break away either to chase the player or to explode in place. Incoming
 * damage first wears down armor. Once armor is gone, hits on an attached segment are passed to
 * buggo, while a detached segment takes them on its own health until Death fades and explodes it.
 * Appear shows the sprite and aims the center shot at centerPoint, and Start caches the animator
 * and particle system that ActivateParticleEffects and Death rely on.
 */
using System.Collections;
using UnityEngine;

public class BuggoSegment : Enemy
{
    private Animator _animator;
    private ParticleSystem _particleSystem;
    /// <summary>
    /// Distance in world units that FixedUpdate keeps between this segment and its parent.
    /// </summary>
    private float pull = 0.19f;

    [HideInInspector]
    public GameObject centerPoint;
    public SpriteRenderer sr;
    public CircleCollider2D circle;
    public GameObject parent;
    [HideInInspector]
    public bool detached;
    public float armor = 10f;
    public Buggo buggo;
    public UbhShotCtrl sideShot;
    public UbhShotCtrl centerShot;
    public float detachedSpeed = 0.25f;
    public GameObject orangeBlank;

    public BuggoSegment()
    {
        this.health = 10f;
        this.isDead = false;
    }

    private void Start()
    {
        _animator = GetComponent<Animator>();
        _particleSystem = GetComponent<ParticleSystem>();
    }

    private void FixedUpdate()
    {
        if (parent && detached == false)
        {
            // Places the segment on the line from the parent toward its current position, exactly
            // pull units away; a segment 0.5 units right of the parent is moved to 0.19 units
            // right, so the chain follows without stretching.
            transform.position = (transform.position - parent.transform.position).normalized * pull +
                                 parent.transform.position;
            transform.LookAt2D(parent.transform.position);
        }
    }

    public IEnumerator Appear(float waitTime)
    {
        Instantiate(orangeBlank, transform.position, Quaternion.identity);
        sr.enabled = true;
        // The lock-on shot is retargeted only when both it and centerPoint exist; otherwise it
        // keeps its current target.
        var lockOn = centerShot.GetComponentInChildren<UbhLinearLockOnShot>();
        if (lockOn && centerPoint && centerPoint.transform)
        {
            lockOn.m_targetTransform = centerPoint.transform;
        }

        yield return new WaitForSeconds(waitTime);
    }

    public void Explode()
    {
        ActivateParticleEffects("isDying");
    }

    public void ExplodeAndDestroy()
    {
        FindObjectOfType<ExplosionManager>()
            .SpawnExplosion(transform.position, 1, .05f, sr.material.GetColor("_FlashColor"));
        Destroy(gameObject);
    }

    private void ActivateParticleEffects(string animationToActivate)
    {
        if (!_particleSystem.isPlaying)
        {
            _particleSystem.Play();
        }

        _animator.SetBool(animationToActivate, true);
        // Zeroing armor sends every later hit to the else branch of Damage, even if armor was
        // still positive.
        armor = 0;
        sr.sortingOrder = 1;
    }

    public IEnumerator DetachAndFlyTowardsPlayer()
    {
        // Snaps to the parent's position before unparenting, so the segment starts its flight from
        // the body it was attached to.
        transform.position = parent.transform.position;
        transform.parent = null;
        detached = true;
        ActivateParticleEffects("isDying");

        if (!inheritedPlayer)
        {
            inheritedPlayer = FindObjectOfType<Player>();
        }

        // Each frame the segment faces the player and moves along its right vector at
        // detachedSpeed units per second, until Damage marks it dead.
        while (!isDead)
        {
            transform.LookAt2D(inheritedPlayer.transform);
            transform.position += Time.deltaTime * detachedSpeed * transform.right;
            yield return null;
        }
    }

    public void DetachAndExplode()
    {
        transform.parent = null;
        detached = true;

        circle.enabled = false;
        Explode();
        StartCoroutine(FadeOut());
    }

    public override void Damage(float damage)
    {
        if (armor > 0)
        {
            armor -= damage;
            PlayEnemyHitSound();
            // This hit broke the armor; any damage beyond the remaining armor is not carried over
            // to health.
            if (armor <= 0)
            {
                FindObjectOfType<ExplosionManager>()
                    .SpawnExplosion(transform.position, 1, .05f, sr.material.GetColor("_FlashColor"));
                ActivateParticleEffects("isDying");
            }
        }
        else
        {
            if (detached == false)
            {
                buggo.Damage(damage);
            }
            else
            {
                health -= damage;
                if (health <= 0)
                {
                    // Keeps Death from starting twice when further hits land while health is
                    // already at or below zero.
                    if (!this.isDead)
                    {
                        this.isDead = true;
                        circle.enabled = false;
                        StartCoroutine(Death());
                    }
                }
            }
        }

        if (!this.isDead)
        {
            StartCoroutine(Flash());
        }
    }

    private IEnumerator FadeOut()
    {
        // fade out
        for (var i = 10; i >= 0; i--)
        {
            sr.material.color = new Color(1f, 1f, 1f, 0.1f * i);
            yield return new WaitForSeconds(0.05f);
        }
    }

    private IEnumerator Death()
    {
        // Delay handed to the explosion controller along with the explosion points.
        var _explosionTime = 0.1f;
        _particleSystem.Stop();
        circle.enabled = false;
        
        StartCoroutine(FadeOut());

        var explosionPoints = GetExplosionPointsFromParent(explosionPointsParent);
        yield return StartCoroutine(_explosionController.Explode(_explosionController.explosionPoolMedium,
            explosionPoints, _explosionTime, explosionColor));
        
        // The sprite stays drawn until the stopped particle system has no live particles left.
        yield return new WaitUntil(() => { return !_particleSystem.IsAlive(); });
        
        sr.enabled = false;
    }
}
