/*
 * Spawns scripted groups of enemy prefabs as Unity coroutines and reports when each group has been
 * cleared. StartRandomNextWave pops a number from a stack refilled with 1..maxLevels in the
 * Shuffle extension's order, then starts the coroutine named "Hard" plus that number. Each wave
 * instantiates prefabs into an array and polls it every waveLoopTime seconds until no entry is
 * alive. It then calls HandleEndOfWave, which sets isDone and increments layersCompleted. Callers
 * read these flags through GetIsDone and GetLayersCompleted and clear them with ResetWaveStatus
 * before the next wave.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

public class WaveServiceHard : MonoBehaviour
{
    /// <summary>
    /// When set, Start launches wave Hard{testLevel} after a 3 second delay, independent of the
    /// shuffled stack.
    /// </summary>
    public bool isTesting;
    public int testLevel;
    /// <summary>
    /// Upper bound of the numbers put on the stack; each value 1..maxLevels must match a HardN
    /// coroutine here, because the name is resolved only at runtime.
    /// </summary>
    public int maxLevels;

    // Cyclops
    public GameObject cyclopsLeft;
    public GameObject cyclopsRight;
    public GameObject squidSmall;
    public GameObject flounder;


    // Caterpillars
    public GameObject caterpillarLeftSmall;
    public GameObject caterpillarRightSmall;
    public GameObject caterpillarLeftMed;
    public GameObject caterpillarRightMed;
    public GameObject spider;
    public GameObject flayer;

    // Cydrills vs Cydrill
    public GameObject cydrill;
    public GameObject cydrills;

    // Ghosts
    public GameObject ghost;
    public GameObject ghostWithEyes;

    // Caterpillars
    public GameObject caterpillarRight;
    public GameObject caterpillarLeft;

    public GameObject starburst;

    public GameObject squidMed;
    public GameObject bat;
    public GameObject wasp;

    private int currentLevel = 1;
    /// <summary>
    /// Holds the wave numbers still unplayed in the current cycle; created in Start, so
    /// StartRandomNextWave needs Start to have run first.
    /// </summary>
    private Stack<int> levelsStack;
    /// <summary>
    /// Set by HandleEndOfWave and left true until ResetWaveStatus, so a caller polling it sees
    /// completion exactly once per reset.
    /// </summary>
    private bool isDone;
    private int layersCompleted;
    /// <summary>
    /// Seconds between liveness checks, so a wave's end is noticed up to 0.25 s after its last
    /// enemy disappears.
    /// </summary>
    private float waveLoopTime = 0.25f;


    void Start()
    {
        if (isTesting)
        {
            StartCoroutine("TestLevel");
        }

        levelsStack = new Stack<int>();
    }

    /// <summary>
    /// Waits 3 seconds, then starts the wave named by testLevel, e.g. testLevel 5 starts Hard5.
    /// </summary>
    IEnumerator TestLevel()
    {
        yield return new WaitForSeconds(3f);
        StartCoroutine("Hard" + testLevel);
    }

    public bool GetIsDone()
    {
        return isDone;
    }

    public int GetLayersCompleted()
    {
        return layersCompleted;
    }

    /// <summary>
    /// Clears both the done flag and the completed count; with maxLevels 3 and two finished waves,
    /// layersCompleted goes from 2 back to 0.
    /// </summary>
    public void ResetWaveStatus()
    {
        isDone = false;
        layersCompleted = 0;
    }

    public void StartRandomNextWave()
    {
        // The number is turned into a string only to build the coroutine name passed to
        // StartCoroutine.
        string nextLevel = GetNextLevel();
        Debug.Log(nextLevel);
        StartCoroutine("Hard" + nextLevel);
    }

   string GetNextLevel()
    {
        // Refills the stack when it is empty, so every number in 1..maxLevels is returned once
        // before any repeats; Pop returns the last number pushed.
        currentLevel++;

        if (levelsStack.Count == 0)
        {
            ResetLevelsStack();
        }

        return levelsStack.Pop().ToString();
    }

    void ResetLevelsStack()
    {
        Debug.Log("Resetting Stack...");
        // Purge and reseed
        levelsStack.Clear();
        List<int> shuffleList = new List<int>();
        for (int i = 1; i <= maxLevels; i++)
        {
            shuffleList.Add(i);
        }

        // Take(maxLevels) keeps the whole list, so all numbers are pushed in the shuffled order.
        foreach (int level in shuffleList.Shuffle().Take(maxLevels))
        {
            levelsStack.Push(level);
        }
    }

    // ReSharper disable once InconsistentNaming
    IEnumerator Hard1()
    {
        // Slots are filled in timed bursts: five small squids at t=0, cyclops pairs at 1, 1.25 and
        // 1.5 s, the medium squid at 4.5 s.
        GameObject[] waveObjs = new GameObject[12];
        waveObjs[0] = Instantiate(squidSmall, new Vector2(0, 1.5f), Quaternion.identity);
        waveObjs[1] = Instantiate(squidSmall, new Vector2(0.75f, 1.9f), Quaternion.identity);
        waveObjs[2] = Instantiate(squidSmall, new Vector2(-0.75f, 1.9f), Quaternion.identity);
        waveObjs[3] = Instantiate(squidSmall, new Vector2(1.5f, 2.1f), Quaternion.identity);
        waveObjs[4] = Instantiate(squidSmall, new Vector2(-1.5f, 2.1f), Quaternion.identity);

        yield return new WaitForSeconds(1f);

        waveObjs[5] = Instantiate(cyclopsRight, new Vector2(1.4f, 0.4f), Quaternion.identity);
        waveObjs[6] = Instantiate(cyclopsLeft, new Vector2(-1.4f, 0.4f), Quaternion.identity);

        yield return new WaitForSeconds(0.25f);
        waveObjs[7] = Instantiate(cyclopsRight, new Vector2(1.2f, 0.6f), Quaternion.identity);
        waveObjs[8] = Instantiate(cyclopsLeft, new Vector2(-1.2f, 0.6f), Quaternion.identity);

        yield return new WaitForSeconds(0.25f);
        waveObjs[9] = Instantiate(cyclopsRight, new Vector2(1f, 0.8f), Quaternion.identity);
        waveObjs[10] = Instantiate(cyclopsLeft, new Vector2(-1f, 0.8f), Quaternion.identity);

        yield return new WaitForSeconds(3f);
        waveObjs[11] = Instantiate(squidMed, new Vector2(0, -1.6f), Quaternion.identity);

        // The wave ends only once all twelve spawned objects are destroyed; the check starts after
        // the last spawn, so early kills cannot end it.
        while (LoopWhileAliveArray(waveObjs))
        {
            yield return new WaitForSeconds(waveLoopTime);
        }

        HandleEndOfWave();
    }

    // ReSharper disable once InconsistentNaming
    IEnumerator Hard2()
    {
        // Three identical groups of six, 5 seconds apart; caterpillars grow from small to medium
        // to the plain prefabs, with random heights in each range.
        GameObject[] waveObjs = new GameObject[18];
        waveObjs[0] = Instantiate(cyclopsLeft, new Vector2(-1.2f, Random.Range(0.25f, 1f)),
            Quaternion.identity);
        waveObjs[1] = Instantiate(cyclopsLeft, new Vector2(-1.4f, Random.Range(0.25f, 1f)),
            Quaternion.identity);
        waveObjs[2] = Instantiate(caterpillarLeftSmall, new Vector2(-3f, Random.Range(-0.25f, 0.8f)),
            Quaternion.identity);
        waveObjs[3] = Instantiate(caterpillarRightSmall, new Vector2(2.8f, Random.Range(-0.25f, 0.8f)),
            Quaternion.identity);
        waveObjs[4] = Instantiate(cyclopsRight, new Vector2(1.2f, Random.Range(0.25f, 1f)),
            Quaternion.identity);
        waveObjs[5] = Instantiate(cyclopsRight, new Vector2(1.4f, Random.Range(0.25f, 1f)),
            Quaternion.identity);

        yield return new WaitForSeconds(5f);

        waveObjs[6] = Instantiate(cyclopsLeft, new Vector2(-1.2f, Random.Range(0.25f, 1f)),
            Quaternion.identity);
        waveObjs[7] = Instantiate(cyclopsLeft, new Vector2(-1.4f, Random.Range(0.25f, 1f)),
            Quaternion.identity);
        waveObjs[8] = Instantiate(caterpillarLeftMed, new Vector2(-3f, Random.Range(-0.25f, 0.8f)),
            Quaternion.identity);
        waveObjs[9] = Instantiate(caterpillarRightMed, new Vector2(2.8f, Random.Range(-0.25f, 0.8f)),
            Quaternion.identity);
        waveObjs[10] = Instantiate(cyclopsRight, new Vector2(1.2f, Random.Range(0.25f, 1f)),
            Quaternion.identity);
        waveObjs[11] = Instantiate(cyclopsRight, new Vector2(1.4f, Random.Range(0.25f, 1f)),
            Quaternion.identity);

        yield return new WaitForSeconds(5f);

        waveObjs[12] = Instantiate(cyclopsLeft, new Vector2(-1.2f, Random.Range(0.25f, 1f)),
            Quaternion.identity);
        waveObjs[13] = Instantiate(cyclopsLeft, new Vector2(-1.4f, Random.Range(0.25f, 1f)),
            Quaternion.identity);
        waveObjs[14] = Instantiate(caterpillarLeft, new Vector2(-3f, Random.Range(-0.25f, 0.8f)),
            Quaternion.identity);
        waveObjs[15] = Instantiate(caterpillarRight, new Vector2(2.8f, Random.Range(-0.25f, 0.8f)),
            Quaternion.identity);
        waveObjs[16] = Instantiate(cyclopsRight, new Vector2(1.2f, Random.Range(0.25f, 1f)),
            Quaternion.identity);
        waveObjs[17] = Instantiate(cyclopsRight, new Vector2(1.4f, Random.Range(0.25f, 1f)),
            Quaternion.identity);

        while (LoopWhileAliveArray(waveObjs))
        {
            yield return new WaitForSeconds(waveLoopTime);
        }

        HandleEndOfWave();
    }

    // ReSharper disable once InconsistentNaming
    IEnumerator Hard3()
    {
        // Runs in two phases with one shared array; slots 5 to 8 are still null during the first
        // wait, so they do not keep it going.
        GameObject[] waveObjs = new GameObject[9];
        waveObjs[0] = Instantiate(bat, new Vector2(-1.3f, 0.65f), Quaternion.identity);
        waveObjs[1] = Instantiate(bat, new Vector2(1.3f, 0.65f), Quaternion.identity);
        waveObjs[2] = Instantiate(squidSmall, new Vector2(1f, 1.7f), Quaternion.identity);
        waveObjs[3] = Instantiate(squidSmall, new Vector2(-1f, 1.7f), Quaternion.identity);
        yield return new WaitForSeconds(2f);

        waveObjs[4] = Instantiate(spider, new Vector2(0f, 0.75f), Quaternion.identity);
        // The second phase starts only after bats, squids and the spider from slots 0 to 4 are all
        // gone.
        while (LoopWhileAliveArray(waveObjs))
        {
            yield return new WaitForSeconds(waveLoopTime);
        }

        waveObjs[5] = Instantiate(flayer, new Vector2(0.2f, 0.5f), Quaternion.identity);
        waveObjs[6] = Instantiate(flayer, new Vector2(-0.2f, 0.5f), Quaternion.identity);
        // Only the second flayer gets Init with -1 through SendMessage, which calls an Init method
        // on that object's components, if any.
        waveObjs[6].SendMessage("Init", -1f);
        yield return new WaitForSeconds(2f);
        waveObjs[7] = Instantiate(spider, new Vector2(1f, 0.75f), Quaternion.identity);
        waveObjs[8] = Instantiate(spider, new Vector2(-1f, 0.75f), Quaternion.identity);

        while (LoopWhileAliveArray(waveObjs))
        {
            yield return new WaitForSeconds(waveLoopTime);
        }

        HandleEndOfWave();
    }

    // ReSharper disable once InconsistentNaming
    IEnumerator Hard4()
    {
        GameObject[] waveObjs = new GameObject[5];
        waveObjs[0] = Instantiate(squidSmall, new Vector2(0, 1.5f), Quaternion.identity);
        waveObjs[1] = Instantiate(squidSmall, new Vector2(0.75f, 1.9f), Quaternion.identity);
        waveObjs[2] = Instantiate(squidSmall, new Vector2(-0.75f, 1.9f), Quaternion.identity);
        waveObjs[3] = Instantiate(squidMed, new Vector2(1.15f, -1.6f), Quaternion.identity);
        waveObjs[4] = Instantiate(squidMed, new Vector2(-1.15f, -1.6f), Quaternion.identity);

        while (LoopWhileAliveArray(waveObjs))
        {
            yield return new WaitForSeconds(waveLoopTime);
        }

        HandleEndOfWave();
    }

    // ReSharper disable once InconsistentNaming
    IEnumerator Hard5()
    {
        // The three starbursts appear at random points inside the given x and y ranges, at t=0, 4
        // and 8 s, with the spider at 2 s.
        GameObject[] waveObjs = new GameObject[4];
        waveObjs[0] = Instantiate(starburst,
            new Vector2(Random.Range(-1.25f, 0f), Random.Range(-0.25f, 1f)), Quaternion.identity);
        yield return new WaitForSeconds(2f);

        waveObjs[1] = Instantiate(spider, new Vector2(0f, 0.5f), Quaternion.identity);
        yield return new WaitForSeconds(2f);
        waveObjs[2] = Instantiate(starburst,
            new Vector2(Random.Range(0f, 1.25f), Random.Range(0.5f, 1f)), Quaternion.identity);

        yield return new WaitForSeconds(4f);
        waveObjs[3] = Instantiate(starburst,
            new Vector2(Random.Range(0f, 1.25f), Random.Range(-0.4f, 0.3f)), Quaternion.identity);

        while (LoopWhileAliveArray(waveObjs))
        {
            yield return new WaitForSeconds(waveLoopTime);
        }

        HandleEndOfWave();
    }

    // ReSharper disable once InconsistentNaming
    IEnumerator Hard6()
    {
        // Only slots 0 to 7 are filled; the two null slots count as not alive in the loop below,
        // so they never delay the end.
        GameObject[] waveObjs = new GameObject[10];
        waveObjs[0] = Instantiate(starburst, new Vector2(1f, 0.75f), Quaternion.identity);
        waveObjs[1] = Instantiate(starburst, new Vector2(-1f, 0.75f), Quaternion.identity);

        yield return new WaitForSeconds(1f);
        waveObjs[2] = Instantiate(cyclopsLeft, new Vector2(-1.2f, Random.Range(0.6f, 1f)),
            Quaternion.identity);
        waveObjs[3] = Instantiate(cyclopsLeft, new Vector2(-1.4f, Random.Range(0.5f, 1f)),
            Quaternion.identity);
        yield return new WaitForSeconds(1f);
        waveObjs[4] = Instantiate(caterpillarLeft, new Vector2(-3f, Random.Range(-0.25f, 0.8f)),
            Quaternion.identity);
        yield return new WaitForSeconds(1f);
        waveObjs[5] = Instantiate(caterpillarRight, new Vector2(2.8f, Random.Range(-0.25f, 0.8f)),
            Quaternion.identity);
        yield return new WaitForSeconds(1f);
        waveObjs[6] = Instantiate(cyclopsRight, new Vector2(1.2f, Random.Range(0.6f, 1f)),
            Quaternion.identity);
        waveObjs[7] = Instantiate(cyclopsRight, new Vector2(1.4f, Random.Range(0.5f, 1f)),
            Quaternion.identity);

        while (LoopWhileAliveArray(waveObjs))
        {
            yield return new WaitForSeconds(waveLoopTime);
        }

        HandleEndOfWave();
    }

    /// <summary>
    /// Called once at the end of every wave coroutine, so Hard3 with its two phases still adds only
    /// one to layersCompleted.
    /// </summary>
    void HandleEndOfWave()
    {
        isDone = true;
        layersCompleted++;
    }

    // ReSharper disable once InconsistentNaming
    IEnumerator Hard7()
    {
        GameObject[] waveObjs = new GameObject[4];

        waveObjs[0] = Instantiate(bat, new Vector2(-1.3f, 0.3f), Quaternion.identity);
        waveObjs[1] = Instantiate(bat, new Vector2(1.3f, 0.3f), Quaternion.identity);

        yield return new WaitForSeconds(2f);

        waveObjs[2] = Instantiate(starburst, new Vector2(0f, 0.7f), Quaternion.identity);

        yield return new WaitForSeconds(5f);

        waveObjs[3] = Instantiate(squidMed, new Vector2(0, -1.6f), Quaternion.identity);

        while (LoopWhileAliveArray(waveObjs))
        {
            yield return new WaitForSeconds(waveLoopTime);
        }

        HandleEndOfWave();
    }

    /// <summary>
    /// Sets the spawned object's Wasp component direction, defaulting to 1; the prefab must carry a
    /// Wasp component or GetComponent returns null.
    /// </summary>
    private GameObject SpawnWasp(Vector3 spawnPoint, int direction = 1)
    {
        var wasp = Instantiate(this.wasp, spawnPoint, Quaternion.identity);
        wasp.GetComponent<Wasp>().direction = direction;
        return wasp;
    }

    // ReSharper disable once InconsistentNaming
    IEnumerator Hard8()
    {
        // Only slot 0 holds an object, so the wave ends when that single wasp spawned at the
        // origin is gone.
        var waveObjs = new GameObject[4];

        waveObjs[0] = SpawnWasp(Vector3.zero);

        while (LoopWhileAliveArray(waveObjs))
        {
            yield return new WaitForSeconds(waveLoopTime);
        }

        HandleEndOfWave();
    }

    /// <summary>
    /// Spawns nothing: after 1 second the loop finds every slot null and the wave completes at
    /// once.
    /// </summary>
    private IEnumerator Hard()
    {
        var waveObjs = new GameObject[10];
        yield return new WaitForSeconds(1f);

        while (LoopWhileAliveArray(waveObjs))
        {
            yield return new WaitForSeconds(waveLoopTime);
        }

        HandleEndOfWave();
    }

    /// <summary>
    /// Same test as LoopWhileAliveArray but takes its objects as params; returns false for no
    /// arguments.
    /// </summary>
    private bool LoopWhileAlive(params GameObject[] args)
    {
        foreach (GameObject arg in args)
        {
            // True when object has not been destroyed
            if (arg)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns true at the first entry that is still alive and false when every entry is null or
    /// destroyed, or the array is empty.
    /// </summary>
    private bool LoopWhileAliveArray(GameObject[] args)
    {
        foreach (GameObject arg in args)
        {
            // True when object has not been destroyed
            if (arg)
            {
                return true;
            }
        }

        return false;
    }
}
