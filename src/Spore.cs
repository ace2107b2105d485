/*
 * A spore enemy. Start spawns a pollen puff, begins dropping trail prefabs and schedules removal
 * after 5 seconds. Init pushes it in one of six named directions. While it is not dead and the
 * game is not paused, Update drifts it sideways on a cosine. Any Damage call or collision destroys
 * it, and a collision also damages Player or Ally objects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Spore : Enemy {
    public GameObject pollenPuff;
    public GameObject spread;
    public GameObject[] trails;

    public float force = 5f;
    Rigidbody2D rb;

    private float cosineSpeed = 0.002f;
    private float cosineRange = 2f;

    public Spore () //Constructor
	{
		// Clears the inherited isDead flag so the trail loop and the Update movement run.
		isDead = false;
	}


    /* init */
    private void Start()
    {
        rb = GetComponent<Rigidbody2D> ();
        Instantiate(pollenPuff, transform.position, Quaternion.identity);
        StartCoroutine("PollenTrail");
        StartCoroutine("SporeDeath");
    }

    /* update */
    private void Update()
    {
        /* movement */
        if (!isDead && !GameIsPaused ())
            CosineMovement();
    }

    /* cosine movement for sine-wave spores */
    void CosineMovement () {
        // A per-frame shift, not scaled by deltaTime, of 0.002 × cos(Time.time / 2). At time 0 it
        // moves 0.002 right per frame. The wave repeats about every 12.6 s, longer than the
        // spore's 5-second life.
        transform.Translate (new Vector3 (cosineSpeed*Mathf.Cos(cosineRange*(Time.time/4f)), 0, 0));
    }

    /* control movement based on string parameter */
    public void Init (string direction) {
        
        // The Rigidbody2D is fetched here so Init works before Start.
        rb = GetComponent<Rigidbody2D> ();

        // An unknown code applies no force. For example, "ur" on an unrotated spore with force 5
        // pushes (2.5, 5), while "uur" pushes (1.25, 5).
        switch (direction) {
            case "r":
                rb.AddForce ((transform.right + transform.up) * force);
                break;
            case "ur":
                rb.AddForce ((transform.right/2 + transform.up) * force);
                break;
            case "l":
                rb.AddForce ((-transform.right + transform.up) * force);
                break;
            case "ul":
                rb.AddForce ((-transform.right/2 + transform.up) * force);
                break;
            case "uur":
                rb.AddForce ((transform.right/4 + transform.up) * force);
                break;
            case "uul":
                rb.AddForce ((-transform.right/4 + transform.up) * force);
                break;
        }
    }
    IEnumerator SporeDeath () {
        yield return new WaitForSeconds (5);
        Destroy (gameObject);
    }

    IEnumerator PollenTrail () {
        while (!isDead) {
            // The random wait spaces trail drops unevenly.
            yield return new WaitForSeconds (Random.Range(0.15f,0.35f));
            // The integer Random.Range excludes its top value, so every trails entry can be
            // chosen. The array must not be empty.
            GameObject trail = Instantiate (trails[Random.Range(0,trails.Length)], 
                                        transform.position + new Vector3(0.005f,-0.005f,0f), 
                                        Quaternion.identity);
            // Layer 0 is Unity's Default layer, so the trail copy is moved there whatever layer
            // the prefab was on.
            trail.layer = 0;
        }
    }

    /* destroy */
    public override void Damage(float damage){
        // Any Damage call, of any amount, destroys the spore.
        Destroy (this.gameObject);
    }

    /* collisions */
    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player" || collision.gameObject.tag == "Ally") {
            collision.gameObject.SendMessage ("Damage");
        }
        Destroy (this.gameObject);
    }
}
