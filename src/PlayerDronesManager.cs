/*
 * A special ability that spends energy to switch on one random inactive drone. It also fires from
 * every active drone and takes bullets back. FireDroneShot spawns one pooled bullet per shoot
 * point of each drone and aims it at that drone's current target. ReleaseBullet hands a returning
 * bullet to the drone pools.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using CandyCoded;

public class PlayerDronesManager : SpecialAbility
{
	[SerializeField]
	private List<PlayerDrone> _playerDrones;

	[SerializeField]
	private UnityEvent _onActivate;

	public void ActivateDrone()
	{
		// Only drones that are currently off can be chosen; with all drones on, nothing happens
		// and _onActivate is not raised.
		var inactiveDrones = _playerDrones.Where(playerDrone => !playerDrone.isActiveAndEnabled).ToList();
		if (inactiveDrones.Count > 0)
		{
			inactiveDrones.Random().gameObject.SetActive(true);
			_onActivate.Invoke();
		}
	}

	public void DisableAllDrones()
	{
		foreach(PlayerDrone playerDrone in _playerDrones) {
			playerDrone.gameObject.SetActive(false);
		}
	}

	public override void UseSpecial()
	{
        var inactiveDrones = _playerDrones.Where(playerDrone => !playerDrone.isActiveAndEnabled).ToList();
        // Checking for inactive drones before paying keeps energy from being spent when every
        // drone is already active.
        if (CanUseSpecial() && inactiveDrones.Count > 0)
        {
            DecrementEnergy();
            ResetSpecialTimer();
            ActivateDrone();
        }
	}

	public void FireDroneShot() {
		var activeDrones = _playerDrones.Where(playerDrone => playerDrone.isActiveAndEnabled).ToList();
		for(int i = 0; i < activeDrones.Count; i++) {
			var target = activeDrones[i].GetTargetTransform();
			var playerShootPoints = activeDrones[i].GetPlayerShootPoints();
			
			foreach (PlayerShotGroup shootGroup in playerShootPoints._shotGroups)
			{
				foreach (Transform shootPoint in shootGroup._shootPoints)
				{
					// target may be null; PlayerDroneBullet then releases the bullet immediately
					// instead of moving it.
					playerShootPoints.PlayerBulletPoolReference.Spawn(shootPoint.position, Quaternion.identity).GetComponent<PlayerDroneBullet>().FireBullet(target);
				}
			}
		}
	}

	public void ReleaseBullet(GameObject toRelease) {
		foreach (PlayerDrone playerDrone in _playerDrones)
		{
			var playerShootPoints = playerDrone.GetPlayerShootPoints();
			foreach (PlayerShotGroup shootGroup in playerShootPoints._shotGroups)
			{
				foreach (Transform shootPoint in shootGroup._shootPoints)
				{
					// The bullet does not record which drone fired it, so every drone's pool is
					// asked to release it.
					playerShootPoints.PlayerBulletPoolReference.Release(toRelease);
				}
			}
		}
	}

	public void DeletePools() {
	}
}
