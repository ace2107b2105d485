/*
 * A floating capsule pushed left once at spawn that breaks open on its first hit. The break
 * releases a slime ball just below its center and a steam effect, sends each child segment flying,
 * and disables its box collider.
 */
using UnityEngine;

public class SlimeCapsuleParent : Enemy
{
    public GameObject slimeBall;
    public GameObject steam;
    public float force = 5f;
    private bool isHit;
    private float sineSpeed = 0.0005f;
    private float sineRange = 15f;
    private Rigidbody2D rb;
    private BoxCollider2D box;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        box = GetComponent<BoxCollider2D>();
        rb.AddForce(-transform.right * force);
    }

    // Update is called once per frame
    void Update()
    {
        SineFloat();
    }

    private void SineFloat() {
        transform.Translate(new Vector3(0f, sineSpeed * Mathf.Sin(sineRange * (Time.time / 4)), 0f));
    }

    public override void Damage(float damage)
    {
        // isHit makes the break happen only once, and this Damage never touches health.
        if (!isHit) {
            Instantiate(slimeBall, transform.position - new Vector3(0f, 0.025f, 0f), Quaternion.identity);
            Instantiate(steam, transform.position, Quaternion.identity);
            foreach (SlimeCapsuleSegment segment in GetComponentsInChildren<SlimeCapsuleSegment>()) {
                segment.AddForce();
            }
            isHit = true;
            box.enabled = false;

        }
    }
}
