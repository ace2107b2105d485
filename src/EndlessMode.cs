/*
 * Runs an endless-mode session as a chain of coroutines. Start caches the three difficulty wave
 * services and the child boss and random-encounter managers, applies the hardcore flag, starts the
 * coroutine named by startingWave and passes the boss counts to BossManager. AllWaves walks the
 * scripted waves array by waveNumber. For each entry it starts one or more wave services and
 * checks for completion every waveLoopTime, with boss fights and random encounters in between. A
 * "loop" entry ends that script and hands over to EndlessWaves, which repeats rounds of random
 * waves whose size grows every fifth wave. Music fades out for bosses and encounters and fades
 * back in after them.
 */
using System.Collections;
using System.Collections.Generic;
using MyBox;
using UnityEngine;

public class EndlessMode : MonoBehaviour
{
    /// <summary>
    /// Interval in seconds between checks in every wait-until-done loop.
    /// </summary>
    public float waveLoopTime = .05f;
    public int easyBossesToSpawn = 2;
    public int medBossesToSpawn = 2;
    public int hardBossesToSpawn = 1;
    public string startingWave;
    public AudioSource music;
    public string[] waves;
    public BossWarning bossWarning;

    /// <summary>
    /// 1-based position in waves; AllWaves reads waves[waveNumber - 1], so hardcore mode's value of
    /// 13 starts the script at index 12, and the array needs at least 13 entries then.
    /// </summary>
    private int waveNumber = 1;
    /// <summary>
    /// Counts up from 1 on each SetupWave call, apart from waveNumber, so hardcore mode's later
    /// start doesn't change the numbers shown.
    /// </summary>
    private int displayWaveNumber = 1;
    /// <summary>
    /// Number of random waves started per endless round, and the total of completed layers that
    /// ends the round; starts at 2 and is raised by IncrementWaveNumber.
    /// </summary>
    private int waveStrength = 2;
    private bool tutorialActive = true;
    private bool warpDashSuccess;
    private bool isRandomWaveDone;
    /// <summary>
    /// When non-empty, AllWaves runs this wave type instead of the scripted entry for waveNumber.
    /// </summary>
    private string nextLoopWave = "";
    /// <summary>
    /// Set by the "loop" entry to end the AllWaves loop.
    /// </summary>
    private bool isLooping;

    //cache references
    private WaveServiceEasy waveServiceEasy;
    private WaveServiceMedium waveServiceMedium;
    private WaveServiceHard waveServiceHard;
    private BossManager bossManager;
    private RandomEncounterManager randomEncounterManager;

    void Start()
    {
        Cursor.visible = false;
        waveServiceEasy = GetComponent<WaveServiceEasy>();
        waveServiceMedium = GetComponent<WaveServiceMedium>();
        waveServiceHard = GetComponent<WaveServiceHard>();
        bossManager = GetComponentInChildren<BossManager>();
        randomEncounterManager = GetComponentInChildren<RandomEncounterManager>();
        // Runs before the BossConfig call below so that hardcore mode's zero easy bosses is the
        // count that gets configured.
        IsHardcoreMode();
        // Starts a coroutine by its string name, so startingWave must match a coroutine method on
        // this component, such as AllWaves.
        StartCoroutine(startingWave);
        bossManager.Config(new BossConfig(easyBossesToSpawn, medBossesToSpawn, hardBossesToSpawn));
    }

    private void IsHardcoreMode()
    {
        if (ApplicationSettings.GetHardcoreEndlessMode())
        {
            waveNumber = 13;
            easyBossesToSpawn = 0;
        }
    }

    public void FadeOutMusic()
    {
        if (music) StartCoroutine("MusicFadeOut");
    }

    IEnumerator MusicFadeOut()
    {
        // Volume goes from 0.25 down to about 0 in steps of 0.002, about 126 steps; each wait
        // lasts at least one frame, so the fade takes roughly 126 frames.
        for (float i = 2.5f; i >= 0; i -= 0.02f)
        {
            music.volume = .1f * i;
            yield return new WaitForSeconds(.0025f);
        }
    }

    public void FadeInMusic()
    {
        if (music) StartCoroutine("MusicFadeIn");
    }

    IEnumerator MusicFadeIn()
    {
        // The same steps in reverse, raising volume from 0 to about 0.25.
        for (float i = 0; i < 2.5f; i += 0.02f)
        {
            music.volume = .1f * i;
            yield return new WaitForSeconds(.0025f);
        }
    }

    public void WarpDashSuccessful()
    {
        warpDashSuccess = true;
    }

    public void SetupWave()
    {
        // The warning shows the number before the increment, so the first endless round shows 1.
        bossWarning.StartWaveWarning(displayWaveNumber);
        displayWaveNumber++;
    }

