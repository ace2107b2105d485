using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PlayerShotGroup : MonoBehaviour
{
    public float damagePerShot;
    public List<Transform> _shootPoints { get; private set; } = new List<Transform>();

    void Awake()
    {
        _shootPoints = GetComponentsInChildren<Transform>().ToList();
        // GetComponentsInChildren includes this object's own transform first, which is not a shoot
        // point.
        _shootPoints.RemoveAt(0); // this shot group itself is also a transform, so it's usually first in the array
    }
}
