/*
 * Adds boss presentation on top of Enemy by finding scene managers by type when needed: it shows
 * the boss name, drives a health bar, starts or fades boss music and releases bullets. Health bar
 * updates take the value to show as an argument rather than reading health themselves.
 */
using UnityEngine;

public class Boss : Enemy
{
    public string bossName = "";
    public BossHealthBar bossHealthBar;
    public AudioClip bossMusic;
    public GameObject bossExplosion;

    protected LevelManager LevelManager;

    public void DisplayBossName()
    {

        FindObjectOfType<BossWarning>().StartDisplayBossName(bossName);
    }

    public void DisplayHealthBar()
    {
        // Looked up on each call; if none is found, UpdateHealthBar and FadeOutHealthBar do nothing.
        bossHealthBar = FindObjectOfType<BossHealthBar>();

        if (bossHealthBar != null)
        {
            bossHealthBar.StartFadeIn();
            // The health at the moment of the call becomes the bar's maximum, so the bar should be
            // shown before the boss takes damage.
            bossHealthBar.SetMaxHealth(health);
        }
    }

    public void UpdateHealthBar(float health)
    {
        if (bossHealthBar != null)
        {
            bossHealthBar.UpdateHealth(health);
        }
    }

    public void FadeOutHealthBar()
    {
        if (bossHealthBar != null)
        {
            bossHealthBar.StartFadeOut();
        }
    }

    public void PlayBossMusic(AudioClip audioClip = null, float volume = 0.25f)
    {
        BossManager bossManager = FindObjectOfType<BossManager>();

        // A null clip falls through to the manager's parameterless overload, which chooses its own
        // music and volume.
        if (audioClip)
        {
            bossManager.PlayBossMusic(audioClip, volume);
        } else
        {
            bossManager.PlayBossMusic();
        }
    }

    public void FadeOutBossMusic()
    {
        BossManager bossManager = FindObjectOfType<BossManager>();

        if (bossManager)
        {
            bossManager.StartFadeOutBossMusic();
        }
    }

    protected virtual void ReleaseBullets()
    {
        LevelManager = FindObjectOfType<LevelManager>();

        if (LevelManager)
        {
            // The coroutine is started on this boss, so it runs only while this boss stays active.
            StartCoroutine(LevelManager.ReleaseAllBullets());
        }
    }
}