    IEnumerator AllWaves()
    {
        music.Play();
        while (!isLooping)
        {
            yield return new WaitForSeconds(.5f);
            var currentWave = "";
            if (nextLoopWave.Length > 0)
            {
                currentWave = nextLoopWave;
            }
            else
            {
                // waveNumber must stay inside waves.Length, so the script needs a "loop" entry
                // before it runs past its end.
                currentWave = waves[waveNumber - 1];
            }

            switch (currentWave)
            {
                case "easy":
                    waveServiceEasy.StartRandomNextWave();
                    // Single-service entries wait for that service's done flag.
                    while (!waveServiceEasy.GetIsDone())
                    {
                        yield return new WaitForSeconds(waveLoopTime);
                    }

                    break;
                case "double easy":
                    waveServiceEasy.StartRandomNextWave();
                    yield return new WaitForSeconds(Random.Range(5f, 9f));
                    waveServiceEasy.StartRandomNextWave();
                    // Double entries count completed layers instead of the done flag, so both
                    // waves started on the same service must finish.
                    while (waveServiceEasy.GetLayersCompleted() < 2)
                    {
                        yield return new WaitForSeconds(waveLoopTime);
                    }

                    break;
                case "boss":
                    FadeOutMusic();
                    yield return new WaitForSeconds(1f);
                    bossManager.PlayBossTransition();
                    yield return new WaitForSeconds(4);
                    // The boss goes in a list so the List overload of LoopWhileAlive can check it;
                    // the check turns false once the boss object is destroyed.
                    var bossObjs = new List<GameObject>();
                    bossObjs.Add(bossManager.GetNextBoss());
                    while (LoopWhileAlive(bossObjs))
                    {
                        yield return new WaitForSeconds(waveLoopTime);
                    }

                    FadeInMusic();

                    break;
                case "medium":
                    waveServiceMedium.StartRandomNextWave();
                    while (!waveServiceMedium.GetIsDone())
                    {
                        yield return new WaitForSeconds(waveLoopTime);
                    }

                    break;
                case "easy medium":
                    waveServiceEasy.StartRandomNextWave();
                    yield return new WaitForSeconds(Random.Range(7f, 9f));
                    waveServiceMedium.StartRandomNextWave();
                    // Mixed entries wait until both services report done.
                    while (!waveServiceEasy.GetIsDone() || !waveServiceMedium.GetIsDone())
                    {
                        yield return new WaitForSeconds(waveLoopTime);
                    }

                    break;
                case "double medium":
                    waveServiceMedium.StartRandomNextWave();
                    yield return new WaitForSeconds(8);
                    waveServiceMedium.StartRandomNextWave();
                    while (waveServiceMedium.GetLayersCompleted() < 2)
                    {
                        yield return new WaitForSeconds(waveLoopTime);
                    }

                    break;
                case "hard":
                    waveServiceHard.StartRandomNextWave();
                    while (!waveServiceHard.GetIsDone())
                    {
                        yield return new WaitForSeconds(waveLoopTime);
                    }

                    break;
                case "easy hard":
                    waveServiceEasy.StartRandomNextWave();
                    yield return new WaitForSeconds(8);
                    waveServiceHard.StartRandomNextWave();
                    while (!waveServiceEasy.GetIsDone() || !waveServiceHard.GetIsDone())
                    {
                        yield return new WaitForSeconds(waveLoopTime);
                    }

                    break;
                case "easy easy hard":
                    waveServiceEasy.StartRandomNextWave();
                    yield return new WaitForSeconds(Random.Range(5f, 9f));
                    waveServiceEasy.StartRandomNextWave();
                    yield return new WaitForSeconds(8f);
                    waveServiceHard.StartRandomNextWave();
                    while (waveServiceEasy.GetLayersCompleted() < 2 || !waveServiceHard.GetIsDone())
                    {
                        yield return new WaitForSeconds(waveLoopTime);
                    }

                    break;
                case "medium hard":
                    waveServiceMedium.StartRandomNextWave();
                    yield return new WaitForSeconds(Random.Range(5f, 9f));
                    waveServiceHard.StartRandomNextWave();
                    // The medium service needs one completed layer and the hard service must be
                    // done.
                    while (waveServiceMedium.GetLayersCompleted() < 1 || !waveServiceHard.GetIsDone())
                    {
                        yield return new WaitForSeconds(waveLoopTime);
                    }

                    break;
                case "double hard":
                    waveServiceHard.StartRandomNextWave();
                    yield return new WaitForSeconds(Random.Range(5f, 9f));
                    waveServiceHard.StartRandomNextWave();
                    while (waveServiceHard.GetLayersCompleted() < 2)
                    {
                        yield return new WaitForSeconds(waveLoopTime);
                    }

                    break;
                case "loop":
                    // Ends the while loop after this pass; the rest of the pass still runs,
                    // including waveNumber++, the resets and a possible random encounter.
                    isLooping = true;
                    break;
            }

            waveNumber++;

            // Resets all three services after each entry so the next entry's done flags and layer
            // counts start fresh.
            waveServiceEasy.ResetWaveStatus();
            waveServiceMedium.ResetWaveStatus();
            waveServiceHard.ResetWaveStatus();

            // A return of -1 means no encounter this time; any other value is the index passed to
            // GetEncounter.
            var randomEncounterIndex = randomEncounterManager.PlayRandomEncounter();
            if (randomEncounterIndex > -1)
            {
                FadeOutMusic();
                yield return new WaitForSeconds(1f);
                randomEncounterManager.PlayWarning();
                yield return new WaitForSeconds(.5f);
                var encounterObjs = new List<GameObject>();
                encounterObjs.Add(randomEncounterManager.GetEncounter(randomEncounterIndex));
                while (LoopWhileAlive(encounterObjs))
                {
                    yield return new WaitForSeconds(waveLoopTime);
                }
                FadeInMusic();
            }
        }

        // Only reached after a "loop" entry; endless random rounds take over from the script.
        StartCoroutine("EndlessWaves");
    }

