/*
 * Spawns planet prefabs that fall at a shared speed. InitializeFirstPlanet places one near the
 * bottom with Init value 5. StartSpawningPlanets then adds one higher up every 225 to 250 seconds,
 * passing Init values 2 through 5, and starts the sequence again after the fifth.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlanetSpawner : MonoBehaviour
{
    public bool isSpawning = true;
    
    public List<GameObject> planetsToSpawn = new List<GameObject>();

    public float planetFallSpeed = 0.51f;

    List<GameObject> spawnedPlanets = new List<GameObject>();

    public void InitializeFirstPlanet(float fallSpeed)
    {
        planetFallSpeed = fallSpeed;

        var planet = Instantiate(
                planetsToSpawn[Random.Range(0, planetsToSpawn.Count)], 
                new Vector2(0, Random.Range(0f, 1f)), 
                Quaternion.identity);
        var fallingPlanet = planet.GetComponent<FallingObject>();
        // SendMessage calls Init on the planet's components that define it, passing the number as
        // its argument.
        planet.SendMessage("Init", 5);
        fallingPlanet.speed = planetFallSpeed;

        spawnedPlanets.Add(planet);
    }
    
    public void StartSpawningPlanets()
    {
        StartCoroutine("SpawnNewPlanet");
    }

    IEnumerator SpawnNewPlanet()
    {
        for(int i = 2; i <= 5; i++)
        {
            // isSpawning is checked before each wait, so turning it off during a wait still lets
            // that one planet spawn.
            if(!isSpawning)
            {
                yield break;
            }

            yield return new WaitForSeconds(Random.Range(225f, 250f));
            var planet = Instantiate(
                    planetsToSpawn[Random.Range(0, planetsToSpawn.Count)], 
                    new Vector2(0, Random.Range(2.6f, 2.85f)), Quaternion.identity);
            var fallingPlanet = planet.GetComponent<FallingObject>();
            planet.SendMessage("Init", i);
            fallingPlanet.speed = planetFallSpeed;

            spawnedPlanets.Add(planet);
        }
        StartCoroutine("SpawnNewPlanet");
    }
}
