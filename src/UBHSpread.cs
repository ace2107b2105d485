/*
 * A bullet for a shot pattern. Any collision destroys it, and it also damages objects tagged
 * Player or Ally. With dieAfterSetTime set, Die waits deathTime, then stops the child particles,
 * hides the sprite, disables the collider and destroys it one second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UBHSpread : MonoBehaviour
{
    public bool dieAfterSetTime = false;
    public float deathTime = 10f;
    

    Vector3 randomPosition;
    bool isDead;
    SpriteRenderer sr;
    CircleCollider2D circle;

    // Start is called before the first frame update
    void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        circle = GetComponent<CircleCollider2D>();
        // Without dieAfterSetTime, only a collision removes the bullet.
        if(dieAfterSetTime)
            StartCoroutine ("Die");
    }

    // Update is called once per frame
    void Update()
    {  
    }

    /* collisions */
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.gameObject.tag == "Player" || collision.gameObject.tag == "Ally")
        {
            collision.gameObject.SendMessage("Damage");
        }
        
        isDead = true;
        Destroy(gameObject);
    }

    IEnumerator Die(){
        yield return new WaitForSeconds(deathTime);
        isDead = true;
        // Die assumes a child ParticleSystem exists.
        GetComponentInChildren<ParticleSystem>().Stop();
        sr.enabled = false;
        circle.enabled = false;
        // The one-second wait lets the stopped particles fade before the object is destroyed.
        yield return new WaitForSeconds(1f);
        Destroy(this.gameObject);
    }
}
