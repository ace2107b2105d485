/*
 * Spawns the deathComet prefab once, at a fixed scene position, on Start.
 */
using UnityEngine;

public class DeathCometManager : Enemy
{
    public GameObject deathComet;

    void Start()
    {
        Instantiate(deathComet, new Vector3(1.889f, 1.946f, 0), Quaternion.identity);
    }
}
