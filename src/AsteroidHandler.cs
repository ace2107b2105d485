/*
 * Runs one asteroid-field encounter and then removes itself. Start picks a shared downward drift
 * direction, shows the warning text, and starts the audio fade-in and the spawning coroutine.
 * AsteroidField spawns waves from the side opposite the drift, ends spawning and hands off to
 * FadeOutAudio, which silences both sources and destroys the object. Every asteroid, including the
 * optional special one, gets the same direction through Init.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AsteroidHandler : MonoBehaviour
{
  public GameObject asteroid, bigAsteroid, harmlessAsteroid, specialAsteroid;

  private Vector3 direction,
  spawnLeftVector = new Vector3(-3f, 1.5f, 0),
  spawnRightVector = new Vector3(3f, 1.5f, 0);

  private AudioSource[] audio;
  private GameObject camera;

  private bool spawningAsteroids = true;

  void Start()
  {
    audio = GetComponents<AudioSource>();
    camera = GameObject.FindGameObjectWithTag("MainCamera");

    // The x part has a magnitude of 0.5 to 1 with a coin-flip sign, and y lies between -0.5 and
    // -0.75, so asteroids always drift downward and sideways.
    float randomDirectionX = Random.Range(0.5f, 1f);

    if (Random.Range(0, 2) == 0) {
      randomDirectionX = -randomDirectionX;
    }

    direction = new Vector3(
      randomDirectionX,
      Random.Range(-0.5f, -0.75f),
      0f
    );

    DisplayAsteroidWarning();

    StartCoroutine("FadeInAudio");
    StartCoroutine("AsteroidField");
  }

  private void DisplayAsteroidWarning() {
    BossWarning bossWarning = FindObjectOfType<BossWarning>();

    bossWarning.StartDisplayEncounterWarning("Asteroid Field Approaching...");
  }

  private IEnumerator FadeInAudio()
  {
    // Raises the first source by 0.01 every 0.2 s until it reaches 0.2, about four seconds, then
    // starts the second source and fades it in the same way. The object therefore needs at least
    // two AudioSources.
    while (audio[0].volume < 0.2f) {
      audio[0].volume += 0.01f;

      yield return new WaitForSeconds(0.2f);
    }

    yield return new WaitForSeconds(0.5f);

    audio[1].Play();

    while (audio[1].volume < 0.2f) {
      audio[1].volume += 0.01f;

      yield return new WaitForSeconds(0.2f);
    }
  }

  private IEnumerator FadeOutAudio()
  {
    // Fades out in the reverse order at twice the speed, then destroys this handler once both
    // sources are silent.
    while (audio[1].volume > 0) {
      audio[1].volume -= 0.01f;

      yield return new WaitForSeconds(0.1f);
    }

    while (audio[0].volume > 0) {
      audio[0].volume -= 0.01f;

      yield return new WaitForSeconds(0.1f);
    }

    yield return new WaitForSeconds(0.5f);

    Destroy(this.gameObject);
  }

  private IEnumerator AsteroidField()
  {
    yield return new WaitForSeconds(3f);

    // Gives 80 to 119 spawn rounds, since the integer upper bound is exclusive; at 0.1 to 0.3 s
    // per round the field lasts roughly 8 to 36 seconds.
    int numberOfAsteroids = Random.Range(80, 120);
    int numberOfBigAsteroids = 0;

    Vector3 spawnPoint = spawnRightVector;
    float difference = 1;

    // Rightward drift spawns from the left point and flips difference to -1. The x offset of -3 to
    // 5 then becomes -5 to 3, mirroring the spread for that side.
    if (direction.x > 0f) {
      spawnPoint = spawnLeftVector;
      difference = -difference;
    }

    StartCoroutine("HandleShaking");

    if (specialAsteroid) {
      StartCoroutine(
        "SpawnSpecialAsteroid",
        spawnPoint + new Vector3(
          difference * Random.Range(0, 2f),
          Random.Range(0.5f, 0),
          0
        )
      );
    }

    for (int i = 0; i < numberOfAsteroids; i++)
    {
        // Each round adds one harmful and one harmless asteroid at independent random offsets.
        // Random.Range(0.5f, 0) still returns a value between 0 and 0.5.
        GameObject currentAsteroid = Instantiate(
          asteroid,
          spawnPoint + new Vector3(
            difference * Random.Range(-3f, 5f),
            Random.Range(0.5f, 0),
            0
          ),
          Quaternion.identity
        );

        GameObject currentHarmlessAsteroid = Instantiate(
          harmlessAsteroid,
          spawnPoint + new Vector3(
            difference * Random.Range(-3f, 5f),
            Random.Range(0.5f, 0),
            0
          ),
          Quaternion.identity
        );

        currentAsteroid.GetComponent<Asteroid>().Init(direction);
        currentHarmlessAsteroid.GetComponent<Asteroid>().Init(direction);

        // Random.Range(0, 101) yields 0 to 100, and 11 of those 101 values are at most 10. Each
        // round therefore has about an 11% chance of a big asteroid, with no more than two per
        // field.
        if (Random.Range(0, 100 + 1) <= 10 && numberOfBigAsteroids < 2) {
          GameObject currentBigAsteroid = Instantiate(
            bigAsteroid,
            spawnPoint + new Vector3(
              difference * Random.Range(-3f, 5f),
              Random.Range(0.5f, 0),
              0
            ),
            Quaternion.identity
          );

          currentBigAsteroid.GetComponent<Asteroid>().Init(direction);

          numberOfBigAsteroids++;
        }

        yield return new WaitForSeconds(Random.Range(0.1f, 0.3f));
    }

    // Waits five more seconds after the last round before clearing spawningAsteroids and starting
    // the fade-out.
    yield return new WaitForSeconds(5f);

    spawningAsteroids = false;

    StartCoroutine("FadeOutAudio");
  }

  /// <summary>
  /// Delays the single special asteroid by 4 to 15 s; the caller fixes its spawn point 0 to 2 units
  /// from the side point along difference.
  /// </summary>
  private IEnumerator SpawnSpecialAsteroid(Vector3 spawnPoint) {
    yield return new WaitForSeconds(Random.Range(4f, 15f));

    GameObject spawned = Instantiate(
      specialAsteroid,
      spawnPoint,
      Quaternion.identity
    );

    spawned.GetComponent<Asteroid>().Init(direction);
  }

  private IEnumerator HandleShaking()
  {
    while (spawningAsteroids) {
      yield return new WaitForSeconds(1f);
    }
  }

  void Update()
  {
  }
}
