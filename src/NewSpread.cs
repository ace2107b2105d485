/*
 * An enemy bullet aimed once at the Player object's position when it starts. It can leave a tinted
 * AfterSpread trail every 0.05 s. Any collision destroys it, damaging Player or Ally objects.
 * Otherwise Die hides it after deathTime and destroys it two seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NewSpread : MonoBehaviour
{
    public float speed = 1f;
    public float deathTime = 10f;
    public GameObject afterSpread;
    public Color afterSpreadColor;
    public bool useAfterSpread = true;

    Rigidbody2D rb;
    Transform player;
    bool isDead;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D> ();
        
        // Looks the player up by object name. If no such object exists, no force is applied and
        // the bullet stays where it spawned.
        GameObject p = GameObject.Find ("Player");

        if (p && p.transform)
            player = p.transform;

        if (player)
            rb.AddForce ((player.position - transform.position).normalized * speed);

        if (useAfterSpread && afterSpread)
            StartCoroutine ("SpawnAfterSpread");

        StartCoroutine ("Die");
    }

    /* collisions */
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.gameObject.tag == "Player" || collision.gameObject.tag == "Ally")
        {
            collision.gameObject.SendMessage("Damage");
        }
        // isDead is not set here, but destroying the object also stops its coroutines.
        Destroy (this.gameObject);
    }

    IEnumerator SpawnAfterSpread () {
        // Ends once Die sets isDead.
        while (!isDead) {
            yield return new WaitForSeconds (0.05f);

            // Each copy is jittered by up to 0.01 on x and y.
            GameObject g = Instantiate (afterSpread, 
                                        transform.position - new Vector3(Random.Range(-0.01f, 0.01f), Random.Range(-0.01f,0.01f),0), 
                                        Quaternion.identity); 
            g.GetComponent<AfterSpread> ().Init (afterSpreadColor);
            }
    }

    IEnumerator Die (){
        yield return new WaitForSeconds (deathTime);
        isDead = true;
        // Die assumes a child ParticleSystem, a CircleCollider2D and a SpriteRenderer exist. The
        // two-second wait then lets the stopped particles fade.
        GetComponentInChildren<ParticleSystem> ().Stop ();
        GetComponent<CircleCollider2D> ().enabled = false;
        GetComponent<SpriteRenderer> ().enabled = false;
        yield return new WaitForSeconds (2f);
        Destroy (this.gameObject);
    }
}
