/*
 * Diving enemy: from Start it flies along its local down at speed, leaving tinted afterSpread
 * pieces every 0.01 s while alive. Once level with or below the player it turns 90 degrees toward
 * the player's side, moves horizontally and destroys itself 2.5 s later. Touching Player or Ally
 * objects sends them Damage; lethal damage stops it and explodes it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Cydrill : Enemy
{
    public GameObject afterSpread;
    public Color afterSpreadColor;
    private SpriteRenderer sr;
    private bool isPastPlayer;
    private bool isReady;
    private BoxCollider2D box;
    private Animator animator;
    private Rigidbody2D rb;
    private GameObject player;
    private GameObject camera;
    private AudioSource[] sounds;

    public float speed = 5f;

    public Cydrill()
    {
        health = 5f;
        isDead = false;
    }

    // Start is called before the first frame update
    void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        box = GetComponent<BoxCollider2D>();
        animator = GetComponent<Animator>();
        rb = GetComponent<Rigidbody2D>();
        player = GameObject.Find("Player");
        camera = GameObject.FindGameObjectWithTag("MainCamera");
        sounds = GetComponents<AudioSource>();

        rb.velocity = -transform.up * speed;
        StartCoroutine("SpawnAfterSpread");
    }

    // Update is called once per frame
    void Update()
    {
        // The second AudioSource plays once, on the first frame the sprite is visible to any
        // camera.
        if(!isReady && sr.isVisible)
        {
            sounds[1].pitch = Random.Range(0.98f, 1.02f);
            sounds[1].Play();
            isReady = true;
        }

        if (player != null && !isPastPlayer) {   
            CheckIfPastPlayer();
        }
    }

    void CheckIfPastPlayer()
    {
        // Runs once because isPastPlayer stops further checks; e.g. player at x 1 and drill at x 0
        // sends it right with rotation 90.
        if(player != null && transform.position.y <= player.transform.position.y) {

            if (player != null && player.transform.position.x > transform.position.x) {
                rb.velocity = transform.right * speed; 
                rb.rotation = 90f;
            } else if (player != null) {
                rb.velocity = -transform.right * speed; 
                rb.rotation = -90f;
            }
            isPastPlayer = true;
            StartCoroutine("Countdown");
        }
    }

    IEnumerator SpawnAfterSpread()
    {
        while (!isDead)
        {
            yield return new WaitForSeconds(.01f);
            // Each trail piece is offset by up to 0.015 on each axis; the loop ends once isDead is
            // set.
            GameObject inst = Instantiate(afterSpread, transform.position - new Vector3(Random.Range(-0.015f, 0.015f), Random.Range(-0.015f, 0.015f), 0), Quaternion.identity);
            inst.GetComponent<AfterSpread>().Init(afterSpreadColor);
        }         
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.gameObject.tag == "Player" || collision.gameObject.tag == "Ally")
        {
            collision.gameObject.SendMessage("Damage");
        }
    }

    public override void Damage(float damage)
    {
        health -= damage;
        PlayEnemyHitSound();
        if (health <= 0f && !isDead) {
            isDead = true;
            // Collider off and velocity zeroed before Explode, so the dying drill neither drifts
            // nor takes further collisions.
            box.enabled = false;
            rb.velocity = Vector3.zero;
            Explode();
        } else {
            StartCoroutine(Flash());
        }
    }

    IEnumerator Countdown() {
        yield return new WaitForSeconds(2.5f); 
        Destroy(gameObject);
    }
}
