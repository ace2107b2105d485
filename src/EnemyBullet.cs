/*
 * Enemy projectile launched along the right axis of its spawn rotation. It damages a Player or
 * Ally on contact and is destroyed by any collision, or after 10 seconds.
 */
using System.Collections;
using UnityEngine;

public class EnemyBullet : MonoBehaviour
{
    public float speed = 5f;
    private Rigidbody2D rb;
    private Animator animator;
    private CircleCollider2D circle;
    
    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
        circle = GetComponent<CircleCollider2D>();
        // A single force in Start: the spawner's rotation sets the direction and speed scales the
        // push.
        rb.AddForce(transform.right * speed);
        
        StartCoroutine("Die");
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    
    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player" || collision.gameObject.tag == "Ally")
        {
            // Sent with no argument, unlike the float that the enemy scripts receive.
            collision.gameObject.SendMessage("Damage");
        }
        Destroy(this.gameObject);
    }

    private IEnumerator Die()
    {
        yield return new WaitForSeconds(10f);
        Destroy(gameObject);
    }
    
    private IEnumerator Death()
    {
        rb.isKinematic = true;
        animator.SetBool("isDead", true);
        circle.enabled = false;

        yield return new WaitForSeconds(0.417f);
        Destroy(gameObject);
    }
}