    IEnumerator EndlessWaves()
    {
        // Example: if "loop" sat at waves[9], waveNumber arrives as 11 and drops to 10, so the
        // rounds end at 11, 12, 13, 14 and 15, and waveStrength rises to 3 when it reaches 15.
        waveNumber--; //set first wave to 1 before incrementing and alternating
        while (true)
        {
            SetupWave();

            yield return new WaitForSeconds(3);
            // Starts waveStrength random waves, 5 to 9 seconds apart.
            for (int i = 0; i < waveStrength; i++)
            {
                RandomlyStartAnyWave();
                yield return new WaitForSeconds(Random.Range(5f, 9f));
            }

            // The round ends once the completed layers of all three services together reach
            // waveStrength.
            while (GetAllEasyLayersCompleted() + GetAllMediumLayersCompleted() + GetAllHardLayersCompleted() < waveStrength)
            {
                yield return new WaitForSeconds(waveLoopTime);
            }

            IncrementWaveNumber();
            waveServiceEasy.ResetWaveStatus();
            waveServiceMedium.ResetWaveStatus();
            waveServiceHard.ResetWaveStatus();
        }
    }

    void RandomlyStartAnyWave()
    {
        // The int overload excludes the maximum, so 0 to 9: easy 2 in 10, medium 5 in 10, hard 3
        // in 10.
        int randNum = Random.Range(0, 10); //10 cases
        switch (randNum)
        {
            case 0:
            case 1:
                waveServiceEasy.StartRandomNextWave();
                break;
            case 2:
            case 3:
            case 4:
            case 5:
            case 6:
                waveServiceMedium.StartRandomNextWave();
                break;
            case 7:
            case 8:
            case 9:
                waveServiceHard.StartRandomNextWave();
                break;
        }
    }

    /// <summary>
    /// Loop the coroutine while gameObjects are spawned
    /// </summary>
    bool LoopWhileAlive(params GameObject[] args)
    {
        // Unity's bool conversion is false for null and for destroyed objects, so this returns
        // true while any passed object still exists, and false when none do or none were passed.
        foreach (var arg in args)
        {
            if (arg) return true;
        }

        return false;
    }

    /// <summary>
    /// Same rule for a list; the boss and encounter waits use this overload.
    /// </summary>
    bool LoopWhileAlive(List<GameObject> args)
    {
        foreach (var arg in args)
        {
            if (arg) return true;
        }

        return false;
    }

    /// <summary>
    /// Same rule for an existing array.
    /// </summary>
    bool LoopWhileAliveArray(GameObject[] args)
    {
        foreach (var arg in args)
        {
            if (arg) return true;
        }

        return false;
    }

    int GetAllEasyLayersCompleted()
    {
        return waveServiceEasy.GetLayersCompleted();
    }

    int GetAllMediumLayersCompleted()
    {
        return waveServiceMedium.GetLayersCompleted();
    }

    int GetAllHardLayersCompleted()
    {
        return waveServiceHard.GetLayersCompleted();
    }

    /// <summary>
    /// Each wave number divisible by 5 adds one to waveStrength.
    /// </summary>
    public void IncrementWaveNumber()
    {
        waveNumber++;
        if (waveNumber % 5 == 0)
        {
            waveStrength++;
            Debug.Log("waveStrength " + waveStrength.ToString());
        }
    }
}
