/*
 * Holds a pool of optional encounters, each of which is spawned at most once. PlayRandomEncounter
 * rolls a random entry against its chance and returns its index or -1, and GetEncounter spawns and
 * removes that index. GetNextEncounter spawns and removes a random entry without a roll.
 */
using System.Collections.Generic;
using UnityEngine;

public class RandomEncounterManager : MonoBehaviour
{
  public AudioSource warning;
  public GameObject asteroidHandler;

  private List<RandomEncounterInfo> encountersList = new List<RandomEncounterInfo>();

  void Start()
  {
    GenerateEncountersList();
  }

  public int GetEncountersRemaining() {
    return encountersList.Count;
  }

  public void PlayWarning() {
    if (encountersList.Count > 0) {
      warning.Play();
    }
  }

  public int PlayRandomEncounter() {
    if (encountersList.Count > 0) {
      int randomIndex = GetRandomEncounterIndex();

      // Random.Range(0, 100) yields 0 to 99, so a chance of 5 passes only for values 0 to 4,
      // exactly 5%.
      if (Random.Range(0, 100) < encountersList[randomIndex].chance) {
        return randomIndex;
      }
    }

    return -1;
  }

  public GameObject GetEncounter(int i) {
    if (encountersList.Count <= 0) {
      return null;
    }

    // The index has to come from the list as it stands now, since each removal shifts later
    // entries down.
    GameObject spawned = SpawnEncounter(encountersList[i].encounter);

    encountersList.Remove(encountersList[i]);

    return spawned;
  }

  public GameObject GetNextEncounter() {
    if (encountersList.Count <= 0) {
      return null;
    }

    int randomIndex = GetRandomEncounterIndex();

    GameObject spawned = SpawnEncounter(encountersList[randomIndex].encounter);

    encountersList.Remove(encountersList[randomIndex]);

    return spawned;
  }

  private int GetRandomEncounterIndex() {
    return Random.Range(0, encountersList.Count);
  }

  private GameObject SpawnEncounter(GameObject toSpawn) {
    // Encounters appear at the world origin with no rotation.
    return Instantiate(
      toSpawn,
      Vector3.zero,
      Quaternion.identity
    );
  }

  private void GenerateEncountersList() {
    // The pool starts with the asteroid field alone, at a 5% chance.
    encountersList.Add(
      new RandomEncounterInfo(asteroidHandler, 5)
    );
  }
}
