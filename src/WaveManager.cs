using System.Collections.Generic;
using CandyCoded;
using UnityEngine;
using UnityEngine.Serialization;

/// <summary>
///     Controls how difficult a set of waves will be based on a loop number and level number.
/// </summary>
public class WaveManager : MonoBehaviour
{
    public List<EnemyGroup> easyGroups;
    public List<EnemyGroup> mediumGroups;
    public List<EnemyGroup> hardGroups;
    public List<EnemyGroup> midBosses;
    public List<EnemyGroup> level1Groups;
    
    public AudioSource _temporaryLevelBGM;

    public List<List<EnemyGroup>> GetParseableWaves(int levelNumber, int totalWaves, Vector3AnimationCurve difficultyCurve, int loopNumber)
    {
        var enemyGroups = new List<List<EnemyGroup>>();

        // One entry per wave index, 0 to totalWaves - 1. The curve is sampled only at these whole
        // numbers.
        for (var i = 0; i < totalWaves; i++)
        {
            enemyGroups.Add(GetRandomWaves(levelNumber, i, difficultyCurve, loopNumber));
        }

        return enemyGroups;
    }

    /// <summary>
    ///     Controls how many easy, medium, and hard enemies can show up operating on a level-to-level and wave-to-wave basis.
    /// </summary>
    /// <param name="level"></param>
    /// <param name="waveNumber"></param>
    /// <returns></returns>
    private List<EnemyGroup> GetRandomWaves(int level, int waveNumber, Vector3AnimationCurve difficultyCurve, int loopNumber)
    {
        List<EnemyGroup> enemyGroups = new List<EnemyGroup>();

        // The cast truncates each component before the loop multiplies it. A curve value of (2.6,
        // 1.2, 0.4) on loop 2 gives 4 easy, 2 medium and 0 hard groups.
        var easyWaveCount = (int)(difficultyCurve.Evaluate(waveNumber)).x * loopNumber;
        var mediumWaveCount = (int) difficultyCurve.Evaluate(waveNumber).y * loopNumber;
        var hardWaveCount = (int) difficultyCurve.Evaluate(waveNumber).z * loopNumber;

        // Within a wave, easy groups come first, then medium, then hard, and SpawnGroups spawns
        // them in that order.
        enemyGroups.AddRange(GetRandomWaves(easyGroups, easyWaveCount));
        enemyGroups.AddRange(GetRandomWaves(mediumGroups, mediumWaveCount));
        enemyGroups.AddRange(GetRandomWaves(hardGroups, hardWaveCount));

        return enemyGroups;
    }

    private List<EnemyGroup> GetRandomWaves(List<EnemyGroup> difficultyGroup, int wavesToSpawn)
    {
        List<EnemyGroup> enemyGroups = new List<EnemyGroup>();

        // Picks are made with replacement, so one group can appear several times. A count of zero
        // or less yields an empty list.
        for (var i = 0; i < wavesToSpawn; i++)
        {
            enemyGroups.Add(difficultyGroup.Random());
        }

        return enemyGroups;
    }

    public List<EnemyGroup> GetMidBossEnemyGroup()
    {
        List<EnemyGroup> enemyGroup = new List<EnemyGroup>();
        
        enemyGroup.Add(midBosses.Random());

        return enemyGroup;
    }

    /// <summary>
    ///     Can't seem to really loop music so we're just going to start the same music every time the enemy wave spawns.
    /// </summary>
    public void PlayTemporaryLevelBGM()
    {
        // The track restarts from the beginning only when it is not already playing.
        if (!_temporaryLevelBGM.isPlaying)
        {
            _temporaryLevelBGM.time = 0f;
            _temporaryLevelBGM.Play();
        }
    }

    /// <summary>
    /// Just in case the enemy wave is finished before the music.
    /// </summary>
    public void StopTemporaryLevelBGM()
    {
        if (_temporaryLevelBGM.isPlaying)
        {
            _temporaryLevelBGM.Stop();
        }
    }
}
