/*
 * An enemy bullet. By default it is pushed once along its local down axis. With sineWave set, it
 * heads toward the point given to Init and weaves sideways while the game is not paused. It can
 * trail AfterSpread copies, and a collision damages Player or Ally objects and destroys it.
 * Otherwise Die hides it after deathTime and destroys it, or destroyParent if set, two seconds
 * later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Spread : MonoBehaviour {
    public float speed = 1f;
    public float deathTime = 10f;
    public GameObject destroyParent;
    public bool sineWave = false;
    public bool useAfterSpread = false;
    public GameObject afterSpread;
    public Color afterSpreadColor;

    Rigidbody2D rb;
    Vector3 randomPosition;
    bool isDead;
    Animator animator;
    private PauseManager pauseManager;

    /* init */
    void Start () {
        rb = GetComponent<Rigidbody2D> ();
        animator = GetComponent<Animator> ();
        if (!sineWave)
            rb.AddForce (-transform.up * speed);
        else
            rb.AddForce ((randomPosition - transform.position).normalized * speed);
        if (afterSpread != null && useAfterSpread)
            StartCoroutine ("SpawnAfterSpread");
        StartCoroutine ("Die");
    }

    private bool GameIsPaused()
    {
        // The PauseManager is found on first use and cached, and the scene must contain one.
        if (pauseManager == null)
        {
            pauseManager = FindObjectOfType<PauseManager>();
        }
        return pauseManager.isPaused;
    }

    /* update */
    void Update () {
        if(sineWave && !GameIsPaused()) {
            // The sideways step depends on the bullet's y position, not on time, and is applied in
            // local space each frame. For example, at y = 0.1 it is 0.006 × sin(0.5), about
            // 0.0029.
            transform.Translate (0.006f*Mathf.Sin(5 * transform.position.y),0,0);
        }
    }

    public void Init(Vector3 x){
        randomPosition = x;
    }

    IEnumerator SpawnAfterSpread () {
        while (!isDead) {
            yield return new WaitForSeconds (0.05f);

            GameObject g = Instantiate (afterSpread, 
                                        transform.position - new Vector3(Random.Range(-0.01f, 0.01f), Random.Range(-0.01f,0.01f),0), 
                                        Quaternion.identity); 
            g.GetComponent<AfterSpread> ().Init (afterSpreadColor);
            }
    }

    /* collisions */
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.gameObject.tag == "Player" || collision.gameObject.tag == "Ally")
        {
            collision.gameObject.SendMessage("Damage");
        }
        // Sets the flag that ends the trail loop before removal.
        isDead = true;
        Destroy (this.gameObject);
    }

    IEnumerator Die (){
        yield return new WaitForSeconds (deathTime);
        isDead = true;
        // Die assumes a child ParticleSystem, a CircleCollider2D and a SpriteRenderer exist.
        GetComponentInChildren<ParticleSystem> ().Stop ();
        GetComponent<CircleCollider2D> ().enabled = false;
        GetComponent<SpriteRenderer> ().enabled = false;
        yield return new WaitForSeconds (2f);
        // destroyParent lets a wrapper object that holds the bullet be removed along with it.
        if (destroyParent)
            Destroy (destroyParent);
        else
            Destroy (this.gameObject);
    }
}
