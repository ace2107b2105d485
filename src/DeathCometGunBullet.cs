/*
 * Gives the bullet a single push of force along its local right axis when it starts, and destroys
 * it 2 s later.
 */
using System.Collections;
using UnityEngine;

public class DeathCometGunBullet : MonoBehaviour
{
    private Rigidbody2D rb;
    
    public float force;
    
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        rb.AddForce(transform.right * force);
        StartCoroutine("Die");
    }
    
    IEnumerator Die()
    {
        yield return new WaitForSeconds(2f);
        Destroy(gameObject);
    }
}
