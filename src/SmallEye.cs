/*
 * A small eye enemy that blinks at random. When spins is set, it circles a center point at radius
 * 0.18. Callers place it through SetOriginAngle and SetCenter. Damage counts down its 2 health,
 * flashing on hits. On the first lethal hit it disables the collider, then plays a death animation
 * that grants pickups and score before destroying the object.
 */
using System.Collections;
using UnityEngine;

public class SmallEye : Enemy {
    [SerializeField]
    private float angle;
    public float rotateSpeed = 0.5f;
    [SerializeField]
    private Vector3 center = new Vector3(0.0f, 0.0f, 0.0f);
    private SpriteRenderer sr;
    private CircleCollider2D circle;
    private Animator animator;
    public bool spins = false;
    public float score;


    public SmallEye() {
        health = 2f;
        isDead = false;
    }

    
    void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        circle = GetComponent<CircleCollider2D>();
        animator = GetComponent<Animator>();

        StartCoroutine("Blink");
    }

    
    private IEnumerator Blink() {
        while (!isDead) {
            // Waits 0.05 to 6.11 s between blinks, and each blink holds isBlinking for 0.25 s.
            yield return new WaitForSeconds(Random.Range(0.05f, 6.11f));
            animator.SetBool("isBlinking", true);
            yield return new WaitForSeconds(0.25f);
            animator.SetBool("isBlinking", false);

        }
    }
    
    void Update()
    {
        if (!isDead && spins) { Spin(); }
        
    }

    private void Spin() {
        angle += rotateSpeed * Time.deltaTime;

        // Sin for x and Cos for y put angle 0 directly above the center. Angle 1.57 gives an
        // offset of about (0.18, 0), so a growing angle moves clockwise. At 0.5 rad/s a full lap
        // takes about 12.6 s.
        var offset = new Vector3(Mathf.Sin(angle), Mathf.Cos(angle), 0) * 0.18f;
        transform.position = center + offset;
    }

    public void SetCenter(Vector3 newCenter) {
        center = newCenter;
    }

    public void SetOriginAngle(float x) {
        angle = x;
    }

    public float GetOriginAngle() {
        return angle;
    }

    public void UpdateCenter(Vector3 target) {
        center = target;
    }
    
    public override void Damage(float damage)
    {
        health -= damage;
        PlayEnemyHitSound();
        if (health <= 0 && !isDead)
        {
            isDead = true;
            circle.enabled = false;
            StartCoroutine(Die());
            return;
        }
        StartCoroutine(Flash());
    }

    private IEnumerator Flash() {
        int count = 0;
        while (count < 2) {
            sr.material.SetFloat("_FlashAmount", 1.0f);
            yield return new WaitForSeconds(0.035f);
            sr.material.SetFloat("_FlashAmount", 0.0f);
            yield return new WaitForSeconds(0.035f);
            count++;
        }
    }

    private IEnumerator Die() {
        animator.SetBool("isDead", true);
        HandleWeaponPickups(1);
        HandleScore(score);
        yield return new WaitForSeconds(0.333f); // Anim Length
        Destroy(gameObject);
    }
}
