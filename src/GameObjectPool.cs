/*
 * Instantiates random prefabs at random positions as children of this object. Every spawned object
 * goes into one list, which ClearPool destroys and empties.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameObjectPool : MonoBehaviour
{
    private List<GameObject> pool = new List<GameObject>();

    public GameObject prefab;

    public List<GameObject> SpawnPrefabs(
        int numberToSpawn, 
        List<GameObject> prefabs, 
        List<Vector3> spawnPositions)
    {
        List<GameObject> newGameObjects = new List<GameObject>();
        for(int i = 0; i < numberToSpawn; i++)
        {
            // The integer Random.Range excludes its upper bound, so every index can be picked. An
            // empty list throws when indexed.
            var newGameObject = Instantiate(
                    prefabs[Random.Range(0, prefabs.Count)], 
                    spawnPositions[Random.Range(0, spawnPositions.Count)], 
                    Quaternion.identity);

            newGameObject.transform.parent = this.transform;

            newGameObjects.Add(newGameObject);
        }
        pool.AddRange(newGameObjects);
        
        return newGameObjects;
    }

    public void ClearPool()
    {
        pool.ForEach(poolObject => {
            Destroy(poolObject);
        });
        pool.Clear();
    }

    public List<GameObject> GetAllObjectsInPool()
    {
        // Returns the live list, so callers see and can change the pool itself.
        return pool;
    }

}
