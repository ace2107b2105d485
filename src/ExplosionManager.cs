/*
 * Spawns bursts of tinted explosion sprites. Each SpawnExplosion overload packs its arguments into
 * an ExplosionInfo and starts a coroutine that repeats a cycle: a large explosion, a random pause,
 * then a small one, each at a random point near the centre. An optional test loop fires a burst at
 * the origin every three seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ExplosionManager : MonoBehaviour
{
    public List<OneOffSprite> explosions;
    public List<OneOffSprite> smallExplosions;
    public bool testExplosion;
    public int testExplosionNumber;

    private Color color;
    private GameObject camera;

    private void Start()
    {
        camera = GameObject.FindGameObjectWithTag("MainCamera");

        if (testExplosion)
        {
            // Starting the coroutine by name lets the loop restart itself by the same name.
            StartCoroutine("TestExplosions");
        }
    }

    private IEnumerator TestExplosions()
    {
        yield return new WaitForSeconds(3f);
        SpawnExplosion(Vector3.zero, 7, 0.2f, Color.white, testExplosionNumber);

        // Each pass schedules a fresh instance, so the test burst repeats for as long as this
        // component runs.
        StartCoroutine("TestExplosions");
    }

    public void SpawnExplosion(Vector3 position, int numberOfExplosions, float range)
    {
        ExplosionInfo explosionInfo = new ExplosionInfo(position, numberOfExplosions, range);
        // The string overload of StartCoroutine passes a single argument, which is why the
        // parameters travel together in one ExplosionInfo.
        StartCoroutine("SpawnExplosions", explosionInfo);
    }

    public void SpawnExplosion(Vector3 position, int numberOfExplosions, float range, Color color)
    {
        ExplosionInfo explosionInfo = new ExplosionInfo(position, numberOfExplosions, range, color);
        StartCoroutine("SpawnExplosions", explosionInfo);
    }

    public void SpawnExplosion(Vector3 position, int numberOfExplosions, float range, Color color, int explosionToSpawn)
    {
        ExplosionInfo explosionInfo = new ExplosionInfo(position, numberOfExplosions, range, color, explosionToSpawn);
        StartCoroutine("SpawnExplosions", explosionInfo);
    }

    private IEnumerator SpawnExplosions(ExplosionInfo explosionInfo)
    {
        for (int i = 0; i < explosionInfo.GetNumberOfExplosions(); i++)
        {
            // A fixed index must be valid for explosions; -1 picks uniformly among all the large
            // prefabs.
            int explosionNumber = explosionInfo.GetExplosionToSpawn() != -1 ? explosionInfo.GetExplosionToSpawn() : Random.Range(0, explosions.Count);
            var explosion = Instantiate(explosions[explosionNumber], explosionInfo.GetPositionWithinRange(), Quaternion.identity);
            explosion.SetColor(explosionInfo.GetColor());

            // Example: 7 explosions give 7 large and 7 small sprites spread over roughly 0.7 to
            // 3.5 s.
            yield return new WaitForSeconds(Random.Range(0.1f, 0.5f));

            var smallExplosion = Instantiate(smallExplosions[Random.Range(0, smallExplosions.Count)], explosionInfo.GetPositionWithinRange(), Quaternion.identity);
            smallExplosion.SetColor(explosionInfo.GetColor());
        }
    }
}
