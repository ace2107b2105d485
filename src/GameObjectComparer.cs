/*
 * Orders GameObjects by name using ordinal, case-sensitive string comparison.
 */
using System.Collections.Generic;using UnityEngine;

public class GameObjectComparer : IComparer<GameObject>
{
    public int Compare(GameObject x, GameObject y)
    {
        return string.Compare(x.name, y.name, System.StringComparison.Ordinal);
    }
}
