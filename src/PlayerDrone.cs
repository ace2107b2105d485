/*
 * A drone that tracks enemies inside its trigger area. Enter and exit events add and remove
 * enemies, resolving DamageRelay colliders to the enemy they relay to. Each Update drops destroyed
 * entries, retargets the closest enemy, places the reticle on it, and turns the drone toward it or
 * toward the default target. PlayerDronesManager reads the target and shoot points to fire.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public class PlayerDrone : MonoBehaviour
{
	[SerializeField]
	private List<Enemy> _enemies = new List<Enemy>();
	[SerializeField]
	private Enemy _currentTarget;
	[SerializeField]
	private Transform _defaultTarget;

	[SerializeField]
	private GameObject _droneReticle;

	private PlayerShootPoints _playerShootPoints;
	
    void Start()
    {
		_playerShootPoints = GetComponent<PlayerShootPoints>();
		// The drone hides itself right after caching, and stays hidden until PlayerDronesManager
		// activates it.
		gameObject.SetActive(false);
    }

	void OnTriggerEnter2D(Collider2D other) {
		if(Enemy.ENEMY_TAG.Equals(other.tag)) {
			Enemy enemy = this.GetEnemyFromCollider2D(other);
			if (enemy) {
				// An enemy with two detecting colliders is added twice, and each exit removes only
				// one entry.
				_enemies.Add(enemy);
				if(_currentTarget == null) {
					_currentTarget = enemy;
				}
			}
		}
	}

	void OnTriggerExit2D(Collider2D other) {
		if(Enemy.ENEMY_TAG.Equals(other.tag)) {
			Enemy enemy = this.GetEnemyFromCollider2D(other);
			if (enemy) {
				_enemies.Remove(enemy);
				if(_currentTarget == enemy) {
					_currentTarget = null;
				}
			}
		}
	}

    private Enemy GetEnemyFromCollider2D(Collider2D collider2D)
    {
        Enemy enemy = collider2D.GetComponent<Enemy>();
        if (enemy)
        {
            return enemy;
        }
        else
        {
            DamageRelay damageRelay = collider2D.GetComponent<DamageRelay>();

            // A DamageRelay makes a part's collider count as its owning enemy.
            return damageRelay ? damageRelay.relayTo : null;
        }
    }

	public PlayerShootPoints GetPlayerShootPoints() {
		return _playerShootPoints;
	}

	public Transform GetTargetTransform() {
		if (_currentTarget) {
			return _currentTarget.GetEnemyTarget();
		} else {
			return null;
		}
	}
	
    void Update()
    {
		if (_enemies.Count > 0) {
			// clean out the enemy list
			_enemies = _enemies.Where(enemy => enemy != null).ToList();
			if(_enemies.Count > 0) {
				// make sure we are always targeting the closest enemy that entered our detection zone
				_currentTarget = Utilities.GetClosestEnemy(_enemies, gameObject.transform);
			}
			if (_currentTarget) {
				SetAndEnableReticle();
			} else {
				DisableReticle();
			}
		} else {
			DisableReticle();
		}
		// With no target the drone faces _defaultTarget instead.
		transform.LookAt2D(_currentTarget != null ? _currentTarget.GetEnemyTarget().transform : _defaultTarget);
    }

	private void SetAndEnableReticle() {
		if (_droneReticle && _currentTarget != null) {
			_droneReticle.transform.position = _currentTarget.GetEnemyTarget().transform.position;
			_droneReticle.SetActive(true);
		} else {
			DisableReticle();
		}
	}

	private void DisableReticle() {
		if (_droneReticle) {
			_droneReticle.SetActive(false);
		}
	}
}
