/*
 * Counts upgrade points toward the thresholds in pointsToLevel, updating the meter and the "L"
 * label and telling the Player on each level-up.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerLevelManager : MonoBehaviour
{
	public enum Weapons{ChargeShot, HoningMissile, Drones};

	public List<int> pointsToLevel = new List<int>();
	public int currentPoints;
	public int currentLevel;

	public Image levelMeterFill;
	public Text text;
	Player player;

	void Start () {
	}
	
	public void HandlePlayerUpgrade()
	{
		currentPoints++;

		// With pointsToLevel [3, 5] at level 0, the third point fills the meter to 3/3 = 1. The
		// level-up then resets points, shows "L1" and empties the meter. Once the level equals the
		// list length, points still count but the meter and level stay put.
		if(currentLevel < pointsToLevel.Count)
		{
			levelMeterFill.fillAmount = (float)currentPoints / pointsToLevel[currentLevel];
		}

		if (PlayerLeveledUp())
		{
			currentPoints = 0;
			currentLevel++;
			text.text = "L" + currentLevel.ToString();

			if (currentLevel < pointsToLevel.Count)
			{
				levelMeterFill.fillAmount = 0f;
			}
			
			GetPlayer().LevelUp(currentLevel);
		}
	}

	bool PlayerLeveledUp() 
	{
		if (currentLevel == pointsToLevel.Count)
			return false;
		return currentPoints >= pointsToLevel[currentLevel];
	}

	Player GetPlayer()
	{
		if (player == null)
		{
			player = FindObjectOfType<Player>();
		}
		return player;
	}
}
