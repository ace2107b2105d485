/*
 * Provides the shared enemy behaviour. Awake runs the subclass Init hook, sizes power orbs from
 * health, and caches scene managers and colliders. Damage lowers health, plays the hit sound and
 * flashes the sprite; the first time health reaches zero or below, the enemy explodes. Explode
 * either destroys the enemy at once with a single small explosion, or walks a list of child points
 * with staggered blasts and a flicker before destroying it. Other helpers roll weapon pickups, add
 * score, check pause and wait on bullet patterns.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using InControl;
using UnityEngine;
using UnityEngine.Events;

public class Enemy : MonoBehaviour
{
    public static readonly string ENEMY_HIT_SFX = "Enemy Hit";
    public static readonly string ENEMY_SORTING_LAYER_NAME = "Enemies";
    public static readonly string ENEMY_TAG = "Enemy";

    public float health = 5;
    public float dropRate;
    public int powerOrbs = 1;
    public bool canTakeDamage = true;
    public bool isDead = false;
    public bool healable;
    public bool enableColliderOnVisible = true;
    public bool diesOnContact;
    public List<SpriteRenderer> flashSpriteRenderers = new List<SpriteRenderer>();

    // Sounds
    public string spawnSound = "";
    public string singleExplosionSoundEffect = "Short Explosion";
    public string multipleExplosionsSoundEffect = "Short Explosion Cluster";

    // Colors
    public Color explosionColor = Color.white;

    // Player relationship objects
    public Player inheritedPlayer;
    public GameObject smallEnergyPickup;

    // Shooting
    public UbhShotCtrl ubhShotCtrl;

    // Unit Events
    public UnityEvent OnVisible;
    public UnityEvent OnInvisible;
    public UnityEvent OnDestroyed;

    [SerializeField]
    protected Transform enemyTarget;

    public GameObject explosionPointsParent;

    protected float _powerOrbIncrement;
    protected int _powerOrbIndex;
    private PlayerScore playerScore;
    private PauseManager pauseManager;
    protected ExplosionManager _explosionManager;
    protected ExplosionController _explosionController;
    protected EnemySoundManager _enemySoundManager;

    // Sprite stuff
    protected SpriteRenderer _spriteRenderer;
    private readonly float FLICKER_DELAY = 0.01f;
    protected readonly float EXPLOSION_DELAY = 0.05f;

    // Colliders
    protected BoxCollider2D _boxCollider2D;
    protected CircleCollider2D _circleCollider2D;
    protected PolygonCollider2D _polygonCollider2D;

    protected Player _player;
    protected bool _isFlashing;
    protected ScreenShakeController ScreenShakeController;

    public virtual void Init()
    {
    }

    private void Awake()
    {
        // Init runs before SetUpPowerOrbs, so health or powerOrbs set by a subclass in Init feed
        // into the orb increment.
        Init();
        SetUpPowerOrbs();
        _enemySoundManager = FindObjectOfType<EnemySoundManager>();
        _explosionManager = FindObjectOfType<ExplosionManager>();
        _explosionController = FindObjectOfType<ExplosionController>();
        ScreenShakeController = FindObjectOfType<ScreenShakeController>();

        _spriteRenderer = GetComponent<SpriteRenderer>();
        GetColliders();
    }

    public virtual void GetColliders()
    {
        _boxCollider2D = GetComponent<BoxCollider2D>();
        _circleCollider2D = GetComponent<CircleCollider2D>();
        _polygonCollider2D = GetComponent<PolygonCollider2D>();
    }

    public virtual void SetUpPowerOrbs()
    {
        _powerOrbIndex = powerOrbs;
        // Example: health 5 with 1 orb gives an increment of 5, and health 20 with 4 orbs also
        // gives 5.
        _powerOrbIncrement = health / powerOrbs;
    }

    public virtual void OnStart()
    {

    }

    private void Start()
    {
        OnStart();
    }

    public virtual void Damage(float damage)
    {
        if (canTakeDamage)
        {
            health -= damage;
            PlayEnemyHitSound();

            // isDead is set before Explode, so later hits skip the explosion while the object is
            // still waiting to be destroyed.
            if (health <= 0 && !isDead)
            {
                isDead = true;
                Explode();
            }
            
            // _isFlashing stops rapid hits from starting overlapping flashes. The
            // isActiveAndEnabled check avoids starting a coroutine on an inactive object, which
            // Unity refuses.
            if (isActiveAndEnabled && !_isFlashing)
            {
                StartCoroutine(Flash());
            }
        }
    }

    protected void PlayEnemyHitSound()
    {
        if (_enemySoundManager)
        {
            _enemySoundManager.PlaySound(ENEMY_HIT_SFX);
        }
    }

    public virtual void OnDestroy()
    {
        // Subscribers also run when the object is removed by a scene unload, not only on death.
        OnDestroyed.Invoke();
    }

    public virtual void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            if (collision.gameObject.GetComponent<Player>())
            {
                if (!isDead && canTakeDamage && diesOnContact)
                {
                    // Passing the whole remaining health drops it to exactly 0, which meets the
                    // death condition in Damage.
                    Damage(health);
                }
            }
        }
    }

    public virtual IEnumerator StartAndWaitUntilShotIsComplete(UbhShotCtrl ubhShotCtrl)
    {
        ubhShotCtrl.StartShotRoutine();
        // Yield this from a subclass coroutine to fire a pattern and resume once its shooting flag
        // clears.
        yield return WaitUntilShotIsComplete(ubhShotCtrl);
    }

    public virtual IEnumerator WaitUntilShotIsComplete(UbhShotCtrl ubhShotCtrl)
    {
        // Polls each frame until the controller reports that it has stopped shooting.
        yield return new WaitUntil(() => !ubhShotCtrl.shooting);
    }

    public virtual void OnBecameVisible()
    {
        // Colliders are switched on when the renderer enters a camera's view, so enemies can be
        // spawned off-screen with them disabled.
        if (enableColliderOnVisible)
        {
            EnableColliders();
        }

        OnVisible.Invoke();
    }

    public virtual void OnBecameInvisible()
    {
        OnInvisible.Invoke();
    }

    public virtual void EnableColliders()
    {
        if (_boxCollider2D)
        {
            _boxCollider2D.enabled = true;
        }

        if (_circleCollider2D)
        {
            _circleCollider2D.enabled = true;
        }

        if (_polygonCollider2D)
        {
            _polygonCollider2D.enabled = true;
        }
    }

    public virtual void DisableColliders()
    {
        if (_boxCollider2D)
        {
            _boxCollider2D.enabled = false;
        }

        if (_circleCollider2D)
        {
            _circleCollider2D.enabled = false;
        }

        if (_polygonCollider2D)
        {
            _polygonCollider2D.enabled = false;
        }
    }

    public void CanTakeDamage(bool canTakeDamage)
    {
        this.canTakeDamage = canTakeDamage;
    }

    public virtual IEnumerator Flash()
    {
        // The tint lasts a single frame: it is set, one frame is yielded, then it is cleared.
        _isFlashing = true;
        FlashTint(true);
        yield return null;
        FlashTint(false);
        _isFlashing = false;
    }

    public virtual IEnumerator Flicker(float timeToFlicker)
    {
        // One cycle is on plus off, 2 × 0.01 s, so 0.3 s gives 15 cycles; integer truncation drops
        // any remainder.
        int flashAmount = (int)(timeToFlicker / (FLICKER_DELAY * 2));
        for (int i = 0; i < flashAmount; i++)
        {
            FlashTint(true);
            yield return new WaitForSeconds(FLICKER_DELAY);
            FlashTint(false);
            yield return new WaitForSeconds(FLICKER_DELAY);
        }
    }

    public virtual void FlashTint(bool flash)
    {
        List<SpriteRenderer> renderers = new List<SpriteRenderer>();

        if (flashSpriteRenderers.Count > 0)
        {
            renderers = flashSpriteRenderers;
        } else if (_spriteRenderer)
        {
            // The enemy's own renderer is added on first use, so later calls take the first
            // branch, and a list filled in beforehand always takes precedence.
            flashSpriteRenderers.Add(_spriteRenderer);
            renderers = flashSpriteRenderers;
        }

        renderers.ForEach(currentRenderer =>
        {
            if (currentRenderer)
            {
                // Reading material gives this renderer its own material instance, so the tint does
                // not spread to other objects that share the material.
                currentRenderer.material.SetFloat("_FlashAmount", flash ? 1 : 0);
            }
        });
    }

    public virtual void Explode()
    {
        if (explosionPointsParent)
        {
            // With a points parent, destruction happens inside the coroutine after the last blast.
            // Otherwise one small explosion plays at this transform and the enemy is destroyed
            // immediately.
            StartCoroutine(ExplodeFromParent(explosionPointsParent));
        }
        else
        {
            _explosionController.Explode(transform, _explosionController.explosionPoolSmall, explosionColor);
            Destroy(gameObject);
        }
    }

    public virtual IEnumerator ExplodeFromParent(GameObject explosionPointsGroup)
    {
        List<Transform> explosionPoints = GetExplosionPointsFromParent(explosionPointsGroup);
        // The flicker is sized to the whole sequence: 6 points × 0.05 s gives 0.3 s of flicker.
        StartCoroutine(Flicker(explosionPoints.Count * EXPLOSION_DELAY));

        yield return StartCoroutine(_explosionController.Explode(_explosionController.explosionPoolSmall, explosionPoints, EXPLOSION_DELAY, explosionColor));

        Destroy(gameObject);
    }

    private void GetInheritedPlayer()
    {
        GameObject player = GameObject.Find("Player");
        // The lookup is by object name, so a player object with any other name yields null and
        // therefore no drop.
        inheritedPlayer = player ? player.GetComponent<Player>() : null;
    }

    private string HandleWeaponType()
    {
        string dropType;

        GetInheritedPlayer();

        if (inheritedPlayer != null)
        {
            // The integer overload excludes its upper bound, so only 0 to 2 occur and the default
            // branch is never taken.
            switch (Random.Range(0, 3))
            {
                case 0:
                    dropType = "grey";
                    break;

                case 1:
                    dropType = "red";
                    break;

                case 2:
                    dropType = "green";
                    break;

                default:
                    dropType = "";
                    break;
            }

            return dropType;
        }

        return "";
    }

    public void HandleWeaponPickups(int amount, Vector3 spawnPoint)
    {
        // A chance of 100 always passes the roll below, because Random.Range(1f, 100f) never
        // exceeds 100.
        HandleWeaponPickups(100, amount, spawnPoint);
    }

    public void HandleWeaponPickups(int amount)
    {
        HandleWeaponPickups(100, amount, transform.position);
    }

    public void HandleWeaponPickups(float chance, int maxAmount, Vector3 spawnPoint)
    {
        // Chance is a percentage: a roll between 1 and 100 at or under it succeeds, so 25 passes
        // about a quarter of the time.
        if (Random.Range(1f, 100f) <= chance)
        {
            string dropType = HandleWeaponType();

            if (dropType.Length > 0)
            {
                // The upper bound is exclusive, so maxAmount 3 yields 1, 2 or 3 pickups.
                int amount = Random.Range(1, maxAmount + 1);

                for (int i = 0; i < amount; i++)
                {
                    // A jitter of up to 0.05 units on each axis keeps multiple pickups from
                    // stacking on one spot.
                    Vector3 offset = new Vector3(Random.Range(-0.05f, 0.05f), Random.Range(-0.05f, 0.05f), 0);
                    GameObject pickup = Instantiate(smallEnergyPickup, spawnPoint + offset, Quaternion.identity);

                    pickup.GetComponentInChildren<GenericPickup>().SetDrop(dropType);
                }
            }
        }
    }

    public void HandleWeaponPickups(float chance, int maxAmount)
    {
        if (ApplicationSettings.GetHardcoreEndlessMode())
        {
            // Hardcore endless mode cuts the chance by a third, so 30 becomes 20.
            HandleWeaponPickups(chance / 1.5f, maxAmount, transform.position);
        } else
        {
            HandleWeaponPickups(chance, maxAmount, transform.position);
        }
    }

    public virtual void HandleScore(float score)
    {
        playerScore = FindObjectOfType<PlayerScore>();

        if (playerScore != null)
        {
            playerScore.AddToScore(score);
        }
    }

    public virtual bool GameIsPaused()
    {
        if (pauseManager == null)
        {
            // The manager is cached once found. While none exists, each call searches again and
            // reports not paused.
            pauseManager = FindObjectOfType<PauseManager>();
        }

        return pauseManager && pauseManager.isPaused;
    }

    public virtual List<Transform> GetExplosionPointsFromParent(GameObject parent)
    {
        List<Transform> explosionPoints = parent.GetComponentsInChildren<Transform>().ToList();
        // GetComponentsInChildren returns the parent's own transform as the first entry, so
        // removing index 0 keeps only the child points; inactive children are not returned.
        explosionPoints.RemoveAt(0);

        return explosionPoints;
    }

    public virtual Transform GetEnemyTarget()
    {
        if (enemyTarget != null)
        {
            // Returns the serialized target point when one is assigned, otherwise this enemy's own
            // transform.
            return enemyTarget;
        }

        return transform;
    }
}
