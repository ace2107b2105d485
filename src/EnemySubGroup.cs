/*
 * Keeps a batch of enemies hidden until its parent EnemyGroup activates them, one per frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Handles a select group of enemies.
/// </summary>
public class EnemySubGroup : MonoBehaviour
{
    [SerializeField]
    private List<Enemy> _enemies = new List<Enemy>();

    public float delay;

    private void Awake()
    {
        _enemies.AddRange(GetComponentsInChildren<Enemy>());

        // A negative delay leaves the enemies active from the start; zero or more hides them.
        if (delay >= 0f)
        {
            _enemies.ForEach(enemy => { enemy.gameObject.SetActive(false); });
        }
    }

    public IEnumerator ActivateEnemySubGroup()
    {
        foreach (Enemy enemy in _enemies)
        {
            // Destroyed enemies are skipped but still cost a frame.
            if (enemy)
            {
                enemy.gameObject.SetActive(true);
            }
            yield return null;
        }
    }

    public List<Enemy> GetEnemies()
    {
        return _enemies;
    }
}
