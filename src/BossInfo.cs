/*
 * Stores one boss to spawn: its name, prefab, spawn point and an optional song. The values can
 * only be read through the getters, and only the spawned flag can be changed after construction.
 */
using UnityEngine;

public class BossInfo
{
    private string name;
    private GameObject bossToSpawn;
    private Vector3 spawnPoint;
    private AudioSource songToPlay;
    public bool spawned { get; set; }

    public BossInfo()
    {
        
    }

    /// <summary>
    /// This constructor leaves songToPlay null, so GetSongToPlay returns null for bosses built this
    /// way.
    /// </summary>
    public BossInfo(string name, GameObject bossToSpawn, Vector3 spawnPoint)
    {
        this.name = name;
        this.bossToSpawn = bossToSpawn;
        this.spawnPoint = spawnPoint;
        this.spawned = false;
    }

    public BossInfo(string name, GameObject bossToSpawn, Vector3 spawnPoint, AudioSource songToPlay)
    {
        this.name = name;
        this.bossToSpawn = bossToSpawn;
        this.spawnPoint = spawnPoint;
        this.songToPlay = songToPlay;
        this.spawned = false;
    }

    public string GetName()
    {
        return this.name;
    }

    public GameObject GetBossToSpawn()
    {
        return this.bossToSpawn;
    }

    public Vector3 GetSpawnPoint()
    {
        return this.spawnPoint;
    }

    public AudioSource GetSongToPlay()
    {
        return this.songToPlay;
    }
}
