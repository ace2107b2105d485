/*
 * Pairs an encounter prefab with a chance that RandomEncounterManager reads as a percentage from 0
 * to 100.
 */
using UnityEngine;

public class RandomEncounterInfo
{
  public GameObject encounter {get; set;}
  public float chance {get; set;}

  public RandomEncounterInfo(GameObject encounter, float chance) {
    this.encounter = encounter;
    this.chance = chance;
  }
}
