using UnityEngine;

/// <summary>
/// Tracks special-ability energy and a short cooldown. A use needs enough energy and at least 0.25
/// s since the last use, then pays the cost and restarts the timer. Subclasses override UseSpecial
/// to add their effect.
/// </summary>
public class SpecialAbility : MonoBehaviour
{
	[SerializeField]
	private float _currentEnergy;
	[SerializeField]
	private float _energyCost;
	public const float ENERGY_MAX = 100.0f;
	private float _specialTimerMax = 0.25f;
	private float _specialTimer;
	protected EnergyBarUI _energyBarUI;

	void Awake() {
		_energyBarUI = FindObjectOfType<EnergyBarUI>();
	}

    void Start()
    {
		// Energy starts full on Start.
		_currentEnergy = ENERGY_MAX;
    }

    void Update()
    {
        IncrementSpecialTimer();
    }

	public virtual void UseSpecial() {
		if (CanUseSpecial()) {
			DecrementEnergy();
			ResetSpecialTimer();
		}
	}

	private void UpdateSpecialAbilityUI() {
		_energyBarUI.UpdateEnergyBar(_currentEnergy, ENERGY_MAX);
	}

	protected virtual void DecrementEnergy() {
		_currentEnergy -= _energyCost;
		if (_currentEnergy < 0) {
			// Energy floors at 0 rather than going negative.
			_currentEnergy = 0;
		}
		// Only spending refreshes the energy bar; IncrementEnergy does not.
		UpdateSpecialAbilityUI();
	}

	public virtual void IncrementEnergy(float amount) {
		_currentEnergy += amount;
		// Gains cap at ENERGY_MAX, e.g. 95 + 10 gives 100.
		if (_currentEnergy > ENERGY_MAX) {
			_currentEnergy = ENERGY_MAX;
		}   
	}

	private void IncrementSpecialTimer() {
		// The timer stops counting once it reaches the 0.25 s cooldown.
		if ( _specialTimer < _specialTimerMax ) {
			_specialTimer += Time.deltaTime;
		}
	}

	protected void ResetSpecialTimer() {
		_specialTimer = 0.0f;
	}

	protected bool CanUseSpecial() {
		// Both checks must hold, e.g. 25 energy against a cost of 30 fails even when the cooldown
		// has passed.
		return _currentEnergy >= _energyCost && _specialTimer >= _specialTimerMax;
	}

	public float GetCurrentEnergy() {
		return _currentEnergy;
	}
}
