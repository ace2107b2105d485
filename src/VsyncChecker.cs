/*
 * On Awake, turns vertical sync on at one per frame if it is off.
 */
using UnityEngine;

public class VsyncChecker : MonoBehaviour
{
  void Awake()
  {
    if (QualitySettings.vSyncCount <= 0)
    {
      QualitySettings.vSyncCount = 1;
    }
  }
}
