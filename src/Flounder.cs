/*
 * An enemy with 10 health that flashes on each hit. On its first lethal hit it disables its
 * collider and runs its own Explode, which spawns a small explosion and grants pickups and score
 * before destroying the object.
 */
using UnityEngine;

public class Flounder : Enemy
{

    public float score;

    [SerializeField]
    private Animator animator;
    [SerializeField]
    private SpriteRenderer spriteRenderer;
    [SerializeField]
    private CircleCollider2D circle;

    private AudioSource hit;
    private GameObject camera;
    private float circleX;
    private float circleY;

    public Flounder() {
        health = 10;
        isDead = false;
    }

    void Start()
    {
        hit = GetComponent<AudioSource>();
        camera = GameObject.FindGameObjectWithTag("MainCamera");
        circleX = Random.Range(-0.002f, -0.0027f);
        circleY = Random.Range(-0.005f, -0.0057f);
    }

    public override void Damage(float damage)
    {
        health -= damage;
        PlayEnemyHitSound();
        if (health <= 0 && !isDead)
        {
            isDead = true;
            circle.enabled = false;
            Explode();
            return;
        }
        StartCoroutine(Flash());
    }

    public override void Explode() {
        // The explosion is placed at the child carrying DamageRelay rather than at the root, so
        // such a child must exist.
        DamageRelay bodyRelay = GetComponentInChildren<DamageRelay>();
        _explosionController.Explode(bodyRelay.transform, _explosionController.explosionPoolSmall, explosionColor);
        HandleWeaponPickups(1);
        HandleScore(score);
        Destroy(gameObject);
    }

}
