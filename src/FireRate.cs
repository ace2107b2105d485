/*
 * Fire-rate pickup. A Player-tagged collider entering its trigger has reduceNextFire passed to the
 * player's SetNextFire, then the pickup is destroyed. With isObject set it bobs vertically each
 * frame.
 */
using UnityEngine;

public class FireRate : MonoBehaviour
{
    public float reduceNextFire = 0.02f;
    public bool isObject;

    float speed = 0.001f;
    float range = 6f;

    CircleCollider2D circle;

    // Start is called before the first frame update
    void Start()
    {
        if (isObject)
        {
            circle = GetComponent<CircleCollider2D>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (isObject)
        {
            SineFloat();
        }
    }

    void SineFloat()
    {
        transform.Translate(new Vector3(0, speed * Mathf.Sin(range * (Time.time / 4f)), 0));
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            Player player = collision.GetComponent<Player>();
            UpgradePlayer(player);
            Destroy(this.gameObject);
        }
    }

    public void UpgradePlayer(Player player)
    {
        // Nothing changes once nextFire is at or below nextFireMin, or when the collider has no
        // Player component; the pickup is still destroyed.
        if (player && player.nextFire > player.nextFireMin)
        {
            player.SetNextFire(reduceNextFire);
        }
    }
}
