/*
 * Fires the player's main shot. Each call spawns pooled bullets at the shoot points of the shot
 * group for the current level, on every active PlayerShootPoints child. Returned bullets are
 * released into every pool. ToggleFocusShot swaps between the focus shot objects and those hidden
 * while focusing.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PlayerShotManager : MonoBehaviour
{
    public int level;
    public const int MaxLevel = 5;

    private List<PlayerShootPoints> _playerShootPoints = new List<PlayerShootPoints>();
    private Player _player;

    [SerializeField]
    private List<GameObject> _focusShots;

    [SerializeField]
    private List<GameObject> _disabledWhileFocused;

    void Awake()
    {
        _playerShootPoints = GetComponentsInChildren<PlayerShootPoints>().ToList();
        _player = FindObjectOfType<Player>();
        // Focus shots start disabled; only ToggleFocusShot(true) turns them on.
        ActivateDeactivateShot(_focusShots, false);
    }

    public void FireShot()
    {
        SpawnBulletFromPool();
    }

    private void SpawnBulletFromPool()
    {
        if(!_player)
        {
            _player = FindObjectOfType<Player>();
        }

        _playerShootPoints.Where(playerShootPoint => playerShootPoint.isActiveAndEnabled).ToList().ForEach(playerShootPoint => {
            // Levels above MaxLevel are capped, e.g. level 7 becomes 5. Index 5 then needs at
            // least six shot groups; negative levels are not capped.
            var realLevel = level > MaxLevel ? MaxLevel : level;

            var damage = playerShootPoint._shotGroups[realLevel].damagePerShot;
            // Each spawned bullet inherits its group's damagePerShot before it hits anything.
            playerShootPoint._shotGroups[realLevel]._shootPoints.ForEach(point => playerShootPoint.PlayerBulletPoolReference.Spawn(point.position, playerShootPoint.PlayerBulletPoolReference.prefab.transform.rotation).GetComponent<PlayerBullet>().damage = damage);
        });
    }

    public void ReleaseBullet(GameObject bullet)
    {
        // Bullets do not record their pool, so the release is passed to every pool.
        _playerShootPoints.ForEach(_playerShootPoint => _playerShootPoint.PlayerBulletPoolReference.Destroy(bullet));
    }

    public void ToggleFocusShot(bool isFocusing)
    {
        if (isFocusing) {
            ActivateDeactivateShot(_focusShots, true);
            ActivateDeactivateShot(_disabledWhileFocused, false);
        } else {
            ActivateDeactivateShot(_focusShots, false);
            ActivateDeactivateShot(_disabledWhileFocused, true);
        }
    }

    private void ActivateDeactivateShot(List<GameObject> shots, bool isActive) {
        foreach(GameObject shot in shots) {
            shot.SetActive(isActive);
        }
    }
}
