/*
 * Collects the child shot groups and builds a bullet pool that persists across scenes.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CandyCoded;

public class PlayerShootPoints : MonoBehaviour
{
    /// <summary>
    /// Shot groups are indexed by power level in PlayerShotManager, so their child order matters.
    /// </summary>
    public List<PlayerShotGroup> _shotGroups { get; private set; } = new List<PlayerShotGroup>();
    public GameObjectPoolReference PlayerBulletPoolReference;

    void Awake()
    {
        _shotGroups = GetComponentsInChildren<PlayerShotGroup>().ToList();
        PopulateObjectPools();
    }

    private void PopulateObjectPools()
    {
        var poolName = $"{gameObject.name} Pool";
        // The pool is looked up by name, e.g. "Gun Pool" for an object named "Gun". It is
        // populated only when no object with that name exists yet.
        if (GameObject.Find(poolName) == null)
        {
			PlayerBulletPoolReference.parentTransform = new GameObject(poolName).transform;
            PlayerBulletPoolReference.Populate();
            // The pool root survives scene loads, which is why the name check above stops a second
            // copy after a reload.
            DontDestroyOnLoad(PlayerBulletPoolReference.parentTransform.gameObject);
        }
    }
}
