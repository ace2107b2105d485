/*
 * Drives one asteroid from spawn to death. Start picks a random sprite and spin speed and arms a
 * ten-second self-destruct, and Init pushes the asteroid along a direction. Contact with a Player
 * or Ally, or enough Damage calls, then leads to Die. Die splits a big asteroid into four regular
 * ones, and a regular one into four harmless ones when that prefab is set; it then grants pickups
 * and score, hides the object and destroys it three seconds later. The shared isDead flag keeps
 * death from running twice and stops spinning and flashing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Asteroid : Enemy
{
  public float score;

  public List<Sprite> sprites;
  public GameObject harmlessAsteroids,
  asteroids,
  smallExplosion,
  objectToSpawn;

  public bool isHarmless, isBigAsteroid;

  public float force = 2;
  private Vector3 direction;
  private float rotationSpeed = 5;

  private ParticleSystem particles;
  private SpriteRenderer sr;
  private Rigidbody2D rb;
  private CircleCollider2D circle;
  private GameObject camera;

  Asteroid() {
    // Every asteroid starts alive with three hit points, and Damage counts down from here.
    health = 3;
    isDead = false;
  }

  void Start()
  {
    particles = GetComponentInChildren<ParticleSystem>();
    sr = GetComponent<SpriteRenderer>();
    rb = GetComponent<Rigidbody2D>();
    circle = GetComponent<CircleCollider2D>();
    camera = GameObject.FindGameObjectWithTag("MainCamera");

    // Random.Range with integer bounds excludes the upper bound, so every entry in sprites can be
    // picked.
    sr.sprite = sprites[
      Random.Range(0, sprites.Count)
    ];

    // Harmless asteroids spin faster, at 30 to 50 degrees per second against 20 to 30; Spin scales
    // this by frame time.
    if (!isHarmless) {
      rotationSpeed = Random.Range(20f, 30f);
    } else {
      rotationSpeed = Random.Range(30f, 50f);
    }

    // Whichever of this ten-second timer and Die's own delay ends first is what destroys the
    // object.
    StartCoroutine("AsteroidLife");
  }

  /// <summary>
  /// The spawning code calls this right after Instantiate, before Start has run. Harmful asteroids
  /// get a random integer force, 40 to 49 for big ones and 60 to 84 for others; harmless ones keep
  /// the inspector value, 2 by default.
  /// </summary>
  public void Init(Vector3 direction) {
    this.direction = direction;

    if (!isHarmless) {
      if (isBigAsteroid) {
        force = Random.Range(40, 50);
      } else {
        force = Random.Range(60, 85);
      }
    }

    // Start has not run yet when Init follows Instantiate in the same frame, so the body is looked
    // up here.
    if (rb == null) {
      rb = GetComponent<Rigidbody2D>();
    }

    // Direction is not normalised, so the diagonal vectors from the split methods, about 1.41
    // long, push about 41% harder than a unit vector would.
    rb.AddForce(direction * force);
  }

  void Update()
  {
    if (!isDead) {
      Spin();
    }
  }

  private void Spin() {
    // For example, 25 degrees per second at 0.02 s per frame turns the body by 0.5 degrees.
    rb.MoveRotation(rb.rotation + rotationSpeed * Time.deltaTime);
  }

  public override void OnCollisionEnter2D(Collision2D collision) {
    if (collision.gameObject.tag == "Player" || collision.gameObject.tag == "Ally") {

      // Harmless asteroids have no effect on contact. Setting isDead before Die stops a second
      // contact from dealing damage again.
      if (!isHarmless && !isDead) {
        collision.gameObject.SendMessage("Damage");

        isDead = true;
        StartCoroutine("Die");
      }
    }
  }

  public override void Damage(float damage) {
    health -= damage;

    PlayEnemyHitSound();

    // The !isDead check lets only the first lethal hit start Die, and the collider is turned off
    // at once so no further contacts register.
    if (health <= 0 && !isDead) {
      isDead = true;

      if (circle)
        circle.enabled = false;

      StartCoroutine("Die");
    } else {
      // Non-lethal hits land here, and so do hits on an asteroid that is already dead; in that
      // case Flash's loop exits at once because isDead is true.
      StartCoroutine("Flash");
    }
  }

  private IEnumerator AsteroidLife() {
    yield return new WaitForSeconds(10f);

    Destroy(this.gameObject);
  }

  private IEnumerator Flash()
  {
    // Gives two flashes, each 35 ms on and 35 ms off, through the material's _FlashAmount value,
    // about 0.14 s in total; a death midway cuts it short.
    for (int i = 0; i < 2 && !isDead; i++)
      {
          sr.material.SetFloat("_FlashAmount", 1.0f);
          yield return new WaitForSeconds(0.035f);
          sr.material.SetFloat("_FlashAmount", 0.0f);
          yield return new WaitForSeconds(0.035f);
      }
  }

  IEnumerator Die()
  {
    if (objectToSpawn) {
      GameObject spawned = Instantiate(objectToSpawn, transform.position, Quaternion.identity);
    }

    // Big asteroids always split into regular ones. A regular asteroid splits into harmless ones
    // only when that prefab is assigned; anything else, including a harmless asteroid, leaves only
    // a small explosion.
    if (isBigAsteroid) {
      SpawnRegularAsteroids();
    } else if (!isHarmless && harmlessAsteroids != null) {
      SpawnHarmlessAsteroids();
    } else {
      Instantiate(smallExplosion, transform.position, Quaternion.identity);
    }

    if (particles) {
      particles.Stop();
    }

    // Hiding the object instead of destroying it keeps it, and its stopped particles, alive
    // through the wait below.
    circle.enabled = false;
    sr.enabled = false;

    HandleWeaponPickups(dropRate, 1);
    HandleScore(score);

    yield return new WaitForSeconds(3f);

    Destroy(this.gameObject);
  }

  /// <summary>
  /// Places four copies at the diagonal corners, 0.125 units from the centre, and sends each Init
  /// with its matching diagonal. For example, the copy at (+0.125, +0.125) moves toward (1, 1);
  /// list order ties each copy to its direction.
  /// </summary>
  private void SpawnRegularAsteroids() {
    float offset = 0.125f;
    List<GameObject> newAsteroids = new List<GameObject>();

    newAsteroids.Add(
      Instantiate(asteroids,
        transform.position + new Vector3(offset, offset, 0),
        Quaternion.identity)
    );

    newAsteroids.Add(
      Instantiate(asteroids,
        transform.position + new Vector3(-offset, offset, 0),
        Quaternion.identity)
    );

    newAsteroids.Add(
      Instantiate(asteroids,
        transform.position + new Vector3(offset, -offset, 0),
        Quaternion.identity)
    );

    newAsteroids.Add(
      Instantiate(asteroids,
        transform.position + new Vector3(-offset, -offset, 0),
        Quaternion.identity)
    );

    newAsteroids[0].SendMessage("Init", new Vector3(1, 1, 0));
    newAsteroids[1].SendMessage("Init", new Vector3(-1, 1, 0));
    newAsteroids[2].SendMessage("Init", new Vector3(1, -1, 0));
    newAsteroids[3].SendMessage("Init", new Vector3(-1, -1, 0));
  }

  /// <summary>
  /// Uses the same four-way split as SpawnRegularAsteroids, but with the harmless prefab and a
  /// tighter 0.06 offset.
  /// </summary>
  private void SpawnHarmlessAsteroids() {
    float offset = 0.06f;
    List<GameObject> newAsteroids = new List<GameObject>();

    newAsteroids.Add(
      Instantiate(harmlessAsteroids,
        transform.position + new Vector3(offset, offset, 0),
        Quaternion.identity)
    );

    newAsteroids.Add(
      Instantiate(harmlessAsteroids,
        transform.position + new Vector3(-offset, offset, 0),
        Quaternion.identity)
    );

    newAsteroids.Add(
      Instantiate(harmlessAsteroids,
        transform.position + new Vector3(offset, -offset, 0),
        Quaternion.identity)
    );

    newAsteroids.Add(
      Instantiate(harmlessAsteroids,
        transform.position + new Vector3(-offset, -offset, 0),
        Quaternion.identity)
    );

    newAsteroids[0].SendMessage("Init", new Vector3(1, 1, 0));
    newAsteroids[1].SendMessage("Init", new Vector3(-1, 1, 0));
    newAsteroids[2].SendMessage("Init", new Vector3(1, -1, 0));
    newAsteroids[3].SendMessage("Init", new Vector3(-1, -1, 0));
  }
}
