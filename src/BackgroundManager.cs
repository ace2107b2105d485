/*
 * Spawns one randomly chosen background prefab at start and hands it this object's planet and
 * debris spawners.
 */
using System.Collections.Generic;
using UnityEngine;

public class BackgroundManager : MonoBehaviour
{
    public List<GameObject> scrollingBackgrounds = new List<GameObject>();
    DebrisSpawner debrisSpawner;
    PlanetSpawner planetSpawner;
    ScrollingBackground currentBackground;

    void Start()
    {
        debrisSpawner = GetComponent<DebrisSpawner>();
        planetSpawner = GetComponent<PlanetSpawner>();

        // Integer Random.Range excludes its max, so with 3 prefabs the index is 0, 1 or 2.
        currentBackground = Instantiate(scrollingBackgrounds[Random.Range(0, scrollingBackgrounds.Count)]).GetComponent<ScrollingBackground>();
        currentBackground.InitializePlanets(planetSpawner, debrisSpawner);
    }
}
