/*
 * Sets a mid-boss's starting health from a difficulty value chosen in the inspector, using a fixed
 * table in MidBossUtil.
 */
using UnityEngine;
using UnityEngine.Serialization;


public class MidBoss : Enemy
{
    [SerializeField] private MidBossDifficulty _midBossDifficulty;
    
    public override void Init()
    {
        GetStartingHealth();
    }

    private void GetStartingHealth()
    {
        health = MidBossUtil.GetMidBossStartingHealth(_midBossDifficulty);
    }
    
}

public static class MidBossUtil
{
    private const float EasyHealth = 100f;
    private const float MediumHealth = 150f;
    private const float HardHealth = 250f;
     
    public static float GetMidBossStartingHealth(MidBossDifficulty midBossDifficulty)
    {
        switch (midBossDifficulty)
        {
            case MidBossDifficulty.Easy:
                return EasyHealth;
            case MidBossDifficulty.Medium:
                return MediumHealth;
            case MidBossDifficulty.Hard:
                return HardHealth;
            // Any difficulty value not listed falls back to the easy amount of 100.
            default:
                return EasyHealth;
        }
    }
    
}
