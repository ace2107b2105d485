/*
 * Runs a boss core that waits 3 s, glides to a fixed point, then becomes hittable, orbits and
 * fires bursts of spread shots until its health runs out. SetUp drives the approach by polling
 * MoveTo every 0.05 s. It then starts Shoot and the orbit in Update, which reads the time stored
 * when the core became ready. On death the core plays a run of explosions, hides its sprite
 * partway through and loads the title scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SquidHeart : Enemy
{
    public GameObject pinkSpread;
    public GameObject[] explosions;
    public Vector3 origin = new Vector3(0f, 0.5f, 0f);

    private SpriteRenderer sr;
    private CircleCollider2D circle;
    private Animator animator;
    private AudioSource[] sounds;

    private bool isReady;
    private float time;
    private GameObject camera;

    public SquidHeart()
    {
        this.health = 50;
        this.isDead = false;
    }

    // Start is called before the first frame update
    void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        circle = GetComponent<CircleCollider2D>();
        animator = GetComponent<Animator>();
        sounds = GetComponents<AudioSource>();
        camera = GameObject.FindGameObjectWithTag("MainCamera");
        // The collider stays off until SetUp finishes the approach, so the core cannot be hit
        // before then.
        circle.enabled = false;

        StartCoroutine("SetUp");
    }

    // Update is called once per frame
    void Update()
    {
        if (isReady && !isDead)
        {
            // Orbits around its current position, with a phase taken from the time it became
            // ready. The x radius is smaller than the y radius, so the path is an ellipse; the
            // speeds are per second (0.009 and 0.02 a frame at 60 frames a second).
            transform.Translate(new Vector3(0.54f * Mathf.Cos(2 * (time - Time.time)), 1.2f * Mathf.Sin(2 * (time - Time.time)), 0) * Time.deltaTime);
        }
    }

    IEnumerator SetUp()
    {
        yield return new WaitForSeconds(3);
        float startTime = Time.time;
        float distance = Vector3.Distance(transform.position, origin);
        Vector3 startPosition = transform.position;
        // Progress depends on elapsed time, not on the 0.05 s steps: a start 1.5 units from origin
        // at speed 0.5 takes 3 s, and Lerp clamps the final overshoot onto origin.
        while (MoveTo(startPosition, origin, startTime, 0.5f, distance) < 1.0f)
        {
            yield return new WaitForSeconds(0.05f);
        }
        yield return new WaitForSeconds(0.15f);
        circle.enabled = true;
        StartCoroutine("Shoot");
        isReady = true;
        time = Time.time;
    }

    float MoveTo(Vector3 startPosition, Vector3 moveHere, float startTime, float moveSpeed, float distance)
    {
        float distCovered = (Time.time - startTime) * moveSpeed;
        float fracJourney = distCovered / distance;
        transform.position = Vector3.Lerp(startPosition, moveHere, fracJourney);
        return fracJourney;
    }

    IEnumerator Shoot()
    {
        // Each volley is twelve shots, six of them at random angles from 0 to 180 degrees, fired
        // every 0.3 s until death.
        while (!isDead)
        {
            Instantiate(pinkSpread, transform.position, Quaternion.Euler(0, 0, Random.Range(0f, 180f)));
            Instantiate(pinkSpread, transform.position, Quaternion.Euler(0, 0, Random.Range(0f, 180f)));
            Instantiate(pinkSpread, transform.position, Quaternion.Euler(0, 0, Random.Range(0f, 180f)));
            Instantiate(pinkSpread, transform.position, Quaternion.Euler(0, 0, Random.Range(0f, 180f)));
            Instantiate(pinkSpread, transform.position, Quaternion.Euler(0, 0, Random.Range(0f, 180f)));
            Instantiate(pinkSpread, transform.position, Quaternion.Euler(0, 0, Random.Range(0f, 180f)));
            // opposite the starting direction
            Instantiate(pinkSpread, transform.position, Quaternion.Euler(0, 0, Random.Range(181f, 360f)));
            Instantiate(pinkSpread, transform.position, Quaternion.Euler(0, 0, Random.Range(181f, 360f)));
            Instantiate(pinkSpread, transform.position, Quaternion.Euler(0, 0, Random.Range(181f, 360f)));
            Instantiate(pinkSpread, transform.position, Quaternion.Euler(0, 0, Random.Range(181f, 360f)));
            Instantiate(pinkSpread, transform.position, Quaternion.Euler(0, 0, Random.Range(181f, 360f)));
            Instantiate(pinkSpread, transform.position, Quaternion.Euler(0, 0, Random.Range(181f, 360f)));

            sounds[0].Play();
            yield return new WaitForSeconds(0.3f);
        }
    }

    public override void Damage(float damage)
    {
        health -= damage;

        PlayEnemyHitSound();

        // Once dead, further hits take the else branch and only flash.
        if (health <= 0 && !isDead)
        {
            isDead = true;
            circle.enabled = false;
            StartCoroutine("Die");
        }
        else
        {
            
            StartCoroutine("Flash");
        }
    }

    IEnumerator Flash()
    {
        for (var i = 0; i < 2; i++)
        {
            sr.material.SetFloat("_FlashAmount", 1);
            yield return new WaitForSeconds(.035f);
            sr.material.SetFloat("_FlashAmount", 0);
            yield return new WaitForSeconds(.035f);
        }
    }

    IEnumerator Die()
    {
        animator.SetBool("isDead", true);
        // Needs at least three audio sources: 0 is the shot sound, 1 is stopped here and 2 is
        // played.
        sounds[1].Stop();
        sounds[2].Play();

        // Runs ten rounds of one or two explosions (the int Random.Range excludes 3), each
        // explosion followed by a 0.1 to 0.2 s wait, plus 0.1 s per round. The sprite is hidden
        // after the eighth round.
        for (var i = 0; i < 10; i++)
        {
            var max = Random.Range(1, 3);

            for (var j = 0; j < max; j++)
            {
                var index = Random.Range(0, explosions.Length);
                Instantiate(explosions[index], transform.position + new Vector3(Random.Range(-0.21f, 0.21f), Random.Range(-0.21f, 0.21f), 0), Quaternion.identity);
                yield return new WaitForSeconds(Random.Range(0.1f, 0.2f));
            }

            if (i == 7)
            {
                sr.enabled = false;
            }

            yield return new WaitForSeconds(0.1f);
        }

        // Loads the scene by name, so a scene named Title must be in the build.
        SceneManager.LoadScene("Title");
        yield return new WaitForSeconds(2);
        Destroy(gameObject);
    }
}
