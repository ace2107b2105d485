/*
 * Builds a level's waves from a difficulty curve and spawns them in order, then a random boss,
 * then asks LevelLoader for the next level. Each wave is a list of EnemyGroup prefabs instantiated
 * one after another. The level moves on only once every instance of a wave has destroyed itself.
 * With playLevel off, it spawns testGroup alone instead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CandyCoded;
using UnityEngine;

/// <summary>
///     The purpose of this class is to control and spawn a set of EnemyGroups as opposed to manually designing.
/// </summary>
public class LevelManager : MonoBehaviour
{
    [SerializeField]
    private int _levelNumber;

    [SerializeField]
    private int _midBossIndex;

    [SerializeField]
    private List<EnemyGroup> _bosses;

    [SerializeField]
    private AudioSource _levelAudio;

    private WaveManager _waveManager;
    private LevelLoader _levelLoader;
    private UbhObjectPool _ubhObjectPool;

    private List<List<EnemyGroup>> _enemyGroups = new List<List<EnemyGroup>>();

    private string _debugCurrentGroups;

    private DebugCanvas _debugCanvas;

    public bool playLevel = true;

    public GameObject
        testGroup; //  In cases we only want to test the enemy spawning in a level without having the whole level load.

    public Vector3AnimationCurve difficultyCurve;

    private void Start()
    {
        _waveManager = FindObjectOfType<WaveManager>();
        _levelLoader = FindObjectOfType<LevelLoader>();
        _ubhObjectPool = FindObjectOfType<UbhObjectPool>();
        _debugCanvas = FindObjectOfType<DebugCanvas>();

        if (playLevel)
        {
            _levelAudio.Play();

            // The curve's last key time, truncated, gives the number of waves: a curve ending at
            // 10.7 gives 10 waves.
            _enemyGroups = _waveManager.GetParseableWaves(_levelNumber,
                (int) difficultyCurve.MaxTime(),
                difficultyCurve,
                _levelLoader.GetLoopNumber());
            if (_midBossIndex > 0)
            {
                _enemyGroups.Insert(_midBossIndex, _waveManager.GetMidBossEnemyGroup());
            }
            StartCoroutine(ParseSet());
        }
        else
        {
            if (testGroup)
            {
                StartCoroutine(TestEnemyGroup());
            }
        }
    }

    public IEnumerator ParseSet()
    {
        yield return new WaitForSeconds(2f);
        foreach (var enemySet in _enemyGroups)
        {
            // Each wave must be fully cleared before the next one starts.
            yield return SpawnGroups(enemySet);
        }

        _levelAudio.Stop();

        List<EnemyGroup> boss = new List<EnemyGroup>();

        // The boss is spawned as a one-group wave so it goes through the same wait-for-destruction
        // logic.
        boss.Add(_bosses.Random());

        yield return SpawnGroups(boss);

        if (_levelLoader)
        {
            yield return StartCoroutine(_levelLoader.LoadNextLevelCoroutine());
        }
        else
        {
            Debug.LogError("Could not find LevelLoader in scene.");
        }
    }

    private IEnumerator SpawnGroups(List<EnemyGroup> enemyGroups)
    {
        List<EnemyGroup> instantiatedEnemyGroups = new List<EnemyGroup>();
        if (_debugCanvas) DrawDebugText(enemyGroups);

        foreach (var enemyGroup in enemyGroups)
        {
            var groupInstantiated = Instantiate(enemyGroup, Vector3.zero, Quaternion.identity);

            instantiatedEnemyGroups.Add(groupInstantiated);

            // The next group waits for this group's own delay, so delays stagger the groups within
            // a wave.
            yield return new WaitForSeconds(groupInstantiated.delay);
        }

        yield return WaitForGroups(instantiatedEnemyGroups);
    }

    private IEnumerator WaitForGroups(List<EnemyGroup> enemyGroups)
    {
        yield return new WaitUntil(() =>
        {
            bool results = true;

            foreach (var enemyGroup in enemyGroups)
            {
                Debug.Log(enemyGroup);
                // A destroyed EnemyGroup compares equal to null, so the wait ends once every
                // instance has called Destroy on itself.
                if (enemyGroup != null)
                {
                    results = false;
                    break;
                }
            }

            return results;
        });
    }

    public IEnumerator TestEnemyGroup()
    {
        yield return new WaitForSeconds(1f);
        Instantiate(testGroup, Vector3.zero, Quaternion.identity);
    }

    private void DrawDebugText(List<EnemyGroup> enemyGroups)
    {
        // An object named "Level1Manager" on loop 2 gives the header "Level1 - Loop 2"; "?" is
        // shown when no LevelLoader was found.
        _debugCurrentGroups = $"{gameObject.name.Replace("Manager", "")} - Loop {(_levelLoader ? _levelLoader.GetLoopNumber().ToString() : "?")}\n";

        foreach (var enemyGroup in enemyGroups)
        {
            _debugCurrentGroups += $"{enemyGroup.name}\n";
        }

        _debugCanvas.debugCurrentEnemyGroups.text = _debugCurrentGroups;
    }

    public IEnumerator ReleaseAllBullets(float seconds = 0f)
    {
        if (_ubhObjectPool == null)
        {
            // Looked up lazily, since ReleaseAllBullets can run while the field is still empty.
            _ubhObjectPool = FindObjectOfType<UbhObjectPool>();
        }

        float timeSinceCoroutineStarted = 0f;

        // Bullets are released every frame until seconds have elapsed, catching any fired in the
        // meantime. With the default of 0 the predicate passes on its first check, so one release
        // happens.
        yield return new WaitUntil(() =>
        {
            timeSinceCoroutineStarted += Time.deltaTime;
            _ubhObjectPool.ReleaseAllBullet();

            return timeSinceCoroutineStarted >= seconds;
        });
    }
}
