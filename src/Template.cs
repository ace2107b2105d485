/*
 * Scene-script skeleton with enemy prefab fields, a space-bug spawner and a killAll helper. Start
 * and Update are empty, and nothing in this class starts the spawner or calls killAll.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Template : MonoBehaviour
{
    public GameObject spaceBug1;
    public GameObject spaceBug2;
    public GameObject cyclops1;
    public GameObject cyclops2;
    public GameObject squid;
    public GameObject donut;
    public Vector3[] spawnPoints;

    private bool sceneEnd;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    IEnumerator SpawnSpaceBug()
    {
        while (!sceneEnd)
        {
            yield return new WaitForSeconds(Random.Range(3f, 4f));
            // The int overload excludes the maximum: 2 to 4 bugs every 3 to 4 seconds until
            // sceneEnd is set.
            float spaceBugNumber = Random.Range(2, 5);
            for (int i = 0; i < spaceBugNumber; i++)
            {
                if (!sceneEnd)
                {
                    Vector2 aSpawnPoint1 = new Vector2(Random.Range(-1.5f, 1.5f), Random.Range(2f, 6f));
                    GameObject spawnedEnemy = Instantiate(spaceBug1, aSpawnPoint1, Quaternion.identity);
                }
            }
        }
    }

    void killAll()
    {
        var allEnemies = GameObject.FindGameObjectsWithTag("Enemy");
        foreach (var enemy in allEnemies)
        {
            // Sends Damage with the int 100 to every Enemy-tagged object that exists at the time
            // of the call.
            enemy.SendMessage("Damage", 100);
        }
    }
}
