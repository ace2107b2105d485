/*
 * Spawns timed groups of enemy prefabs as numbered waves and reports when a wave's enemies are all
 * gone. Each wave is a coroutine named Easy plus a number, started by string name from one of
 * three entry points: StartRandomNextWave for outside callers, the OnGUI button that steps through
 * levels in order, or the repeating TestLevel loop. A wave instantiates its prefabs with pauses
 * between groups and keeps every instance in a local collection. It then polls that collection
 * every waveLoopTime seconds until no instance is still alive, and calls HandleEndOfWave. Callers
 * read the result through GetIsDone and GetLayersCompleted and clear it with ResetWaveStatus,
 * while random order comes from a stack of level numbers that is refilled whenever it runs empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// A MonoBehaviour, so Unity calls Start and OnGUI on it and the waves can run as coroutines on
/// this component; the prefab fields below must be assigned in the Inspector before any wave that
/// uses them runs.
/// </summary>
public class WaveServiceEasy : MonoBehaviour
{

    // *************************************************
    // READ ME BEFORE ADDING YOUR PRE-FAB TO DESIGN WAVE
    // *************************************************

    // 1.5 is the edge of the ocean on either side.
    // 0 is center and 
    // 1.25 will spawn the enemy off screen
    // 1.5+ is outside the ocean
    // To avoid errors the X of your spawned asset should be -1.2 < X < 1.2
    // Y = 0 is ocean surface level
    // Y = 1.8 is the location of the player
    // Y = -1.6 is near the ocean floor

    // Note: Vipers Swim directly up so you can spawn them at any X between -1.2 and 1.2

    public bool isTesting;
    /// <summary>
    /// When true, OnGUI draws a Next Wave button that starts waves in ascending order, one per
    /// click, without waiting for the previous wave to end.
    /// </summary>
    public bool runThrough;
    /// <summary>
    /// Wave number that TestLevel replays; the coroutine name is built as "Easy" + testLevel, so it
    /// must match the number suffix of an existing EasyN method.
    /// </summary>
    public int testLevel;
    /// <summary>
    /// Highest wave number used by both the button and the random stack; a value above the highest
    /// EasyN method here (36) builds names with no matching coroutine, and a value below 1 leaves
    /// the random stack with nothing to pop.
    /// </summary>
    public int maxLevels;

    /// <summary>
    /// Each wave reads these prefab fields directly; a field left unassigned makes Instantiate
    /// throw inside that wave's coroutine, which stops it before HandleEndOfWave, so that wave
    /// never sets isDone.
    /// </summary>
    public GameObject cyclopsLeft;
    public GameObject cyclopsRight;
    public GameObject squidSmall;
    public GameObject umbrellaFish;
    public GameObject flounder;
    public GameObject caterpillarLeftSmall;
    public GameObject caterpillarRightSmall;
    public GameObject caterpillarLeftMed;
    public GameObject caterpillarRightMed;
    public GameObject spider;
    public GameObject flayer;
    public GameObject viper;
    
    /// <summary>
    /// Starts at 1 and is advanced both by the Next Wave button, where it names the next wave to
    /// start, and by GetNextLevel, where it only counts random waves started; both paths share this
    /// one counter.
    /// </summary>
    private int currentLevel = 1;
    /// <summary>
    /// Seconds between liveness checks once a wave has finished spawning, so a wave can report done
    /// up to 0.25 s after its last enemy is destroyed.
    /// </summary>
    private float waveLoopTime = 0.25f;

    /// <summary>
    /// Level numbers still to be played in the current random cycle; it is created in Start, so
    /// StartRandomNextWave must not be called before Start has run.
    /// </summary>
    private Stack<int> levelsStack;
    /// <summary>
    /// Set by HandleEndOfWave and cleared only by ResetWaveStatus, so once any wave ends it stays
    /// true until a caller resets it.
    /// </summary>
    private bool isDone;
    /// <summary>
    /// Count of waves finished since the last ResetWaveStatus; waves running at the same time each
    /// add one when they end.
    /// </summary>
    private int layersCompleted;

    private void Start()
    {
        // The test loop is started before levelsStack exists, which works because TestLevel begins
        // with a 5 second wait and the test path never touches the stack.
        if (isTesting)
        {
            StartCoroutine(TestLevel());
        }

        // Created empty rather than filled: the first GetNextLevel finds it empty and calls
        // ResetLevelsStack.
        levelsStack = new Stack<int>();
    }

    /// <summary>
    /// Repeats one wave forever: wait, run Easy{testLevel} to completion, then start a fresh copy
    /// of itself and end.
    /// </summary>
    private IEnumerator TestLevel()
    {
        yield return new WaitForSeconds(5); // wait for nets to load idk why. just copying unique and EXTREME services.
        // Yielding on the started coroutine suspends this loop until the wave has spawned
        // everything and seen all its enemies gone, so replays never overlap.
        yield return StartCoroutine("Easy" + testLevel);
        // Starts a new coroutine instead of looping inside this one, so each pass is a separate
        // coroutine and the current one finishes right after this call.
        StartCoroutine(TestLevel());
    }

    private void OnGUI()
    {
        if (runThrough)
        {
            if (GUILayout.Button("Next Wave"))
            {
                // Example with maxLevels 3: clicks start Easy1, Easy2 and Easy3, and a fourth
                // click finds currentLevel at 4 and only logs; random waves started through
                // GetNextLevel also raise currentLevel, which moves this sequence forward.
                if (currentLevel <= maxLevels)
                {
                    // The previous wave is not awaited, so rapid clicks run several waves at once,
                    // each calling HandleEndOfWave on its own when its enemies are gone.
                    StartCoroutine("Easy" + currentLevel);
                    Debug.Log("Started Easy Wave " + currentLevel);
                    currentLevel++;
                }
                else
                {
                    Debug.Log("No More Levels");
                }
            }
        }
    }

    /// <summary>
    /// Polling point for callers: true once any wave has ended since the last ResetWaveStatus, not
    /// necessarily the wave started most recently.
    /// </summary>
    public bool GetIsDone()
    {
        return isDone;
    }

    /// <summary>
    /// Number of HandleEndOfWave calls since the last reset.
    /// </summary>
    public int GetLayersCompleted()
    {
        return layersCompleted;
    }

    /// <summary>
    /// Clears both pieces of end-of-wave state; a wave already running still sets them again when
    /// it ends.
    /// </summary>
    public void ResetWaveStatus()
    {
        isDone = false;
        layersCompleted = 0;
    }

    /// <summary>
    /// Entry point for random play: takes the next number from the stack and starts that wave by
    /// name, returning at once; completion shows up later through GetIsDone.
    /// </summary>
    public void StartRandomNextWave()
    {
        var nextLevel = GetNextLevel();
        // Logs the chosen wave number so the random order can be followed in the console.
        Debug.Log(nextLevel);
        // The string overload looks the coroutine up by method name at run time, so renaming an
        // EasyN method breaks this call without a compile error.
        StartCoroutine("Easy" + nextLevel);
    }

    /// <summary>
    /// Returns the next wave number as a string, refilling the stack when a cycle is used up; the
    /// increment of currentLevel has no effect on which wave is chosen.
    /// </summary>
    private string GetNextLevel()
    {
        currentLevel++;

        // Refill happens on demand, so the very first call and the call after every maxLevels pops
        // rebuild the order. Example with maxLevels 2: calls one and two pop both entries, and
        // call three refills before popping.
        if (levelsStack.Count == 0)
        {
            ResetLevelsStack();
        }

        // Pop on an empty Stack throws InvalidOperationException, which happens here only if
        // ResetLevelsStack pushed nothing, that is when maxLevels is below 1.
        return levelsStack.Pop().ToString();
    }

    /// <summary>
    /// Rebuilds the random play order from the numbers 1 through maxLevels.
    /// </summary>
    private void ResetLevelsStack()
    {
        Debug.Log("Resetting Stack...");

        // On the path through GetNextLevel the stack is already empty here, so Clear changes
        // nothing in that case.
        levelsStack.Clear();

        var levelNumbers = new List<int>();
        for (var i = 1; i <= maxLevels; i++)
        {
            levelNumbers.Add(i);
        }

        // Take(maxLevels) keeps at most maxLevels numbers of the sequence Shuffle returns; since
        // each is pushed in turn, the last one pushed is popped first, so a sequence 2, 3, 1 is
        // played as 1, 3, 2.
        foreach (var lvl in levelNumbers.Shuffle().Take(maxLevels))
        {
            levelsStack.Push(lvl);
        }
    }

    /// <summary>
    /// Final step of every numbered wave, reached only after its liveness loop sees no remaining
    /// instance; this is the only place isDone becomes true and layersCompleted grows.
    /// </summary>
    private void HandleEndOfWave()
    {
        isDone = true;
        ++layersCompleted;
    }

    /// <summary>
    /// Three pairs of left and right cyclops one second apart, mirrored around x = 0; the wave ends
    /// once all six are destroyed.
    /// </summary>
    private IEnumerator Easy1()
    {
        // The array length must equal the number of spawns: an unfilled slot stays null and counts
        // as already gone, while a spawn stored past the end throws IndexOutOfRangeException and
        // stops the wave.
        var waveObjs = new GameObject[6];
        waveObjs[0] = Instantiate(cyclopsLeft, new Vector2(-1f, 0.5f), Quaternion.identity);
        waveObjs[1] = Instantiate(cyclopsRight, new Vector2(1f, 0.5f), Quaternion.identity);
        yield return new WaitForSeconds(1);
        // x = ±1.6 lies past the ±1.5 ocean edge given in the note above, so this pair starts
        // outside the ocean.
        waveObjs[2] = Instantiate(cyclopsLeft, new Vector2(-1.6f, 0.2f), Quaternion.identity);
        waveObjs[3] = Instantiate(cyclopsRight, new Vector2(1.6f, 0.2f), Quaternion.identity);
        yield return new WaitForSeconds(1);
        waveObjs[4] = Instantiate(cyclopsLeft, new Vector2(-0.9f, 0.5f), Quaternion.identity);
        waveObjs[5] = Instantiate(cyclopsRight, new Vector2(0.9f, 0.5f), Quaternion.identity);

        // The check runs only after all spawns are done, so enemies killed before the last spawn
        // cannot end the wave early; after that it repeats every waveLoopTime seconds.
        while (LoopWhileAliveArray(waveObjs))
        {
            yield return new WaitForSeconds(waveLoopTime);
        }

        HandleEndOfWave();
    }

    /// <summary>
    /// Three mirrored cyclops pairs 0.75 s apart moving inward in x (1.5, 1.2, 0.7), then one small
    /// squid at the centre; seven objects, all spawned within 2.25 s.
    /// </summary>
    private IEnumerator Easy2()
    {
        var waveObjs = new GameObject[7];
        waveObjs[0] = Instantiate(cyclopsLeft, new Vector2(-1.5f, 0.5f), Quaternion.identity);
        waveObjs[1] = Instantiate(cyclopsRight, new Vector2(1.5f, 0.5f), Quaternion.identity);
        yield return new WaitForSeconds(0.75f);
        waveObjs[2] = Instantiate(cyclopsLeft, new Vector2(-1.2f, 0.2f), Quaternion.identity);
        waveObjs[3] = Instantiate(cyclopsRight, new Vector2(1.2f, 0.2f), Quaternion.identity);
        yield return new WaitForSeconds(0.75f);
        waveObjs[4] = Instantiate(cyclopsLeft, new Vector2(-0.7f, 0.8f), Quaternion.identity);
        waveObjs[5] = Instantiate(cyclopsRight, new Vector2(0.7f, 0.8f), Quaternion.identity);
        yield return new WaitForSeconds(0.75f);
        waveObjs[6] = Instantiate(squidSmall, new Vector2(0f, 1.5f), Quaternion.identity);

        while (LoopWhileAliveArray(waveObjs))
        {
            yield return new WaitForSeconds(waveLoopTime);
        }

        HandleEndOfWave();
    }

    /// <summary>
    /// Four cyclops pairs and two squids over 9 seconds: waits of 4, 3 and 2 seconds separate the
    /// groups, and the third pair starts near the centre at x = ±0.1.
    /// </summary>
    private IEnumerator Easy3()
    {
        var waveObjs = new GameObject[10];
        waveObjs[0] = Instantiate(cyclopsRight, new Vector2(1f, 0.75f), Quaternion.identity);
        waveObjs[1] = Instantiate(cyclopsLeft, new Vector2(-1f, 0.75f), Quaternion.identity);
        yield return new WaitForSeconds(4);
        waveObjs[2] = Instantiate(squidSmall, new Vector2(-0.75f, 1.5f), Quaternion.identity);
        waveObjs[3] = Instantiate(squidSmall, new Vector2(0.75f, 1.5f), Quaternion.identity);
        waveObjs[4] = Instantiate(cyclopsRight, new Vector2(1f, 0.75f), Quaternion.identity);
        waveObjs[5] = Instantiate(cyclopsLeft, new Vector2(-1f, 0.75f), Quaternion.identity);
        yield return new WaitForSeconds(3f);
        waveObjs[6] = Instantiate(cyclopsRight, new Vector2(0.1f, 0.15f), Quaternion.identity);
        waveObjs[7] = Instantiate(cyclopsLeft, new Vector2(-0.1f, 0.15f), Quaternion.identity);
        yield return new WaitForSeconds(2);
        waveObjs[8] = Instantiate(cyclopsRight, new Vector2(1.2f, 0.45f), Quaternion.identity);
        waveObjs[9] = Instantiate(cyclopsLeft, new Vector2(-1.2f, 0.45f), Quaternion.identity);

        while (LoopWhileAliveArray(waveObjs))
        {
            yield return new WaitForSeconds(waveLoopTime);
        }

        HandleEndOfWave();
    }

    /// <summary>
    /// Spawns all six at once: cyclops at random heights between 0.25 and 1 on both sides, and one
    /// small caterpillar from each side at x = -3 and 2.8 with random heights between -0.25 and
    /// 0.8.
    /// </summary>
    private IEnumerator Easy4()
    {
        var waveObjs = new GameObject[6];
        waveObjs[0] = Instantiate(cyclopsLeft, new Vector2(-1.2f, UnityEngine.Random.Range(0.25f, 1f)), Quaternion.identity);
        waveObjs[1] = Instantiate(cyclopsLeft, new Vector2(-1.4f, UnityEngine.Random.Range(0.25f, 1f)), Quaternion.identity);
        waveObjs[2] = Instantiate(caterpillarLeftSmall, new Vector2(-3f, UnityEngine.Random.Range(-0.25f, 0.8f)), Quaternion.identity);
        waveObjs[3] = Instantiate(caterpillarRightSmall, new Vector2(2.8f, UnityEngine.Random.Range(-0.25f, 0.8f)), Quaternion.identity);
        waveObjs[4] = Instantiate(cyclopsRight, new Vector2(1.2f, UnityEngine.Random.Range(0.25f, 1f)), Quaternion.identity);
        waveObjs[5] = Instantiate(cyclopsRight, new Vector2(1.4f, UnityEngine.Random.Range(0.25f, 1f)), Quaternion.identity);

        while (LoopWhileAliveArray(waveObjs))
        {
            yield return new WaitForSeconds(waveLoopTime);
        }

        HandleEndOfWave();
    }

    /// <summary>
    /// Same three opening pairs as Easy2, then a fourth pair at x = ±1 and two squids at x = ±0.5;
    /// four 0.75 s waits put the last spawn at 3 s.
    /// </summary>
    private IEnumerator Easy5()
    {
        var waveObjs = new GameObject[10];
        waveObjs[0] = Instantiate(cyclopsLeft, new Vector2(-1.5f, 0.5f), Quaternion.identity);
        waveObjs[1] = Instantiate(cyclopsRight, new Vector2(1.5f, 0.5f), Quaternion.identity);
        yield return new WaitForSeconds(0.75f);
        waveObjs[2] = Instantiate(cyclopsLeft, new Vector2(-1.2f, 0.2f), Quaternion.identity);
        waveObjs[3] = Instantiate(cyclopsRight, new Vector2(1.2f, 0.2f), Quaternion.identity);
        yield return new WaitForSeconds(0.75f);
        waveObjs[4] = Instantiate(cyclopsLeft, new Vector2(-0.7f, 0.8f), Quaternion.identity);
        waveObjs[5] = Instantiate(cyclopsRight, new Vector2(0.7f, 0.8f), Quaternion.identity);
        yield return new WaitForSeconds(0.75f);
        waveObjs[6] = Instantiate(cyclopsLeft, new Vector2(-1f, 0.4f), Quaternion.identity);
        waveObjs[7] = Instantiate(cyclopsRight, new Vector2(1f, 0.4f), Quaternion.identity);
        yield return new WaitForSeconds(0.75f);
        waveObjs[8] = Instantiate(squidSmall, new Vector2(0.5f, 1.5f), Quaternion.identity);
        waveObjs[9] = Instantiate(squidSmall, new Vector2(-0.5f, 1.5f), Quaternion.identity);

        while (LoopWhileAliveArray(waveObjs))
        {
            yield return new WaitForSeconds(waveLoopTime);
        }

        HandleEndOfWave();
    }

    /// <summary>
    /// Two medium caterpillars, then two squids after 5 s; the extra 4 s wait before the loop means
    /// the wave cannot end earlier than 9 s after it starts, even if all four are destroyed sooner.
    /// </summary>
    private IEnumerator Easy6()
    {
        var waveObjs = new GameObject[4];
        waveObjs[0] = Instantiate(caterpillarLeftMed, new Vector2(-3f, UnityEngine.Random.Range(-0.25f, 0.8f)), Quaternion.identity);
        waveObjs[1] = Instantiate(caterpillarRightMed, new Vector2(2.8f, UnityEngine.Random.Range(-0.25f, 0.8f)), Quaternion.identity);
        yield return new WaitForSeconds(5);
        waveObjs[2] = Instantiate(squidSmall, new Vector2(0.7f, 1.5f), Quaternion.identity);
        waveObjs[3] = Instantiate(squidSmall, new Vector2(-0.7f, 1.5f), Quaternion.identity);
        yield return new WaitForSeconds(4);

        while (LoopWhileAliveArray(waveObjs))
        {
            yield return new WaitForSeconds(waveLoopTime);
        }

        HandleEndOfWave();
    }

    /// <summary>
    /// One spider at a random point with x in [-1.5, 1.5] and y in [-0.15, 0.5], then after 4 s the
    /// three standard cyclops pairs; the closing 4 s wait keeps the wave open at least 9.5 s (4 +
    /// 0.75 + 0.75 + 4).
    /// </summary>
    private IEnumerator Easy7()
    {
        var waveObjs = new GameObject[7];
        waveObjs[0] = Instantiate(spider, new Vector2(UnityEngine.Random.Range(-1.5f, 1.5f), UnityEngine.Random.Range(-0.15f, 0.5f)), Quaternion.identity);
        yield return new WaitForSeconds(4);
        waveObjs[1] = Instantiate(cyclopsLeft, new Vector2(-1.5f, 0.5f), Quaternion.identity);
        waveObjs[2] = Instantiate(cyclopsRight, new Vector2(1.5f, 0.5f), Quaternion.identity);
        yield return new WaitForSeconds(0.75f);
        waveObjs[3] = Instantiate(cyclopsLeft, new Vector2(-1.2f, 0.2f), Quaternion.identity);
        waveObjs[4] = Instantiate(cyclopsRight, new Vector2(1.2f, 0.2f), Quaternion.identity);
        yield return new WaitForSeconds(0.75f);
        waveObjs[5] = Instantiate(cyclopsLeft, new Vector2(-0.7f, 0.8f), Quaternion.identity);
        waveObjs[6] = Instantiate(cyclopsRight, new Vector2(0.7f, 0.8f), Quaternion.identity);
        yield return new WaitForSeconds(4);

        while (LoopWhileAliveArray(waveObjs))
        {
            yield return new WaitForSeconds(waveLoopTime);
        }

        HandleEndOfWave();
    }

    /// <summary>
    /// Two medium caterpillars and, 4 s later, a spider at a random spot; three objects in all.
    /// </summary>
    private IEnumerator Easy8()
    {
        var waveObjs = new GameObject[3];
        waveObjs[0] = Instantiate(caterpillarLeftMed, new Vector2(-3f, UnityEngine.Random.Range(-0.25f, 0.8f)), Quaternion.identity);
        waveObjs[1] = Instantiate(caterpillarRightMed, new Vector2(2.8f, UnityEngine.Random.Range(-0.25f, 0.8f)), Quaternion.identity);
        yield return new WaitForSeconds(4);
        waveObjs[2] = Instantiate(spider, new Vector2(UnityEngine.Random.Range(-1.5f, 1.5f), UnityEngine.Random.Range(-0.15f, 0.5f)), Quaternion.identity);

        while (LoopWhileAliveArray(waveObjs))
        {
            yield return new WaitForSeconds(waveLoopTime);
        }

        HandleEndOfWave();
    }

    /// <summary>
    /// Three flounders one second apart, starting at y between 1.5 and 2; the first takes its x
    /// from -1.5 to -0.25, the second from the bounds 1.5 and 0.25, and the third sits within 0.15
    /// of centre at y = 2.
    /// </summary>
    private IEnumerator Easy9()
    {
        var waveObjs = new GameObject[3];
        waveObjs[0] = Instantiate(flounder, new Vector2(UnityEngine.Random.Range(-1.5f, -0.25f), UnityEngine.Random.Range(1.5f, 2f)), Quaternion.identity);
        yield return new WaitForSeconds(1);
        waveObjs[1] = Instantiate(flounder, new Vector2(UnityEngine.Random.Range(1.5f, 0.25f), UnityEngine.Random.Range(1.5f, 2f)), Quaternion.identity);
        yield return new WaitForSeconds(1);
        waveObjs[2] = Instantiate(flounder, new Vector2(UnityEngine.Random.Range(-0.15f, 0.15f), 2f), Quaternion.identity);

        while (LoopWhileAliveArray(waveObjs))
        {
            yield return new WaitForSeconds(waveLoopTime);
        }

        HandleEndOfWave();
    }

    /// <summary>
    /// The standard three cyclops pairs followed by a flounder within 0.15 of centre at y = 2.
    /// </summary>
    private IEnumerator Easy10()
    {
        var waveObjs = new GameObject[7];
        waveObjs[0] = Instantiate(cyclopsLeft, new Vector2(-1.5f, 0.5f), Quaternion.identity);
        waveObjs[1] = Instantiate(cyclopsRight, new Vector2(1.5f, 0.5f), Quaternion.identity);
        yield return new WaitForSeconds(0.75f);
        waveObjs[2] = Instantiate(cyclopsLeft, new Vector2(-1.2f, 0.2f), Quaternion.identity);
        waveObjs[3] = Instantiate(cyclopsRight, new Vector2(1.2f, 0.2f), Quaternion.identity);
        yield return new WaitForSeconds(0.75f);
        waveObjs[4] = Instantiate(cyclopsLeft, new Vector2(-0.7f, 0.8f), Quaternion.identity);
        waveObjs[5] = Instantiate(cyclopsRight, new Vector2(0.7f, 0.8f), Quaternion.identity);
        yield return new WaitForSeconds(0.75f);
        waveObjs[6] = Instantiate(flounder, new Vector2(UnityEngine.Random.Range(-0.15f, 0.15f), 2f), Quaternion.identity);

        while (LoopWhileAliveArray(waveObjs))
        {
            yield return new WaitForSeconds(waveLoopTime);
        }

        HandleEndOfWave();
    }

    /// <summary>
    /// Two squids, a third at the centre 1.5 s later, then after 4 more seconds two flounders at y
    /// = 2 on opposite sides; -0f is the same value as 0f.
    /// </summary>
    private IEnumerator Easy11()
    {
        var waveObjs = new GameObject[5];
        waveObjs[0] = Instantiate(squidSmall, new Vector2(0.7f, 1.5f), Quaternion.identity);
        waveObjs[1] = Instantiate(squidSmall, new Vector2(-0.7f, 1.5f), Quaternion.identity);
        yield return new WaitForSeconds(1.5f);
        waveObjs[2] = Instantiate(squidSmall, new Vector2(-0f, 1.5f), Quaternion.identity);
        yield return new WaitForSeconds(4);
        waveObjs[3] = Instantiate(flounder, new Vector2(UnityEngine.Random.Range(-1.5f, -0.25f), 2f), Quaternion.identity);
        waveObjs[4] = Instantiate(flounder, new Vector2(UnityEngine.Random.Range(1.5f, 0.25f), 2f), Quaternion.identity);

        while (LoopWhileAliveArray(waveObjs))
        {
            yield return new WaitForSeconds(waveLoopTime);
        }

        HandleEndOfWave();
    }

    /// <summary>
    /// Cyclops pairs with heights 0.8 and 0.6 swapped between sides, two flounders at x = ±1, and
    /// one medium caterpillar entering from the right at x = 2.8 after a further 3 s.
    /// </summary>
    private IEnumerator Easy12()
    {
        var waveObjs = new GameObject[7];
        waveObjs[0] = Instantiate(cyclopsLeft, new Vector2(-1.2f, 0.8f), Quaternion.identity);
        waveObjs[1] = Instantiate(cyclopsRight, new Vector2(1.2f, 0.6f), Quaternion.identity);
        yield return new WaitForSeconds(0.25f);
        waveObjs[2] = Instantiate(cyclopsLeft, new Vector2(-0.7f, 0.6f), Quaternion.identity);
        waveObjs[3] = Instantiate(cyclopsRight, new Vector2(0.7f, 0.8f), Quaternion.identity);
        yield return new WaitForSeconds(0.75f);
        waveObjs[4] = Instantiate(flounder, new Vector2(-1f, 2f), Quaternion.identity);
        waveObjs[5] = Instantiate(flounder, new Vector2(1f, 2f), Quaternion.identity);
        yield return new WaitForSeconds(3f);
        waveObjs[6] = Instantiate(caterpillarRightMed, new Vector2(2.8f, UnityEngine.Random.Range(-0.25f, 0.8f)), Quaternion.identity);

        while (LoopWhileAliveArray(waveObjs))
        {
            yield return new WaitForSeconds(waveLoopTime);
        }

        HandleEndOfWave();
    }

    /// <summary>
    /// Spawns everything at once: two flounders at y = 2 on either side and a spider at a random
    /// spot.
    /// </summary>
    private IEnumerator Easy13()
    {
        var waveObjs = new GameObject[3];
        waveObjs[0] = Instantiate(flounder, new Vector2(UnityEngine.Random.Range(-1.5f, -0.25f), 2f), Quaternion.identity);
        waveObjs[1] = Instantiate(flounder, new Vector2(UnityEngine.Random.Range(1.5f, 0.25f), 2f), Quaternion.identity);
        waveObjs[2] = Instantiate(spider, new Vector2(UnityEngine.Random.Range(-1.5f, 1.5f), UnityEngine.Random.Range(-0.15f, 0.5f)), Quaternion.identity);

        while (LoopWhileAliveArray(waveObjs))
        {
            yield return new WaitForSeconds(waveLoopTime);
        }

        HandleEndOfWave();
    }

    /// <summary>
    /// Two small caterpillars, a flounder at centre 2 s later, then a second caterpillar pair 0.5 s
    /// after that; five objects.
    /// </summary>
    private IEnumerator Easy14()
    {
        var waveObjs = new GameObject[5];
        waveObjs[0] = Instantiate(caterpillarLeftSmall, new Vector2(-3f, UnityEngine.Random.Range(-0.25f, 0.8f)), Quaternion.identity);
        waveObjs[1] = Instantiate(caterpillarRightSmall, new Vector2(2.8f, UnityEngine.Random.Range(-0.25f, 0.8f)), Quaternion.identity);
        yield return new WaitForSeconds(2);
        waveObjs[2] = Instantiate(flounder, new Vector2(0f, 2f), Quaternion.identity);
        yield return new WaitForSeconds(0.5f);
        waveObjs[3] = Instantiate(caterpillarLeftSmall, new Vector2(-3f, UnityEngine.Random.Range(-0.25f, 0.8f)), Quaternion.identity);
        waveObjs[4] = Instantiate(caterpillarRightSmall, new Vector2(2.8f, UnityEngine.Random.Range(-0.25f, 0.8f)), Quaternion.identity);

        while (LoopWhileAliveArray(waveObjs))
        {
            yield return new WaitForSeconds(waveLoopTime);
        }

        HandleEndOfWave();
    }

    /// <summary>
    /// Spider first, then a centre flounder after 2 s and a small caterpillar pair 0.5 s later.
    /// </summary>
    private IEnumerator Easy15()
    {
        var waveObjs = new GameObject[4];
        waveObjs[0] = Instantiate(spider, new Vector2(UnityEngine.Random.Range(-1.5f, 1.5f), UnityEngine.Random.Range(-0.15f, 0.5f)), Quaternion.identity);
        yield return new WaitForSeconds(2);
        waveObjs[1] = Instantiate(flounder, new Vector2(0f, 2f), Quaternion.identity);
        yield return new WaitForSeconds(0.5f);
        waveObjs[2] = Instantiate(caterpillarLeftSmall, new Vector2(-3f, UnityEngine.Random.Range(-0.25f, 0.8f)), Quaternion.identity);
        waveObjs[3] = Instantiate(caterpillarRightSmall, new Vector2(2.8f, UnityEngine.Random.Range(-0.25f, 0.8f)), Quaternion.identity);

        while (LoopWhileAliveArray(waveObjs))
        {
            yield return new WaitForSeconds(waveLoopTime);
        }

        HandleEndOfWave();
    }

    /// <summary>
    /// Two cyclops pairs one second apart, the second pair 0.1 closer to centre than the first.
    /// </summary>
    private IEnumerator Easy16()
    {
        var waveObjs = new GameObject[4];
        waveObjs[0] = Instantiate(cyclopsLeft, new Vector2(-1f, 0.5f), Quaternion.identity);
        waveObjs[1] = Instantiate(cyclopsRight, new Vector2(1f, 0.5f), Quaternion.identity);
        yield return new WaitForSeconds(1);
        waveObjs[2] = Instantiate(cyclopsLeft, new Vector2(-0.9f, 0.5f), Quaternion.identity);
        waveObjs[3] = Instantiate(cyclopsRight, new Vector2(0.9f, 0.5f), Quaternion.identity);

        while (LoopWhileAliveArray(waveObjs))
        {
            yield return new WaitForSeconds(waveLoopTime);
        }

        HandleEndOfWave();
    }

    /// <summary>
    /// A cyclops pair, then a spider 3 s later.
    /// </summary>
    private IEnumerator Easy17()
    {
        var waveObjs = new GameObject[3];
        waveObjs[0] = Instantiate(cyclopsLeft, new Vector2(-1f, 0.5f), Quaternion.identity);
        waveObjs[1] = Instantiate(cyclopsRight, new Vector2(1f, 0.5f), Quaternion.identity);
        yield return new WaitForSeconds(3);
        waveObjs[2] = Instantiate(spider, new Vector2(UnityEngine.Random.Range(-1.5f, 1.5f), UnityEngine.Random.Range(-0.15f, 0.5f)), Quaternion.identity);

        while (LoopWhileAliveArray(waveObjs))
        {
            yield return new WaitForSeconds(waveLoopTime);
        }

        HandleEndOfWave();
    }

    /// <summary>
    /// A cyclops pair, then after 3 s two more pairs only 0.25 s apart, with the heights of each
    /// pair differing between left and right.
    /// </summary>
    private IEnumerator Easy18()
    {
        var waveObjs = new GameObject[6];
        waveObjs[0] = Instantiate(cyclopsLeft, new Vector2(-1f, 0.5f), Quaternion.identity);
        waveObjs[1] = Instantiate(cyclopsRight, new Vector2(1f, 0.5f), Quaternion.identity);
        yield return new WaitForSeconds(3f);
        waveObjs[2] = Instantiate(cyclopsLeft, new Vector2(-1.2f, 0.8f), Quaternion.identity);
        waveObjs[3] = Instantiate(cyclopsRight, new Vector2(1.2f, 0.6f), Quaternion.identity);
        yield return new WaitForSeconds(0.25f);
        waveObjs[4] = Instantiate(cyclopsLeft, new Vector2(-0.7f, 0.6f), Quaternion.identity);
        waveObjs[5] = Instantiate(cyclopsRight, new Vector2(0.7f, 0.8f), Quaternion.identity);

        while (LoopWhileAliveArray(waveObjs))
        {
            yield return new WaitForSeconds(waveLoopTime);
        }

        HandleEndOfWave();
    }

    /// <summary>
    /// Uses the cyclopsRight prefab for all six spawns, including those at negative x, with the
    /// same positions and timing as Easy18; the wave then stays open at least one more second
    /// before polling starts.
    /// </summary>
    private IEnumerator Easy19()
    {
        var waveObjs = new GameObject[6];
        waveObjs[0] = Instantiate(cyclopsRight, new Vector2(-1f, 0.5f), Quaternion.identity);
        waveObjs[1] = Instantiate(cyclopsRight, new Vector2(1f, 0.5f), Quaternion.identity);
        yield return new WaitForSeconds(3f);
        waveObjs[2] = Instantiate(cyclopsRight, new Vector2(-1.2f, 0.8f), Quaternion.identity);
        waveObjs[3] = Instantiate(cyclopsRight, new Vector2(1.2f, 0.6f), Quaternion.identity);
        yield return new WaitForSeconds(0.25f);
        waveObjs[4] = Instantiate(cyclopsRight, new Vector2(-0.7f, 0.6f), Quaternion.identity);
        waveObjs[5] = Instantiate(cyclopsRight, new Vector2(0.7f, 0.8f), Quaternion.identity);

        yield return new WaitForSeconds(1f);
        while (LoopWhileAliveArray(waveObjs))
        {
            yield return new WaitForSeconds(waveLoopTime);
        }

        HandleEndOfWave();
    }

    /// <summary>
    /// Same positions and timing as Easy19, but every spawn uses the cyclopsLeft prefab, including
    /// those at positive x.
    /// </summary>
    private IEnumerator Easy20()
    {
        var waveObjs = new GameObject[6];
        waveObjs[0] = Instantiate(cyclopsLeft, new Vector2(-1f, 0.5f), Quaternion.identity);
        waveObjs[1] = Instantiate(cyclopsLeft, new Vector2(1f, 0.5f), Quaternion.identity);
        yield return new WaitForSeconds(3f);
        waveObjs[2] = Instantiate(cyclopsLeft, new Vector2(-1.2f, 0.8f), Quaternion.identity);
        waveObjs[3] = Instantiate(cyclopsLeft, new Vector2(1.2f, 0.6f), Quaternion.identity);
        yield return new WaitForSeconds(0.25f);
        waveObjs[4] = Instantiate(cyclopsLeft, new Vector2(-0.7f, 0.6f), Quaternion.identity);
        waveObjs[5] = Instantiate(cyclopsLeft, new Vector2(0.7f, 0.8f), Quaternion.identity);

        yield return new WaitForSeconds(1f);
        while (LoopWhileAliveArray(waveObjs))
        {
            yield return new WaitForSeconds(waveLoopTime);
        }

        HandleEndOfWave();
    }

    /// <summary>
    /// Four cyclopsLeft at mixed x on both sides, then two squids at x = ±1; spawning ends at 1.5 s
    /// and polling starts at 2.5 s.
    /// </summary>
    private IEnumerator Easy21()
    {
        var waveObjs = new GameObject[6];
        waveObjs[0] = Instantiate(cyclopsLeft, new Vector2(-1.5f, 0.5f), Quaternion.identity);
        waveObjs[1] = Instantiate(cyclopsLeft, new Vector2(1f, 0.5f), Quaternion.identity);
        yield return new WaitForSeconds(0.75f);
        waveObjs[2] = Instantiate(cyclopsLeft, new Vector2(-1.2f, 0.2f), Quaternion.identity);
        waveObjs[3] = Instantiate(cyclopsLeft, new Vector2(0.7f, 0.8f), Quaternion.identity);
        yield return new WaitForSeconds(0.75f);
        waveObjs[4] = Instantiate(squidSmall, new Vector2(1f, 1.5f), Quaternion.identity);
        waveObjs[5] = Instantiate(squidSmall, new Vector2(-1f, 1.5f), Quaternion.identity);

        yield return new WaitForSeconds(1f);
        while (LoopWhileAliveArray(waveObjs))
        {
            yield return new WaitForSeconds(waveLoopTime);
        }

        HandleEndOfWave();
    }

    /// <summary>
    /// From here on, waves collect instances in a List, so no size is fixed upfront and each Add
    /// both spawns and records the object. This wave spawns a flayer near centre plus one cyclops
    /// per side at x in [0, 1.9] or [-1.9, 0] and y in [0, 0.9].
    /// </summary>
    private IEnumerator Easy22()
    {
        var waveObjs = new List<GameObject>();
        waveObjs.Add(Instantiate(flayer, new Vector2(0.2f, 0.5f), Quaternion.identity));
        waveObjs.Add(Instantiate(cyclopsRight, new Vector2(UnityEngine.Random.Range(0f, 1.9f), UnityEngine.Random.Range(0f, 0.9f)), Quaternion.identity));
        waveObjs.Add(Instantiate(cyclopsLeft, new Vector2(UnityEngine.Random.Range(-1.9f, 0f), UnityEngine.Random.Range(0f, 0.9f)), Quaternion.identity));

        while (LoopWhileAlive(waveObjs))
        {
            yield return new WaitForSeconds(waveLoopTime);
        }

        HandleEndOfWave();
    }

    /// <summary>
    /// An umbrella fish near the ocean floor at y = -1.6, with the same cyclops layout as the first
    /// two steps of Easy1.
    /// </summary>
    private IEnumerator Easy23()
    {
        var waveObjs = new List<GameObject>();
        waveObjs.Add(Instantiate(umbrellaFish, new Vector2(-1f, -1.6f), Quaternion.identity));
        waveObjs.Add(Instantiate(cyclopsLeft, new Vector2(-1f, 0.5f), Quaternion.identity));
        waveObjs.Add(Instantiate(cyclopsRight, new Vector2(1f, 0.5f), Quaternion.identity));

        yield return new WaitForSeconds(1);
        waveObjs.Add(Instantiate(cyclopsLeft, new Vector2(-1.6f, 0.2f), Quaternion.identity));
        waveObjs.Add(Instantiate(cyclopsRight, new Vector2(1.6f, 0.2f), Quaternion.identity));

        while (LoopWhileAlive(waveObjs))
        {
            yield return new WaitForSeconds(waveLoopTime);
        }

        HandleEndOfWave();
    }

    /// <summary>
    /// Two umbrella fish on the floor 0.2 s apart, one random cyclops per side, then a second
    /// random cyclops pair after one more second.
    /// </summary>
    private IEnumerator Easy24()
    {
        var waveObjs = new List<GameObject>();
        waveObjs.Add(Instantiate(umbrellaFish, new Vector2(-1f, -1.6f), Quaternion.identity));

        yield return new WaitForSeconds(0.2f);
        waveObjs.Add(Instantiate(umbrellaFish, new Vector2(1f, -1.6f), Quaternion.identity));
        waveObjs.Add(Instantiate(cyclopsRight, new Vector2(UnityEngine.Random.Range(0f, 1.9f), UnityEngine.Random.Range(0f, 0.9f)), Quaternion.identity));
        waveObjs.Add(Instantiate(cyclopsLeft, new Vector2(UnityEngine.Random.Range(-1.9f, 0f), UnityEngine.Random.Range(0f, 0.9f)), Quaternion.identity));

        yield return new WaitForSeconds(1);
        waveObjs.Add(Instantiate(cyclopsRight, new Vector2(UnityEngine.Random.Range(0f, 1.9f), UnityEngine.Random.Range(0f, 0.9f)), Quaternion.identity));
        waveObjs.Add(Instantiate(cyclopsLeft, new Vector2(UnityEngine.Random.Range(-1.9f, 0f), UnityEngine.Random.Range(0f, 0.9f)), Quaternion.identity));

        while (LoopWhileAlive(waveObjs))
        {
            yield return new WaitForSeconds(waveLoopTime);
        }

        HandleEndOfWave();
    }

    /// <summary>
    /// Five cyclopsRight at random points in the right half, each separated by a random wait of 0
    /// to 0.2 s, so all five appear within 0.8 s.
    /// </summary>
    private IEnumerator Easy25()
    {
        var waveObjs = new List<GameObject>();
        waveObjs.Add(Instantiate(cyclopsRight, new Vector2(UnityEngine.Random.Range(0f, 1.9f), UnityEngine.Random.Range(0f, 0.9f)), Quaternion.identity));

        yield return new WaitForSeconds(UnityEngine.Random.Range(0f, 0.2f));
        waveObjs.Add(Instantiate(cyclopsRight, new Vector2(UnityEngine.Random.Range(0f, 1.9f), UnityEngine.Random.Range(0f, 0.9f)), Quaternion.identity));

        yield return new WaitForSeconds(UnityEngine.Random.Range(0f, 0.2f));
        waveObjs.Add(Instantiate(cyclopsRight, new Vector2(UnityEngine.Random.Range(0f, 1.9f), UnityEngine.Random.Range(0f, 0.9f)), Quaternion.identity));

        yield return new WaitForSeconds(UnityEngine.Random.Range(0f, 0.2f));
        waveObjs.Add(Instantiate(cyclopsRight, new Vector2(UnityEngine.Random.Range(0f, 1.9f), UnityEngine.Random.Range(0f, 0.9f)), Quaternion.identity));

        yield return new WaitForSeconds(UnityEngine.Random.Range(0f, 0.2f));
        waveObjs.Add(Instantiate(cyclopsRight, new Vector2(UnityEngine.Random.Range(0f, 1.9f), UnityEngine.Random.Range(0f, 0.9f)), Quaternion.identity));

        while (LoopWhileAlive(waveObjs))
        {
            yield return new WaitForSeconds(waveLoopTime);
        }

        HandleEndOfWave();
    }

    /// <summary>
    /// Same as Easy25 but with cyclopsLeft in the left half, x in [-1.9, 0].
    /// </summary>
    private IEnumerator Easy26()
    {
        var waveObjs = new List<GameObject>();
        waveObjs.Add(Instantiate(cyclopsLeft, new Vector2(UnityEngine.Random.Range(-1.9f, 0f), UnityEngine.Random.Range(0f, 0.9f)), Quaternion.identity));

        yield return new WaitForSeconds(UnityEngine.Random.Range(0f, 0.2f));
        waveObjs.Add(Instantiate(cyclopsLeft, new Vector2(UnityEngine.Random.Range(-1.9f, 0f), UnityEngine.Random.Range(0f, 0.9f)), Quaternion.identity));

        yield return new WaitForSeconds(UnityEngine.Random.Range(0f, 0.2f));
        waveObjs.Add(Instantiate(cyclopsLeft, new Vector2(UnityEngine.Random.Range(-1.9f, 0f), UnityEngine.Random.Range(0f, 0.9f)), Quaternion.identity));

        yield return new WaitForSeconds(UnityEngine.Random.Range(0f, 0.2f));
        waveObjs.Add(Instantiate(cyclopsLeft, new Vector2(UnityEngine.Random.Range(-1.9f, 0f), UnityEngine.Random.Range(0f, 0.9f)), Quaternion.identity));

        yield return new WaitForSeconds(UnityEngine.Random.Range(0f, 0.2f));
        waveObjs.Add(Instantiate(cyclopsLeft, new Vector2(UnityEngine.Random.Range(-1.9f, 0f), UnityEngine.Random.Range(0f, 0.9f)), Quaternion.identity));

        while (LoopWhileAlive(waveObjs))
        {
            yield return new WaitForSeconds(waveLoopTime);
        }

        HandleEndOfWave();
    }

    /// <summary>
    /// Opens with an umbrella fish, two squids and a random cyclops pair together, adds another
    /// random pair after 0.5 to 1.2 s, then a second umbrella fish 0.2 s later.
    /// </summary>
    private IEnumerator Easy27()
    {
        var waveObjs = new List<GameObject>();
        waveObjs.Add(Instantiate(umbrellaFish, new Vector2(-1f, -1.6f), Quaternion.identity));
        waveObjs.Add(Instantiate(squidSmall, new Vector2(-0.75f, 1.5f), Quaternion.identity));
        waveObjs.Add(Instantiate(squidSmall, new Vector2(0.75f, 1.5f), Quaternion.identity));
        waveObjs.Add(Instantiate(cyclopsLeft, new Vector2(UnityEngine.Random.Range(-1.9f, 0f), UnityEngine.Random.Range(0f, 0.9f)), Quaternion.identity));
        waveObjs.Add(Instantiate(cyclopsRight, new Vector2(UnityEngine.Random.Range(0f, 1.9f), UnityEngine.Random.Range(0f, 0.9f)), Quaternion.identity));

        yield return new WaitForSeconds(UnityEngine.Random.Range(0.5f, 1.2f));
        waveObjs.Add(Instantiate(cyclopsLeft, new Vector2(UnityEngine.Random.Range(-1.9f, 0f), UnityEngine.Random.Range(0f, 0.9f)), Quaternion.identity));
        waveObjs.Add(Instantiate(cyclopsRight, new Vector2(UnityEngine.Random.Range(0f, 1.9f), UnityEngine.Random.Range(0f, 0.9f)), Quaternion.identity));

        yield return new WaitForSeconds(0.2f);
        waveObjs.Add(Instantiate(umbrellaFish, new Vector2(1f, -1.6f), Quaternion.identity));

        while (LoopWhileAlive(waveObjs))
        {
            yield return new WaitForSeconds(waveLoopTime);
        }

        HandleEndOfWave();
    }

    /// <summary>
    /// An umbrella fish slightly left of centre and three small caterpillars from the right at
    /// random gaps of 0.2 to 0.5 s, with a random cyclops pair arriving alongside the third
    /// caterpillar.
    /// </summary>
    private IEnumerator Easy28()
    {
        var waveObjs = new List<GameObject>();
        waveObjs.Add(Instantiate(umbrellaFish, new Vector2(-0.2f, -1.6f), Quaternion.identity));
        waveObjs.Add(Instantiate(caterpillarRightSmall, new Vector2(2.8f, UnityEngine.Random.Range(-0.25f, 0.8f)), Quaternion.identity));
        yield return new WaitForSeconds(UnityEngine.Random.Range(0.2f, 0.5f));
        waveObjs.Add(Instantiate(caterpillarRightSmall, new Vector2(2.8f, UnityEngine.Random.Range(-0.25f, 0.8f)), Quaternion.identity));
        yield return new WaitForSeconds(UnityEngine.Random.Range(0.2f, 0.5f));
        waveObjs.Add(Instantiate(caterpillarRightSmall, new Vector2(2.8f, UnityEngine.Random.Range(-0.25f, 0.8f)), Quaternion.identity));
        waveObjs.Add(Instantiate(cyclopsLeft, new Vector2(UnityEngine.Random.Range(-1.9f, 0f), UnityEngine.Random.Range(0f, 0.9f)), Quaternion.identity));
        waveObjs.Add(Instantiate(cyclopsRight, new Vector2(UnityEngine.Random.Range(0f, 1.9f), UnityEngine.Random.Range(0f, 0.9f)), Quaternion.identity));

        while (LoopWhileAlive(waveObjs))
        {
            yield return new WaitForSeconds(waveLoopTime);
        }

        HandleEndOfWave();
    }

    /// <summary>
    /// Five small caterpillars from the left, each followed by a 0.2 to 0.5 s wait; the wait after
    /// the fifth also delays polling, so spawning and waiting take 1 to 2.5 s.
    /// </summary>
    private IEnumerator Easy29()
    {
        var waveObjs = new List<GameObject>();
        waveObjs.Add(Instantiate(caterpillarLeftSmall, new Vector2(-3f, UnityEngine.Random.Range(-0.25f, 0.8f)), Quaternion.identity));
        yield return new WaitForSeconds(UnityEngine.Random.Range(0.2f, 0.5f));
        waveObjs.Add(Instantiate(caterpillarLeftSmall, new Vector2(-3f, UnityEngine.Random.Range(-0.25f, 0.8f)), Quaternion.identity));
        yield return new WaitForSeconds(UnityEngine.Random.Range(0.2f, 0.5f));
        waveObjs.Add(Instantiate(caterpillarLeftSmall, new Vector2(-3f, UnityEngine.Random.Range(-0.25f, 0.8f)), Quaternion.identity));
        yield return new WaitForSeconds(UnityEngine.Random.Range(0.2f, 0.5f));
        waveObjs.Add(Instantiate(caterpillarLeftSmall, new Vector2(-3f, UnityEngine.Random.Range(-0.25f, 0.8f)), Quaternion.identity));
        yield return new WaitForSeconds(UnityEngine.Random.Range(0.2f, 0.5f));
        waveObjs.Add(Instantiate(caterpillarLeftSmall, new Vector2(-3f, UnityEngine.Random.Range(-0.25f, 0.8f)), Quaternion.identity));
        yield return new WaitForSeconds(UnityEngine.Random.Range(0.2f, 0.5f));

        while (LoopWhileAlive(waveObjs))
        {
            yield return new WaitForSeconds(waveLoopTime);
        }

        HandleEndOfWave();
    }

    /// <summary>
    /// Alternates floor and surface enemies: umbrella fish, centre flounder, two squids at x =
    /// ±0.9, then a second umbrella fish, with 0.2 to 0.5 s between steps.
    /// </summary>
    private IEnumerator Easy30()
    {
        var waveObjs = new List<GameObject>();
        waveObjs.Add(Instantiate(umbrellaFish, new Vector2(-0.6f, -1.6f), Quaternion.identity));
        yield return new WaitForSeconds(UnityEngine.Random.Range(0.2f, 0.5f));
        waveObjs.Add(Instantiate(flounder, new Vector2(UnityEngine.Random.Range(-0.15f, 0.15f), 2f), Quaternion.identity));
        yield return new WaitForSeconds(UnityEngine.Random.Range(0.2f, 0.5f));
        waveObjs.Add(Instantiate(squidSmall, new Vector2(-0.9f, 1.5f), Quaternion.identity));
        waveObjs.Add(Instantiate(squidSmall, new Vector2(0.9f, 1.5f), Quaternion.identity));
        yield return new WaitForSeconds(UnityEngine.Random.Range(0.2f, 0.5f));
        waveObjs.Add(Instantiate(umbrellaFish, new Vector2(0.6f, -1.6f), Quaternion.identity));

        while (LoopWhileAlive(waveObjs))
        {
            yield return new WaitForSeconds(waveLoopTime);
        }

        HandleEndOfWave();
    }

    /// <summary>
    /// Two umbrella fish at x = ±0.8, then a spider after 0.5 to 1 s.
    /// </summary>
    private IEnumerator Easy31()
    {
        var waveObjs = new List<GameObject>();
        waveObjs.Add(Instantiate(umbrellaFish, new Vector2(-0.8f, -1.6f), Quaternion.identity));
        waveObjs.Add(Instantiate(umbrellaFish, new Vector2(0.8f, -1.6f), Quaternion.identity));
        yield return new WaitForSeconds(UnityEngine.Random.Range(0.5f, 1f));
        waveObjs.Add(Instantiate(spider, new Vector2(UnityEngine.Random.Range(-1.5f, 1.5f), UnityEngine.Random.Range(-0.15f, 0.5f)), Quaternion.identity));

        while (LoopWhileAlive(waveObjs))
        {
            yield return new WaitForSeconds(waveLoopTime);
        }

        HandleEndOfWave();
    }

    /// <summary>
    /// Two umbrella fish, two medium caterpillars from the left after 0.5 to 1 s, then two from the
    /// right after a further 1.5 to 2 s; the caterpillars of each pair share x but get separate
    /// random heights.
    /// </summary>
    private IEnumerator Easy32()
    {
        var waveObjs = new List<GameObject>();
        waveObjs.Add(Instantiate(umbrellaFish, new Vector2(-0.8f, -1.6f), Quaternion.identity));
        waveObjs.Add(Instantiate(umbrellaFish, new Vector2(0.8f, -1.6f), Quaternion.identity));
        yield return new WaitForSeconds(UnityEngine.Random.Range(0.5f, 1f));
        waveObjs.Add(Instantiate(caterpillarLeftMed, new Vector2(-3f, UnityEngine.Random.Range(-0.25f, 0.8f)), Quaternion.identity));
        waveObjs.Add(Instantiate(caterpillarLeftMed, new Vector2(-3f, UnityEngine.Random.Range(-0.25f, 0.8f)), Quaternion.identity));
        yield return new WaitForSeconds(UnityEngine.Random.Range(1.5f, 2f));
        waveObjs.Add(Instantiate(caterpillarRightMed, new Vector2(2.8f, UnityEngine.Random.Range(-0.25f, 0.8f)), Quaternion.identity));
        waveObjs.Add(Instantiate(caterpillarRightMed, new Vector2(2.8f, UnityEngine.Random.Range(-0.25f, 0.8f)), Quaternion.identity));

        while (LoopWhileAlive(waveObjs))
        {
            yield return new WaitForSeconds(waveLoopTime);
        }

        HandleEndOfWave();
    }

    /// <summary>
    /// Two flounders at y = 2, then after 2 s three vipers, the outer two starting higher at y =
    /// 2.5; the 1 s wait after them delays polling.
    /// </summary>
    private IEnumerator Easy33()
    {
        var waveObjs = new List<GameObject>();
        waveObjs.Add(Instantiate(flounder, new Vector2(UnityEngine.Random.Range(0.5f, 0.15f), 2f), Quaternion.identity));
        waveObjs.Add(Instantiate(flounder, new Vector2(UnityEngine.Random.Range(-0.5f, 0.15f), 2f), Quaternion.identity));

        yield return new WaitForSeconds(2f);
        waveObjs.Add(Instantiate(viper, new Vector2(0f, 2f), Quaternion.identity));
        waveObjs.Add(Instantiate(viper, new Vector2(1f, 2.5f), Quaternion.identity));
        waveObjs.Add(Instantiate(viper, new Vector2(-1f, 2.5f), Quaternion.identity));

        yield return new WaitForSeconds(1f);
        while (LoopWhileAlive(waveObjs))
        {
            yield return new WaitForSeconds(waveLoopTime);
        }

        HandleEndOfWave();
    }

    /// <summary>
    /// A random cyclops pair, a second pair 0.5 s later, then after 2 s a stream of vipers at
    /// random x.
    /// </summary>
    private IEnumerator Easy34()
    {
        var waveObjs = new List<GameObject>();
        waveObjs.Add(Instantiate(cyclopsLeft, new Vector2(UnityEngine.Random.Range(-1.9f, 0f), UnityEngine.Random.Range(0f, 0.9f)), Quaternion.identity));
        waveObjs.Add(Instantiate(cyclopsRight, new Vector2(UnityEngine.Random.Range(0f, 1.9f), UnityEngine.Random.Range(0f, 0.9f)), Quaternion.identity));

        yield return new WaitForSeconds(0.5f);
        waveObjs.Add(Instantiate(cyclopsLeft, new Vector2(UnityEngine.Random.Range(-1.9f, 0f), UnityEngine.Random.Range(0f, 0.9f)), Quaternion.identity));
        waveObjs.Add(Instantiate(cyclopsRight, new Vector2(UnityEngine.Random.Range(0f, 1.9f), UnityEngine.Random.Range(0f, 0.9f)), Quaternion.identity));

        yield return new WaitForSeconds(2f);
        // The int overload of Random.Range excludes its upper bound, so 6 to 11 vipers spawn; with
        // 0.9 s after each, this stretch lasts 5.4 to 9.9 s. Example: 8 vipers take 7.2 s, and
        // polling starts 1 s later.
        var numberOfVipersToSpawn = UnityEngine.Random.Range(6, 12);
        for (var i = 0; i < numberOfVipersToSpawn; i++)
        {
            // Each viper gets its own random x within ±1.15, inside the ±1.2 limit from the note.
            waveObjs.Add(Instantiate(viper, new Vector2(UnityEngine.Random.Range(-1.15f, 1.15f), 2f), Quaternion.identity));
            yield return new WaitForSeconds(0.9f);
        }

        yield return new WaitForSeconds(1f);
        while (LoopWhileAlive(waveObjs))
        {
            yield return new WaitForSeconds(waveLoopTime);
        }

        HandleEndOfWave();
    }

    /// <summary>
    /// Spawns 23 vipers at y = 2, 0.25 s apart, sweeping x from 0 up to 1.75, back down through 0
    /// and on to -1.75; 22 waits put the last spawn 5.5 s in, and polling starts 1 s after that.
    /// </summary>
    private IEnumerator Easy35()
    {
        var waveObjs = new List<GameObject>();
        // One shared delay for every gap below; changing it rescales the whole sweep.
        var waitTime = .25f;

        waveObjs.Add(Instantiate(viper, new Vector2(0f, 2f), Quaternion.identity));
        yield return new WaitForSeconds(waitTime);
        waveObjs.Add(Instantiate(viper, new Vector2(.25f, 2f), Quaternion.identity));
        yield return new WaitForSeconds(waitTime);
        waveObjs.Add(Instantiate(viper, new Vector2(.5f, 2f), Quaternion.identity));
        yield return new WaitForSeconds(waitTime);
        waveObjs.Add(Instantiate(viper, new Vector2(.75f, 2f), Quaternion.identity));
        yield return new WaitForSeconds(waitTime);
        waveObjs.Add(Instantiate(viper, new Vector2(1f, 2f), Quaternion.identity));
        yield return new WaitForSeconds(waitTime);
        waveObjs.Add(Instantiate(viper, new Vector2(1.25f, 2f), Quaternion.identity));
        yield return new WaitForSeconds(waitTime);
        waveObjs.Add(Instantiate(viper, new Vector2(1.5f, 2f), Quaternion.identity));
        yield return new WaitForSeconds(waitTime);
        waveObjs.Add(Instantiate(viper, new Vector2(1.75f, 2f), Quaternion.identity));

        yield return new WaitForSeconds(waitTime);
        // A second viper at 1.75 begins the return sweep, so that x is used twice in a row, 0.25 s
        // apart.
        waveObjs.Add(Instantiate(viper, new Vector2(1.75f, 2f), Quaternion.identity));
        yield return new WaitForSeconds(waitTime);
        waveObjs.Add(Instantiate(viper, new Vector2(1.5f, 2f), Quaternion.identity));
        yield return new WaitForSeconds(waitTime);
        waveObjs.Add(Instantiate(viper, new Vector2(1.25f, 2f), Quaternion.identity));
        yield return new WaitForSeconds(waitTime);
        waveObjs.Add(Instantiate(viper, new Vector2(1f, 2f), Quaternion.identity));
        yield return new WaitForSeconds(waitTime);
        waveObjs.Add(Instantiate(viper, new Vector2(.75f, 2f), Quaternion.identity));
        yield return new WaitForSeconds(waitTime);
        waveObjs.Add(Instantiate(viper, new Vector2(.5f, 2f), Quaternion.identity));

        yield return new WaitForSeconds(waitTime);
        waveObjs.Add(Instantiate(viper, new Vector2(.25f, 2f), Quaternion.identity));
        yield return new WaitForSeconds(waitTime);
        waveObjs.Add(Instantiate(viper, new Vector2(0, 2f), Quaternion.identity));
        yield return new WaitForSeconds(waitTime);
        waveObjs.Add(Instantiate(viper, new Vector2(-.25f, 2f), Quaternion.identity));
        yield return new WaitForSeconds(waitTime);
        waveObjs.Add(Instantiate(viper, new Vector2(-.5f, 2f), Quaternion.identity));
        yield return new WaitForSeconds(waitTime);
        waveObjs.Add(Instantiate(viper, new Vector2(-.75f, 2f), Quaternion.identity));
        yield return new WaitForSeconds(waitTime);
        waveObjs.Add(Instantiate(viper, new Vector2(-1f, 2f), Quaternion.identity));
        yield return new WaitForSeconds(waitTime);
        waveObjs.Add(Instantiate(viper, new Vector2(-1.25f, 2f), Quaternion.identity));
        yield return new WaitForSeconds(waitTime);
        waveObjs.Add(Instantiate(viper, new Vector2(-1.5f, 2f), Quaternion.identity));
        yield return new WaitForSeconds(waitTime);
        waveObjs.Add(Instantiate(viper, new Vector2(-1.75f, 2f), Quaternion.identity));

        yield return new WaitForSeconds(1f);
        while (LoopWhileAlive(waveObjs))
        {
            yield return new WaitForSeconds(waveLoopTime);
        }

        HandleEndOfWave();
    }

    /// <summary>
    /// A small caterpillar pair, then vipers at x = -0.25 and -0.5 after 1 s, and a pair at the
    /// matching positive x 2.75 s later; the outer viper of each pair starts higher at y = 2.25.
    /// </summary>
    private IEnumerator Easy36()
    {
        var waveObjs = new List<GameObject>();
        waveObjs.Add(Instantiate(caterpillarLeftSmall, new Vector2(-3f, UnityEngine.Random.Range(-0.25f, 0.8f)), Quaternion.identity));
        waveObjs.Add(Instantiate(caterpillarRightSmall, new Vector2(2.8f, UnityEngine.Random.Range(-0.25f, 0.8f)), Quaternion.identity));

        yield return new WaitForSeconds(1f);
        waveObjs.Add(Instantiate(viper, new Vector2(-.25f, 2f), Quaternion.identity));
        waveObjs.Add(Instantiate(viper, new Vector2(-.5f, 2.25f), Quaternion.identity));

        yield return new WaitForSeconds(2.75f);
        waveObjs.Add(Instantiate(viper, new Vector2(.25f, 2f), Quaternion.identity));
        waveObjs.Add(Instantiate(viper, new Vector2(.5f, 2.25f), Quaternion.identity));

        yield return new WaitForSeconds(1f);
        while (LoopWhileAlive(waveObjs))
        {
            yield return new WaitForSeconds(waveLoopTime);
        }

        HandleEndOfWave();
    }

    /// <summary>
    /// With the list left empty, the loop test is false at its first check, so this wave calls
    /// HandleEndOfWave one second after it starts.
    /// </summary>
    private IEnumerator Easy()
    {
        var waveObjs = new List<GameObject>();

        yield return new WaitForSeconds(1f);
        while (LoopWhileAlive(waveObjs))
        {
            yield return new WaitForSeconds(waveLoopTime);
        }

        HandleEndOfWave();
    }

    /// <summary>
    /// Returns true at the first argument that is still a live object; UnityEngine.Object's bool
    /// conversion is false for null and for destroyed objects, so false means none remain, and no
    /// arguments also gives false.
    /// </summary>
    private bool LoopWhileAlive(params GameObject[] args)
    {
        foreach (var item in args)
        {
            if (item)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Array form used by Easy1 to Easy21; null slots count as already gone, so only filled slots
    /// can keep the wave running.
    /// </summary>
    private bool LoopWhileAliveArray(GameObject[] args)
    {
        foreach (var item in args)
        {
            if (item)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// List form used by the List-based waves; an empty list returns false, which ends the wave's
    /// loop on its first check.
    /// </summary>
    private bool LoopWhileAlive(List<GameObject> args)
    {
        foreach (var item in args)
        {
            if (item)
            {
                return true;
            }
        }
        return false;
    }
}
