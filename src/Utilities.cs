/*
 * Returns the enemy nearest the target by 2D distance, skipping null or destroyed entries, or null
 * when none remain.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Utilities
{
    public static Enemy GetClosestEnemy(List<Enemy> list, Transform target)
    {
        return list.Where(enemy => enemy != null).ToList().OrderBy(enemy =>
        Vector2.Distance(target.position, enemy.transform.position)).ToList().FirstOrDefault();
    }
}
