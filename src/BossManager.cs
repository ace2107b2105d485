/*
 * Chooses and instantiates boss prefabs in rising difficulty tiers and controls the boss music.
 * Config sets how many bosses come from the easy and medium tiers, and Start builds the tier lists
 * that GetNextBoss relies on. GetNextBoss works out the tier from the running spawn count, then
 * picks a random boss in that tier that has not spawned yet. Once every boss in a tier has
 * spawned, their flags are cleared so that tier can repeat. The music methods record which source
 * is playing so the fade coroutine acts on that track.
 */
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.Serialization;
using System.Linq;
using System.Collections.Generic;
using System;
using System.Collections;

public class BossManager : MonoBehaviour
{

	[FormerlySerializedAs("Buddy"), CanBeNull]
	public GameObject buddy;

	[FormerlySerializedAs("Ogre"), CanBeNull]
	public GameObject ogre;

	[FormerlySerializedAs("Vaktern"), CanBeNull]
	public GameObject vaktern;

	[FormerlySerializedAs("Calamaro"), CanBeNull]
	public GameObject calamaro;

	[FormerlySerializedAs("Gojin"), CanBeNull]
	public GameObject gojin;

	[FormerlySerializedAs("Fel"), CanBeNull]
	public GameObject fel;

	[FormerlySerializedAs("DeathComet"), CanBeNull]
	public GameObject deathComet;

	[FormerlySerializedAs("TheHive"), CanBeNull]
	public GameObject theHive;

	/// <summary>
	/// Maps tier index (0 easy, 1 medium, 2 hard) to that tier's bosses and their per-boss spawn
	/// flags.
	/// </summary>
	private Dictionary<int, List<BossInfo>> bossList = new Dictionary<int, List<BossInfo>> ();

	public AudioSource bossMusic;
	public AudioSource shortShaftTransition;

	public AudioSource customTrack;

	public List<AudioSource> bossMusicList;

	private int easyBossesToSpawn;
	private int medBossesToSpawn;
	private int hardBossesToSpawn;

	private int bossesSpawnedTotal;

	private BossWarning _bossWarning;
	private AudioSource currentBossTrack;

	/// <summary>
	/// If this is never called, all three counts stay zero, so GetDifficulty returns the hard tier
	/// from the first spawn.
	/// </summary>
	public void Config(BossConfig bossConfig)
	{
		easyBossesToSpawn = bossConfig.easyBossesToSpawn;
		medBossesToSpawn = bossConfig.medBossesToSpawn;
		hardBossesToSpawn = bossConfig.hardBossesToSpawn;
	}

	// Use this for initialization
	private void Start ()
	{
		_bossWarning = GetComponentInChildren<BossWarning> ();


		List<BossInfo> easyBossList = new List<BossInfo> ();
		List<BossInfo> medBossList = new List<BossInfo> ();
		List<BossInfo> hardBossList = new List<BossInfo> ();

		easyBossList.Add (new BossInfo ("buddy", buddy, Vector3.zero));
		easyBossList.Add (new BossInfo ("ogre", ogre, new Vector3 (0, .75f, 0)));
		easyBossList.Add (new BossInfo ("vaktern", vaktern, new Vector3 (0, 0, 0)));

		medBossList.Add (new BossInfo ("calamaro", calamaro, new Vector3 (0, 1.8f, 0)));
		medBossList.Add (new BossInfo ("gojin", gojin, new Vector3 (0, .6f, 0)));
		medBossList.Add (new BossInfo ("fel", fel, new Vector3 (0, .45f, 0)));

		hardBossList.Add (new BossInfo ("deathComet", deathComet, Vector3.zero));
		hardBossList.Add (new BossInfo ("theHive", theHive, new Vector3 (0, 2.5f, 0)));

		bossList.Add (0, easyBossList);
		bossList.Add (1, medBossList);
		bossList.Add (2, hardBossList);
	}

	public void PlayBossTransition ()
	{
		_bossWarning.StartBossWarning ();
		shortShaftTransition.Play ();
	}

	public void PlayBossMusic ()
	{
		bossMusic.loop = true;
		bossMusic.volume = .25f;
		bossMusic.Play ();

		currentBossTrack = bossMusic;

	}

	public void PlayBossMusic (AudioClip audioClip, float volume = .25f)
	{
		customTrack.clip = audioClip;
		customTrack.loop = true;
		customTrack.volume = volume;
		customTrack.Play ();

		currentBossTrack = customTrack;
	}

	public void StartFadeOutBossMusic ()
	{
		// The coroutine is started by name, so the string must match the method below.
		StartCoroutine ("FadeOutBossMusic");
	}

	private IEnumerator FadeOutBossMusic ()
	{
		// The volume goes from 0.25 (0.1 × 2.5, the default play volume) toward zero in steps of
		// 0.02 × 0.1. The wait is shorter than a frame, so each step takes about one frame.
		for (float i = 2.5f; i >= 0; i -= 0.02f) {
			// set volume
			currentBossTrack.volume = 0.1f * i;
			yield return new WaitForSeconds (0.0025f);
		}
		currentBossTrack.Stop ();
	}


	public GameObject GetNextBoss ()
	{
		int currentDifficult = GetDifficulty ();
		List<BossInfo> listOfUnspawnedBosses = GetListOfUnspawnedBosses (currentDifficult);

		// Once every boss in the tier is flagged as spawned, the tier is reset and the list is
		// rebuilt, so it is not empty when picking.
		if (listOfUnspawnedBosses.Count <= 0) {
			ResetBossesSpawned (currentDifficult);

			listOfUnspawnedBosses = GetListOfUnspawnedBosses (currentDifficult);
		}

		return GetNextBoss (listOfUnspawnedBosses);
	}

	/// <summary>
	/// Tiers follow the total spawned count. For example, with easy=2 and medium=3, totals 0–1 give
	/// tier 0, totals 2–4 give tier 1, and 5 or more give tier 2.
	/// </summary>
	private int GetDifficulty ()
	{
		if (bossesSpawnedTotal < easyBossesToSpawn) {
			return 0;
		} else if ((bossesSpawnedTotal - easyBossesToSpawn) < medBossesToSpawn) {
			return 1;
		} else {
			return 2;
		}
	}

	private List<BossInfo> GetListOfUnspawnedBosses (int difficulty)
	{
		return bossList [difficulty].FindAll (bossInfo => bossInfo.spawned == false);
	}

	private void ResetBossesSpawned (int difficulty)
	{
		bossList [difficulty].ForEach (boss => boss.spawned = false);
	}

	private GameObject GetNextBoss (List<BossInfo> bossesToPickFrom)
	{
		int randomListSelection = UnityEngine.Random.Range (0, bossesToPickFrom.Count);
		GameObject bossToSpawn = SpawnBoss (bossesToPickFrom [randomListSelection].GetBossToSpawn (), bossesToPickFrom [randomListSelection].GetSpawnPoint ());
		// The flag is set on the shared BossInfo, so this boss is left out of later picks until
		// its tier is reset.
		bossesToPickFrom [randomListSelection].spawned = true;
		bossesSpawnedTotal++;
		return bossToSpawn;
	}

	private GameObject SpawnBoss (GameObject boss, Vector3 spawnPoint)
	{
		return Instantiate (boss, spawnPoint, Quaternion.identity);
	}
}
