/*
 * Runs scripted enemy waves as coroutines. Each MediumN coroutine spawns clones of the prefab
 * fields at fixed or random 2D positions, with timed pauses between groups, and keeps the clones
 * in an array or list. It then polls every waveLoopTime seconds until all of them are destroyed
 * and calls HandleEndOfWave. StartRandomNextWave takes the next wave number from a stack refilled
 * from 1..maxLevels through Shuffle and starts the coroutine named "Medium" plus that number.
 * Completion is shared through isDone and layersCompleted, which HandleEndOfWave sets and
 * ResetWaveStatus clears. Start must run before StartRandomNextWave because it creates the stack;
 * in test mode one fixed wave starts three seconds in.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using System.Linq;

/// <summary>
/// A MonoBehaviour so it can own coroutines. StartCoroutine with a string looks up a method by that
/// name on this instance, so the MediumN methods must keep exactly those names.
/// </summary>
public class WaveServiceMedium : MonoBehaviour
{
  /// <summary>
  /// When set before play, Start launches testLevel's wave once. The level stack is still built, so
  /// StartRandomNextWave works in test mode as well.
  /// </summary>
  public bool isTesting;
  /// <summary>
  /// Number appended to "Medium" to pick the test wave; 5 starts Medium5. A value such as 0 or 24
  /// gives a name that matches no coroutine in this class.
  /// </summary>
  public int testLevel;
  /// <summary>
  /// Upper bound of the numbers dealt by the level stack, from 1 to maxLevels inclusive. Only 1
  /// through 23 match a MediumN coroutine here. Zero or less leaves the refilled stack empty, so
  /// the Pop in GetNextLevel throws InvalidOperationException.
  /// </summary>
  public int maxLevels;

  /// <summary>
  /// Starts at 1 and rises by one on each GetNextLevel call.
  /// </summary>
  private int currentLevel = 1;
  /// <summary>
  /// Seconds between alive checks once a wave has finished spawning. A cleared wave is therefore
  /// noticed up to 0.25 s after its last enemy is destroyed.
  /// </summary>
  private float waveLoopTime = 0.25f;
  /// <summary>
  /// Prefabs assigned in the Unity inspector; the wave coroutines clone them with Instantiate and
  /// track the clones, never the prefabs themselves.
  /// </summary>
  public GameObject cyclopsLeft;
  public GameObject cyclopsRight;
  public GameObject squidSmall;
  public GameObject spaceFish;
  public GameObject umbrellaFish;
  public GameObject flounder;
  public GameObject caterpillarLeftSmall;
  public GameObject caterpillarRightSmall;
  public GameObject caterpillarLeftMed;
  public GameObject caterpillarRightMed;
  public GameObject spider;
  public GameObject flayer;
  public GameObject cydrill;
  public GameObject cydrills;
  public GameObject ghost;
  public GameObject ghostWithEyes;
  public GameObject caterpillarRight;
  public GameObject caterpillarLeft;
  public GameObject starburst;
  /// <summary>
  /// StartCoroutine with a string runs the coroutine up to its first yield and returns. Building
  /// the stack after that is still in time, because TestLevel waits three seconds before reading
  /// anything.
  /// </summary>
  void Start()
  {
    if (isTesting)
    {
      StartCoroutine("TestLevel");
    }

    levelsStack = new Stack<int>();
  }

  /// <summary>
  /// Delays the test wave by three seconds, then starts it by name.
  /// </summary>
  IEnumerator TestLevel()
  {
    yield return new WaitForSeconds(3f);
    StartCoroutine("Medium" + testLevel);
  }

  /// <summary>
  /// Remaining wave numbers for the current shuffled cycle. It is null until Start runs, goes empty
  /// between cycles, and is refilled only when GetNextLevel finds it empty.
  /// </summary>
  Stack<int> levelsStack;


  /// <summary>
  /// Becomes true when any wave coroutine finishes and stays true until ResetWaveStatus. Polling
  /// GetIsDone alone can't tell how many waves finished; layersCompleted counts that.
  /// </summary>
  bool isDone = false;
  public bool GetIsDone()
  {
    return isDone;
  }

  /// <summary>
  /// Number of HandleEndOfWave calls since the last ResetWaveStatus. Medium16 runs two rounds but
  /// adds only one.
  /// </summary>
  int layersCompleted = 0;
  public int GetLayersCompleted()
  {
    return layersCompleted;
  }

  /// <summary>
  /// Clears both completion fields but doesn't stop running coroutines, so a wave still in progress
  /// sets them again when it ends.
  /// </summary>
  public void ResetWaveStatus()
  {
    isDone = false;
    layersCompleted = 0;
  }

  /// <summary>
  /// Deals one number and starts that wave. Each call starts another coroutine even if an earlier
  /// wave is still running, and all of them write the same isDone and layersCompleted. Start must
  /// have run first, because levelsStack is null before that.
  /// </summary>
  public void StartRandomNextWave()
  {
    string nextLevel = GetNextLevel();
    Debug.Log(nextLevel);
    StartCoroutine("Medium" + nextLevel);
  }

  /// <summary>
  /// Pops the next number as a string, refilling first when the stack is empty. Example with
  /// maxLevels = 3: the first call finds the stack empty, refills it with 1..3 in Shuffle's order
  /// and pops the last one pushed. The next two calls pop the other two, and the fourth call
  /// refills again. No number repeats within a cycle, but the last of one cycle can equal the first
  /// of the next.
  /// </summary>
  string GetNextLevel()
  {
    currentLevel += 1;

    if (levelsStack.Count == 0)
    {
      ResetLevelsStack();
    }

    return levelsStack.Pop().ToString();
  }

  /// <summary>
  /// Builds the list 1..maxLevels, passes it through Shuffle, keeps maxLevels items and pushes them
  /// in that order. A stack pops in reverse, so the sequence is dealt back to front. When reached
  /// from GetNextLevel the stack is already empty, so Clear changes nothing there.
  /// </summary>
  void ResetLevelsStack()
  {
    Debug.Log("Resetting Stack...");
    levelsStack.Clear();
    var levelNumbers = new List<int> { };
    for (int level = 1; level <= maxLevels; level += 1)
    {
      levelNumbers.Add(level);
    }

    foreach (var item in levelNumbers.Shuffle().Take(maxLevels).ToList())
    {
      levelsStack.Push(item);
    }
  }

  /// <summary>
  /// Last step of every MediumN coroutine, run once after its final alive check fails.
  /// </summary>
  void HandleEndOfWave()
  {
    isDone = true;
    layersCompleted += 1;
  }

  /// <summary>
  /// Spawns 12 enemies in four groups with 3, 2 and 3 second pauses, so polling starts 8 s after
  /// the wave begins. A cydrill trio comes first on the right, then a mirrored trio on the left.
  /// Killing enemies early doesn't end the wave, because the alive check runs only after the last
  /// spawn.
  /// </summary>
  IEnumerator Medium1()
  {
    // The array length must be at least the highest index written plus one, or the assignment
    // throws IndexOutOfRangeException. Adding a spawn means enlarging the array too.
    GameObject[] waveObjs = new GameObject[12];
    waveObjs[0] = Instantiate(cyclopsRight, new Vector2(1f, 0.75f), Quaternion.identity);
    waveObjs[1] = Instantiate(cyclopsLeft, new Vector2(-1f, 0.75f), Quaternion.identity);
    waveObjs[2] = Instantiate(cydrills, new Vector2(0, 2.5f), Quaternion.identity);
    yield return new WaitForSeconds(3);
    waveObjs[3] = Instantiate(cydrill, new Vector2(1, 2f), Quaternion.identity);
    waveObjs[4] = Instantiate(cydrill, new Vector2(1.25f, 2.5f), Quaternion.identity);
    waveObjs[5] = Instantiate(cydrill, new Vector2(1.5f, 3f), Quaternion.identity);
    yield return new WaitForSeconds(2);
    waveObjs[6] = Instantiate(cydrills, new Vector2(0, 2.5f), Quaternion.identity);
    waveObjs[7] = Instantiate(cyclopsRight, new Vector2(1.2f, 0.6f), Quaternion.identity);
    waveObjs[8] = Instantiate(cyclopsLeft, new Vector2(-1.2f, 0.6f), Quaternion.identity);
    yield return new WaitForSeconds(3);
    waveObjs[9] = Instantiate(cydrill, new Vector2(-1, 2f), Quaternion.identity);
    waveObjs[10] = Instantiate(cydrill, new Vector2(-1.25f, 2.5f), Quaternion.identity);
    waveObjs[11] = Instantiate(cydrill, new Vector2(-1.5f, 3f), Quaternion.identity);
    // Unity converts an Object to false when it is null or destroyed. This loop therefore keeps
    // going while any spawned enemy still exists, rechecking every waveLoopTime seconds.
    while (LoopWhileAliveArray(waveObjs))
    {
      yield return new WaitForSeconds(waveLoopTime);
    }
    HandleEndOfWave();
  }

  /// <summary>
  /// Opens with a small caterpillar pair at x = -3 and x = 2.8 plus two cydrills, then six more
  /// cydrills in mirrored pairs, then a second caterpillar pair.
  /// </summary>
  IEnumerator Medium2()
  {
    GameObject[] waveObjs = new GameObject[12];
    waveObjs[0] = Instantiate(caterpillarLeftSmall, new Vector2(-3, 0.7f), Quaternion.identity);
    waveObjs[1] = Instantiate(caterpillarRightSmall, new Vector2(2.8f, 0.7f), Quaternion.identity);
    waveObjs[2] = Instantiate(cydrill, new Vector2(-1.75f, 2.5f), Quaternion.identity);
    waveObjs[3] = Instantiate(cydrill, new Vector2(1.75f, 2.5f), Quaternion.identity);
    yield return new WaitForSeconds(3);
    waveObjs[4] = Instantiate(cydrill, new Vector2(-1.65f, 2.5f), Quaternion.identity);
    waveObjs[5] = Instantiate(cydrill, new Vector2(1.65f, 2.5f), Quaternion.identity);
    waveObjs[6] = Instantiate(cydrill, new Vector2(1.55f, 3f), Quaternion.identity);
    waveObjs[7] = Instantiate(cydrill, new Vector2(-1.55f, 3f), Quaternion.identity);
    waveObjs[8] = Instantiate(cydrill, new Vector2(1.45f, 3.5f), Quaternion.identity);
    waveObjs[9] = Instantiate(cydrill, new Vector2(-1.45f, 3.5f), Quaternion.identity);
    yield return new WaitForSeconds(3);
    // Each Random.Range call picks its own height between -0.25 and 0.8, so the two caterpillars
    // usually enter at different heights.
    waveObjs[10] = Instantiate(caterpillarLeftSmall, new Vector2(-3, Random.Range(-0.25f, .8f)), Quaternion.identity);
    waveObjs[11] = Instantiate(caterpillarRightSmall, new Vector2(2.8f, Random.Range(-0.25f, .8f)), Quaternion.identity);
    while (LoopWhileAliveArray(waveObjs))
    {
      yield return new WaitForSeconds(waveLoopTime);
    }
    HandleEndOfWave();
  }
  /// <summary>
  /// Three squid, then three mirrored cyclops layers 0.1 s apart. Here cyclopsRight spawns on the
  /// negative x side and cyclopsLeft on the positive side, the reverse of Medium1.
  /// </summary>
  IEnumerator Medium3()
  {
    GameObject[] waveObjs = new GameObject[13];
    waveObjs[0] = Instantiate(squidSmall, new Vector2(-1.4f, 1.5f), Quaternion.identity);
    waveObjs[1] = Instantiate(squidSmall, new Vector2(1.4f, 1.5f), Quaternion.identity);
    yield return new WaitForSeconds(1.5f);
    waveObjs[2] = Instantiate(squidSmall, new Vector2(0, 1.5f), Quaternion.identity);
    waveObjs[3] = Instantiate(cyclopsRight, new Vector2(-1, .8f), Quaternion.identity);
    waveObjs[4] = Instantiate(cyclopsLeft, new Vector2(1, .8f), Quaternion.identity);
    waveObjs[5] = Instantiate(cyclopsRight, new Vector2(-1, 0.2f), Quaternion.identity);
    waveObjs[6] = Instantiate(cyclopsLeft, new Vector2(1, .2f), Quaternion.identity);
    yield return new WaitForSeconds(.1f);
    waveObjs[7] = Instantiate(cyclopsRight, new Vector2(-1.2f, .6f), Quaternion.identity);
    waveObjs[8] = Instantiate(cyclopsLeft, new Vector2(1.2f, .6f), Quaternion.identity);
    waveObjs[9] = Instantiate(cyclopsRight, new Vector2(-1.2f, 0f), Quaternion.identity);
    waveObjs[10] = Instantiate(cyclopsLeft, new Vector2(1.2f, 0f), Quaternion.identity);
    yield return new WaitForSeconds(.1f);
    waveObjs[11] = Instantiate(cyclopsRight, new Vector2(-1.4f, 0.4f), Quaternion.identity);
    waveObjs[12] = Instantiate(cyclopsLeft, new Vector2(1.4f, 0.4f), Quaternion.identity);
    while (LoopWhileAliveArray(waveObjs))
    {
      yield return new WaitForSeconds(waveLoopTime);
    }
    HandleEndOfWave();
  }
  /// <summary>
  /// Polling starts after 7 s, the sum of the two 3.5 s pauses.
  /// </summary>
  IEnumerator Medium4()
  {
    GameObject[] waveObjs = new GameObject[16];
    waveObjs[0] = Instantiate(cyclopsRight, new Vector2(1, 0.75f), Quaternion.identity);
    waveObjs[1] = Instantiate(cyclopsLeft, new Vector2(-1, 0.75f), Quaternion.identity);
    waveObjs[2] = Instantiate(cyclopsRight, new Vector2(1.2f, 0.6f), Quaternion.identity);
    waveObjs[3] = Instantiate(cyclopsLeft, new Vector2(-1.2f, 0.6f), Quaternion.identity);
    // Slots 14 and 15 are filled before slots 0 to 13. The alive check only asks whether any slot
    // holds a live object, so fill order doesn't matter.
    waveObjs[14] = Instantiate(cydrills, new Vector2(-0.5f, 3.5f), Quaternion.identity);
    waveObjs[15] = Instantiate(cydrills, new Vector2(0.5f, 4.75f), Quaternion.identity);
    yield return new WaitForSeconds(3.5f);
    waveObjs[4] = Instantiate(cydrills, new Vector2(0, 2.25f), Quaternion.identity);
    waveObjs[5] = Instantiate(cydrills, new Vector2(-0.25f, 3.5f), Quaternion.identity);
    waveObjs[6] = Instantiate(cydrills, new Vector2(0.25f, 4.75f), Quaternion.identity);
    yield return new WaitForSeconds(3.5f);
    waveObjs[7] = Instantiate(cydrills, new Vector2(0, 2.25f), Quaternion.identity);
    waveObjs[8] = Instantiate(cydrills, new Vector2(-0.75f, 3.5f), Quaternion.identity);
    waveObjs[9] = Instantiate(cydrills, new Vector2(0.75f, 4.75f), Quaternion.identity);
    waveObjs[10] = Instantiate(cyclopsRight, new Vector2(1.2f, 0.5f), Quaternion.identity);
    waveObjs[11] = Instantiate(cyclopsLeft, new Vector2(-1.2f, 0.5f), Quaternion.identity);
    waveObjs[12] = Instantiate(cyclopsRight, new Vector2(1.4f, 0.4f), Quaternion.identity);
    waveObjs[13] = Instantiate(cyclopsLeft, new Vector2(-1.4f, 0.4f), Quaternion.identity);
    while (LoopWhileAliveArray(waveObjs))
    {
      yield return new WaitForSeconds(waveLoopTime);
    }
    HandleEndOfWave();
  }

  /// <summary>
  /// Opens with a single spider, then three cyclops pairs 0.75 s apart, a cydrills and a squid,
  /// then the same cydrill trios as Medium1. All 16 slots are used, and the pauses add up to 12.25
  /// s before polling.
  /// </summary>
  IEnumerator Medium5()
  {
    GameObject[] waveObjs = new GameObject[16];
    waveObjs[0] = Instantiate(spider, new Vector2(0, 0.5f), Quaternion.identity);

    yield return new WaitForSeconds(2);
    waveObjs[1] = Instantiate(cyclopsLeft, new Vector2(-1.5f, 0.5f), Quaternion.identity);
    waveObjs[2] = Instantiate(cyclopsRight, new Vector2(1.5f, 0.5f), Quaternion.identity);
    yield return new WaitForSeconds(.75f);
    waveObjs[3] = Instantiate(cyclopsLeft, new Vector2(-1.2f, 0.2f), Quaternion.identity);
    waveObjs[4] = Instantiate(cyclopsRight, new Vector2(1.2f, 0.2f), Quaternion.identity);
    yield return new WaitForSeconds(.75f);
    waveObjs[5] = Instantiate(cyclopsLeft, new Vector2(-0.7f, 0.8f), Quaternion.identity);
    waveObjs[6] = Instantiate(cyclopsRight, new Vector2(0.7f, 0.8f), Quaternion.identity);
    yield return new WaitForSeconds(.75f);
    waveObjs[7] = Instantiate(cydrills, new Vector2(0, 2.5f), Quaternion.identity);
    waveObjs[8] = Instantiate(squidSmall, new Vector2(0, 1.5f), Quaternion.identity);
    yield return new WaitForSeconds(3);
    waveObjs[9] = Instantiate(cydrill, new Vector2(1, 2f), Quaternion.identity);
    waveObjs[10] = Instantiate(cydrill, new Vector2(1.25f, 2.5f), Quaternion.identity);
    waveObjs[11] = Instantiate(cydrill, new Vector2(1.5f, 3f), Quaternion.identity);
    yield return new WaitForSeconds(2);
    waveObjs[12] = Instantiate(cydrills, new Vector2(0, 2.5f), Quaternion.identity);
    yield return new WaitForSeconds(3);
    waveObjs[13] = Instantiate(cydrill, new Vector2(-1, 2f), Quaternion.identity);
    waveObjs[14] = Instantiate(cydrill, new Vector2(-1.25f, 2.5f), Quaternion.identity);
    waveObjs[15] = Instantiate(cydrill, new Vector2(-1.5f, 3f), Quaternion.identity);

    while (LoopWhileAliveArray(waveObjs))
    {
      yield return new WaitForSeconds(waveLoopTime);
    }
    HandleEndOfWave();
  }


  /// <summary>
  /// Five squid in three steps 1.5 s apart, then three mirrored cyclops layers 0.1 s apart; 15
  /// slots, all filled.
  /// </summary>
  IEnumerator Medium6()
  {
    GameObject[] waveObjs = new GameObject[15];
    waveObjs[0] = Instantiate(squidSmall, new Vector2(-1.4f, 1.5f), Quaternion.identity);
    waveObjs[1] = Instantiate(squidSmall, new Vector2(1.4f, 1.5f), Quaternion.identity);
    yield return new WaitForSeconds(1.5f);
    waveObjs[2] = Instantiate(squidSmall, new Vector2(.5f, 1.5f), Quaternion.identity);
    waveObjs[3] = Instantiate(squidSmall, new Vector2(-.5f, 1.5f), Quaternion.identity);
    yield return new WaitForSeconds(1.5f);
    waveObjs[4] = Instantiate(squidSmall, new Vector2(0, 1.5f), Quaternion.identity);
    waveObjs[5] = Instantiate(cyclopsRight, new Vector2(-1, .8f), Quaternion.identity);
    waveObjs[6] = Instantiate(cyclopsLeft, new Vector2(1, .8f), Quaternion.identity);
    waveObjs[7] = Instantiate(cyclopsRight, new Vector2(-0.5f, 0.2f), Quaternion.identity);
    waveObjs[8] = Instantiate(cyclopsLeft, new Vector2(0.5f, 0.2f), Quaternion.identity);
    yield return new WaitForSeconds(.1f);
    waveObjs[9] = Instantiate(cyclopsRight, new Vector2(-1.2f, 0.6f), Quaternion.identity);
    waveObjs[10] = Instantiate(cyclopsLeft, new Vector2(1.2f, 0.6f), Quaternion.identity);
    waveObjs[11] = Instantiate(cyclopsRight, new Vector2(-1, 0f), Quaternion.identity);
    waveObjs[12] = Instantiate(cyclopsLeft, new Vector2(1, 0f), Quaternion.identity);
    yield return new WaitForSeconds(.1f);
    waveObjs[13] = Instantiate(cyclopsRight, new Vector2(-1.4f, 0.4f), Quaternion.identity);
    waveObjs[14] = Instantiate(cyclopsLeft, new Vector2(1.4f, 0.4f), Quaternion.identity);
    while (LoopWhileAliveArray(waveObjs))
    {
      yield return new WaitForSeconds(waveLoopTime);
    }
    HandleEndOfWave();
  }

  /// <summary>
  /// Two ghosts, six cydrills after 3 s, four cyclops pairs one second apart, then small
  /// caterpillars at random heights. 18 slots, with 9 s of pauses before polling.
  /// </summary>
  IEnumerator Medium7()
  {
    GameObject[] waveObjs = new GameObject[18];
    waveObjs[0] = Instantiate(ghost, new Vector2(-1.5f, 0.5f), Quaternion.identity);
    waveObjs[1] = Instantiate(ghost, new Vector2(1.5f, 0.5f), Quaternion.identity);
    yield return new WaitForSeconds(3);
    waveObjs[2] = Instantiate(cydrill, new Vector2(-1.65f, 2.5f), Quaternion.identity);
    waveObjs[3] = Instantiate(cydrill, new Vector2(1.65f, 2.5f), Quaternion.identity);
    waveObjs[4] = Instantiate(cydrill, new Vector2(1.55f, 3f), Quaternion.identity);
    waveObjs[5] = Instantiate(cydrill, new Vector2(-1.55f, 3f), Quaternion.identity);
    waveObjs[6] = Instantiate(cydrill, new Vector2(1.45f, 3.5f), Quaternion.identity);
    waveObjs[7] = Instantiate(cydrill, new Vector2(-1.45f, 3.5f), Quaternion.identity);
    yield return new WaitForSeconds(2);
    waveObjs[8] = Instantiate(cyclopsLeft, new Vector2(-0.2f, 0.8f), Quaternion.identity);
    waveObjs[9] = Instantiate(cyclopsRight, new Vector2(0.2f, 0.8f), Quaternion.identity);
    yield return new WaitForSeconds(1f);
    waveObjs[10] = Instantiate(cyclopsLeft, new Vector2(-0.4f, 1f), Quaternion.identity);
    waveObjs[11] = Instantiate(cyclopsRight, new Vector2(0.4f, 1f), Quaternion.identity);
    yield return new WaitForSeconds(1f);
    waveObjs[12] = Instantiate(cyclopsLeft, new Vector2(-0.6f, 0.6f), Quaternion.identity);
    waveObjs[13] = Instantiate(cyclopsRight, new Vector2(0.6f, 0.6f), Quaternion.identity);
    yield return new WaitForSeconds(1f);
    waveObjs[14] = Instantiate(cyclopsLeft, new Vector2(-1f, .2f), Quaternion.identity);
    waveObjs[15] = Instantiate(cyclopsRight, new Vector2(1f, 0.2f), Quaternion.identity);
    yield return new WaitForSeconds(1f);
    waveObjs[16] = Instantiate(caterpillarLeftSmall, new Vector2(-3, Random.Range(-0.25f, .8f)), Quaternion.identity);
    waveObjs[17] = Instantiate(caterpillarRightSmall, new Vector2(2.8f, Random.Range(-0.25f, .8f)), Quaternion.identity);
    while (LoopWhileAliveArray(waveObjs))
    {
      yield return new WaitForSeconds(waveLoopTime);
    }
    HandleEndOfWave();
  }

  /// <summary>
  /// Three enemies spawned at once: a ghostWithEyes at a random x from -1.5 to 1.5 and a full-size
  /// caterpillar pair at random heights. With no pause, polling begins on the first frame.
  /// </summary>
  IEnumerator Medium8()
  {
    GameObject[] waveObjs = new GameObject[3];
    waveObjs[0] = Instantiate(ghostWithEyes, new Vector2(Random.Range(-1.5f, 1.5f), 0.25f), Quaternion.identity);
    waveObjs[1] = Instantiate(caterpillarLeft, new Vector2(-3, Random.Range(-0.25f, .8f)), Quaternion.identity);
    waveObjs[2] = Instantiate(caterpillarRight, new Vector2(2.8f, Random.Range(-0.25f, .8f)), Quaternion.identity);
    while (LoopWhileAliveArray(waveObjs))
    {
      yield return new WaitForSeconds(waveLoopTime);
    }
    HandleEndOfWave();
  }
  /// <summary>
  /// Two medium caterpillar pairs at once, each at its own random height, then a second
  /// ghostWithEyes after 8 s. The wave can't end before that second ghost has spawned.
  /// </summary>
  IEnumerator Medium9()
  {
    GameObject[] waveObjs = new GameObject[6];
    waveObjs[0] = Instantiate(ghostWithEyes, new Vector2(Random.Range(-1.5f, 1.5f), 0.25f), Quaternion.identity);
    waveObjs[1] = Instantiate(caterpillarLeftMed, new Vector2(-3, Random.Range(-0.25f, .8f)), Quaternion.identity);
    waveObjs[2] = Instantiate(caterpillarRightMed, new Vector2(2.8f, Random.Range(-0.25f, .8f)), Quaternion.identity);
    waveObjs[3] = Instantiate(caterpillarLeftMed, new Vector2(-3, Random.Range(-0.25f, .8f)), Quaternion.identity);
    waveObjs[4] = Instantiate(caterpillarRightMed, new Vector2(2.8f, Random.Range(-0.25f, .8f)), Quaternion.identity);
    yield return new WaitForSeconds(8f);
    waveObjs[5] = Instantiate(ghostWithEyes, new Vector2(Random.Range(-1.5f, 1.5f), 0.25f), Quaternion.identity);
    while (LoopWhileAliveArray(waveObjs))
    {
      yield return new WaitForSeconds(waveLoopTime);
    }
    HandleEndOfWave();
  }
  /// <summary>
  /// A ghostWithEyes, two ghosts and two squid one second apart, then two cyclops groups after gaps
  /// of 5 s and 8 s. That makes 15 s of pauses before polling.
  /// </summary>
  IEnumerator Medium10()
  {
    GameObject[] waveObjs = new GameObject[13];
    waveObjs[0] = Instantiate(ghostWithEyes, new Vector2(0, 0.3f), Quaternion.identity);
    yield return new WaitForSeconds(1f);
    waveObjs[1] = Instantiate(ghost, new Vector2(-1, 0.5f), Quaternion.identity);
    waveObjs[2] = Instantiate(ghost, new Vector2(1, 0.5f), Quaternion.identity);
    yield return new WaitForSeconds(1f);
    waveObjs[3] = Instantiate(squidSmall, new Vector2(-1.4f, 1.5f), Quaternion.identity);
    waveObjs[4] = Instantiate(squidSmall, new Vector2(1.4f, 1.5f), Quaternion.identity);
    yield return new WaitForSeconds(5f);
    waveObjs[5] = Instantiate(cyclopsRight, new Vector2(1, 0.75f), Quaternion.identity);
    waveObjs[6] = Instantiate(cyclopsLeft, new Vector2(-1, 0.75f), Quaternion.identity);
    waveObjs[7] = Instantiate(cyclopsRight, new Vector2(1.2f, 0.6f), Quaternion.identity);
    waveObjs[8] = Instantiate(cyclopsLeft, new Vector2(-1.2f, 0.6f), Quaternion.identity);
    yield return new WaitForSeconds(8f);
    waveObjs[9] = Instantiate(cyclopsRight, new Vector2(.5f, .85f), Quaternion.identity);
    waveObjs[10] = Instantiate(cyclopsLeft, new Vector2(-.5f, .85f), Quaternion.identity);
    waveObjs[11] = Instantiate(cyclopsRight, new Vector2(0.75f, .5f), Quaternion.identity);
    waveObjs[12] = Instantiate(cyclopsLeft, new Vector2(-0.75f, 0.5f), Quaternion.identity);
    while (LoopWhileAliveArray(waveObjs))
    {
      yield return new WaitForSeconds(waveLoopTime);
    }
    HandleEndOfWave();
  }
  /// <summary>
  /// Three flounder near the top, the middle one within 0.15 of x = 0. After 2 s come a
  /// ghostWithEyes at the centre and a medium caterpillar pair.
  /// </summary>
  IEnumerator Medium11()
  {
    GameObject[] waveObjs = new GameObject[6];
    // The left flounder's x is drawn from -1.5 to -0.25 and its y from 1.5 to 2.
    waveObjs[0] = Instantiate(flounder, new Vector2(Random.Range(-1.5f, -0.25f), Random.Range(1.5f, 2f)), Quaternion.identity);
    waveObjs[1] = Instantiate(flounder, new Vector2(Random.Range(1.5f, .25f), Random.Range(1.5f, 2f)), Quaternion.identity);
    waveObjs[2] = Instantiate(flounder, new Vector2(Random.Range(-0.15f, 0.15f), 2f), Quaternion.identity);
    yield return new WaitForSeconds(2f);
    waveObjs[3] = Instantiate(ghostWithEyes, new Vector2(0, 0.3f), Quaternion.identity);
    waveObjs[4] = Instantiate(caterpillarLeftMed, new Vector2(-3, Random.Range(-0.25f, .8f)), Quaternion.identity);
    waveObjs[5] = Instantiate(caterpillarRightMed, new Vector2(2.8f, Random.Range(-0.25f, .8f)), Quaternion.identity);
    while (LoopWhileAliveArray(waveObjs))
    {
      yield return new WaitForSeconds(waveLoopTime);
    }
    HandleEndOfWave();
  }
  /// <summary>
  /// Cyclops pairs at 0.25 s steps alternate with single flounders. The pauses add up to 22.5 s,
  /// including the final one-second wait, before the first alive check.
  /// </summary>
  IEnumerator Medium12()
  {
    GameObject[] waveObjs = new GameObject[24];
    waveObjs[0] = Instantiate(cyclopsLeft, new Vector2(-1.5f, 0.5f), Quaternion.identity);
    waveObjs[1] = Instantiate(cyclopsRight, new Vector2(1.5f, 0.5f), Quaternion.identity);
    yield return new WaitForSeconds(0.25f);
    waveObjs[2] = Instantiate(cyclopsLeft, new Vector2(-1.2f, 0.2f), Quaternion.identity);
    waveObjs[3] = Instantiate(cyclopsRight, new Vector2(1.2f, 0.2f), Quaternion.identity);
    yield return new WaitForSeconds(0.25f);
    waveObjs[4] = Instantiate(cyclopsLeft, new Vector2(-0.7f, 0.8f), Quaternion.identity);
    waveObjs[5] = Instantiate(cyclopsRight, new Vector2(0.7f, 0.8f), Quaternion.identity);
    yield return new WaitForSeconds(3f);
    waveObjs[6] = Instantiate(flounder, new Vector2(Random.Range(-1.5f, -0.25f), Random.Range(1.5f, 2f)), Quaternion.identity);
    yield return new WaitForSeconds(1.5f);
    waveObjs[7] = Instantiate(flounder, new Vector2(Random.Range(1.5f, .25f), Random.Range(1.5f, 2f)), Quaternion.identity);
    yield return new WaitForSeconds(1.5f);
    waveObjs[8] = Instantiate(flounder, new Vector2(Random.Range(-0.15f, 0.15f), 2f), Quaternion.identity);
    yield return new WaitForSeconds(2f);
    waveObjs[9] = Instantiate(cyclopsLeft, new Vector2(-1.55f, 0.75f), Quaternion.identity);
    waveObjs[10] = Instantiate(cyclopsRight, new Vector2(1.55f, 0.75f), Quaternion.identity);
    yield return new WaitForSeconds(0.25f);
    waveObjs[11] = Instantiate(cyclopsLeft, new Vector2(-1.25f, 0.62f), Quaternion.identity);
    waveObjs[12] = Instantiate(cyclopsRight, new Vector2(1.25f, 0.62f), Quaternion.identity);
    yield return new WaitForSeconds(0.25f);
    waveObjs[13] = Instantiate(cyclopsLeft, new Vector2(-0.75f, 0.3f), Quaternion.identity);
    waveObjs[14] = Instantiate(cyclopsRight, new Vector2(0.75f, 0.3f), Quaternion.identity);
    yield return new WaitForSeconds(2f);
    waveObjs[15] = Instantiate(cyclopsLeft, new Vector2(-1.5f, 0.25f), Quaternion.identity);
    waveObjs[16] = Instantiate(cyclopsRight, new Vector2(1.5f, 0.25f), Quaternion.identity);
    yield return new WaitForSeconds(0.25f);
    waveObjs[17] = Instantiate(cyclopsLeft, new Vector2(-1.2f, 0.5f), Quaternion.identity);
    waveObjs[18] = Instantiate(cyclopsRight, new Vector2(1.2f, 0.5f), Quaternion.identity);
    yield return new WaitForSeconds(0.25f);
    waveObjs[19] = Instantiate(cyclopsLeft, new Vector2(-0.7f, 0.4f), Quaternion.identity);
    waveObjs[20] = Instantiate(cyclopsRight, new Vector2(0.7f, 0.4f), Quaternion.identity);
    yield return new WaitForSeconds(6f);
    waveObjs[21] = Instantiate(flounder, new Vector2(Random.Range(-1.5f, -0.25f), Random.Range(1.5f, 2f)), Quaternion.identity);
    yield return new WaitForSeconds(2f);
    waveObjs[22] = Instantiate(flounder, new Vector2(Random.Range(1.5f, .25f), Random.Range(1.5f, 2f)), Quaternion.identity);
    yield return new WaitForSeconds(2f);
    waveObjs[23] = Instantiate(flounder, new Vector2(Random.Range(-0.15f, 0.15f), 2f), Quaternion.identity);
    // This wait runs even if every enemy is already gone, so the wave never ends sooner than one
    // second after the last flounder spawns.
    yield return new WaitForSeconds(1);
    while (LoopWhileAliveArray(waveObjs))
    {
      yield return new WaitForSeconds(waveLoopTime);
    }
    HandleEndOfWave();
  }
  /// <summary>
  /// Six cyclops pairs over five steps 0.25 s apart, one step spawning two pairs. Two ghostWithEyes
  /// follow after 4 s, then two flounders 4 s and 2 more seconds later; 16 slots.
  /// </summary>
  IEnumerator Medium13()
  {
    GameObject[] waveObjs = new GameObject[16];
    waveObjs[0] = Instantiate(cyclopsLeft, new Vector2(-1.5f, 0.5f), Quaternion.identity);
    waveObjs[1] = Instantiate(cyclopsRight, new Vector2(1.5f, 0.5f), Quaternion.identity);
    yield return new WaitForSeconds(0.25f);
    waveObjs[2] = Instantiate(cyclopsLeft, new Vector2(-1.2f, 0.2f), Quaternion.identity);
    waveObjs[3] = Instantiate(cyclopsRight, new Vector2(1.2f, 0.2f), Quaternion.identity);
    yield return new WaitForSeconds(0.25f);
    waveObjs[4] = Instantiate(cyclopsLeft, new Vector2(-0.7f, 0.8f), Quaternion.identity);
    waveObjs[5] = Instantiate(cyclopsRight, new Vector2(0.7f, 0.8f), Quaternion.identity);
    waveObjs[6] = Instantiate(cyclopsLeft, new Vector2(-1.55f, 0.75f), Quaternion.identity);
    waveObjs[7] = Instantiate(cyclopsRight, new Vector2(1.55f, 0.75f), Quaternion.identity);
    yield return new WaitForSeconds(0.25f);
    waveObjs[8] = Instantiate(cyclopsLeft, new Vector2(-1.25f, 0.62f), Quaternion.identity);
    waveObjs[9] = Instantiate(cyclopsRight, new Vector2(1.25f, 0.62f), Quaternion.identity);
    yield return new WaitForSeconds(0.25f);
    waveObjs[10] = Instantiate(cyclopsLeft, new Vector2(-0.75f, 0.3f), Quaternion.identity);
    waveObjs[11] = Instantiate(cyclopsRight, new Vector2(0.75f, 0.3f), Quaternion.identity);
    yield return new WaitForSeconds(4f);
    waveObjs[12] = Instantiate(ghostWithEyes, new Vector2(1f, 0.3f), Quaternion.identity);
    waveObjs[13] = Instantiate(ghostWithEyes, new Vector2(-1f, 0.75f), Quaternion.identity);
    yield return new WaitForSeconds(4f);
    waveObjs[14] = Instantiate(flounder, new Vector2(Random.Range(-1.5f, -0.25f), Random.Range(1.5f, 2f)), Quaternion.identity);
    yield return new WaitForSeconds(2);
    waveObjs[15] = Instantiate(flounder, new Vector2(Random.Range(1.5f, .25f), Random.Range(1.5f, 2f)), Quaternion.identity);
    while (LoopWhileAliveArray(waveObjs))
    {
      yield return new WaitForSeconds(waveLoopTime);
    }
    HandleEndOfWave();
  }

  /// <summary>
  /// A ghostWithEyes first, then a flayer pair 0.4 apart at y = 0.5; the wave ends only when all
  /// three are gone.
  /// </summary>
  IEnumerator Medium14()
  {
    GameObject[] waveObjs = new GameObject[3];
    waveObjs[0] = Instantiate(ghostWithEyes, new Vector2(0f, .75f), Quaternion.identity);
    //wait for ghost to be in the middle
    yield return new WaitForSeconds(5);
    waveObjs[1] = Instantiate(flayer, new Vector2(0.2f, .5f), Quaternion.identity);
    waveObjs[2] = Instantiate(flayer, new Vector2(-0.2f, .5f), Quaternion.identity);
    // SendMessage calls any method named Init on this object's components, passing -1. Only the
    // flayer at x = -0.2 receives it, so the two flayers are not set up the same way.
    waveObjs[2].SendMessage("Init", -1f);
    while (LoopWhileAliveArray(waveObjs))
    {
      yield return new WaitForSeconds(waveLoopTime);
    }
    HandleEndOfWave();
  }

  /// <summary>
  /// Same flayer pair as Medium14, then after 3.5 s six cyclops alternating sides. Both x and y
  /// grow at each step, from (-1.05, 0.35) to (1.3, 0.85).
  /// </summary>
  IEnumerator Medium15()
  {
    GameObject[] waveObjs = new GameObject[8];

    // The flayers take slots 6 and 7 so the cyclops spawned later fill 0 to 5. All eight are
    // checked alike.
    waveObjs[6] = Instantiate(flayer, new Vector2(0.2f, .5f), Quaternion.identity);
    waveObjs[7] = Instantiate(flayer, new Vector2(-0.2f, .5f), Quaternion.identity);
    waveObjs[7].SendMessage("Init", -1f);
    //wait 3.5 seconds since flyers take about 4ish seconds to get in position
    yield return new WaitForSeconds(3.5f);
    waveObjs[0] = Instantiate(cyclopsLeft, new Vector2(-1.05f, 0.35f), Quaternion.identity);
    waveObjs[1] = Instantiate(cyclopsRight, new Vector2(1.1f, 0.45f), Quaternion.identity);
    waveObjs[2] = Instantiate(cyclopsLeft, new Vector2(-1.15f, 0.55f), Quaternion.identity);
    waveObjs[3] = Instantiate(cyclopsRight, new Vector2(1.2f, 0.65f), Quaternion.identity);
    waveObjs[4] = Instantiate(cyclopsLeft, new Vector2(-1.25f, 0.75f), Quaternion.identity);
    waveObjs[5] = Instantiate(cyclopsRight, new Vector2(1.3f, 0.85f), Quaternion.identity);

    while (LoopWhileAliveArray(waveObjs))
    {
      yield return new WaitForSeconds(waveLoopTime);
    }
    HandleEndOfWave();
  }

  /// <summary>
  /// Two rounds with one shared completion. First a single starburst anywhere in x -1.25..1.25 and
  /// y -0.25..1. Only after it is gone do two more spawn, one on each side of x = 0.
  /// HandleEndOfWave runs once, at the very end.
  /// </summary>
  IEnumerator Medium16()
  {
    GameObject[] waveObjs = new GameObject[1];
    waveObjs[0] = Instantiate(starburst, new Vector2(Random.Range(-1.25f, 1.25f), Random.Range(-0.25f, 1f)), Quaternion.identity);
    while (LoopWhileAliveArray(waveObjs))
    {
      yield return new WaitForSeconds(waveLoopTime);
    }

    // Replacing the array is safe because the first round's entry has already failed the alive
    // check, so no live enemy is dropped from tracking.
    waveObjs = new GameObject[2];
    waveObjs[0] = Instantiate(starburst, new Vector2(Random.Range(-1.25f, 0), Random.Range(-0.25f, 1f)), Quaternion.identity);
    waveObjs[1] = Instantiate(starburst, new Vector2(Random.Range(0, 1.25f), Random.Range(-0.25f, 1f)), Quaternion.identity);
    while (LoopWhileAliveArray(waveObjs))
    {
      yield return new WaitForSeconds(waveLoopTime);
    }
    HandleEndOfWave();
  }

  /// <summary>
  /// From here on, waves collect spawns in a List, so no array length has to match the spawn count.
  /// The List overload of LoopWhileAlive is chosen because a List can't convert to the params
  /// array. The three spaceFish share one spawn point.
  /// </summary>
  IEnumerator Medium17()
  {
    List<GameObject> waveObjs = new List<GameObject>();
    waveObjs.Add(Instantiate(cyclopsRight, new Vector2(1f, 0.75f), Quaternion.identity));
    waveObjs.Add(Instantiate(cyclopsLeft, new Vector2(-1f, 0.75f), Quaternion.identity));
    waveObjs.Add(Instantiate(cyclopsRight, new Vector2(.75f, 0.6f), Quaternion.identity));
    waveObjs.Add(Instantiate(cyclopsLeft, new Vector2(-0.75f, 0.6f), Quaternion.identity));
    waveObjs.Add(Instantiate(cydrills, new Vector2(0, 2.5f), Quaternion.identity));
    waveObjs.Add(Instantiate(spaceFish, new Vector3(0, 1.5f, 0), Quaternion.identity));
    waveObjs.Add(Instantiate(spaceFish, new Vector3(0, 1.5f, 0), Quaternion.identity));
    waveObjs.Add(Instantiate(spaceFish, new Vector3(0, 1.5f, 0), Quaternion.identity));
    while (LoopWhileAlive(waveObjs))
    {
      yield return new WaitForSeconds(waveLoopTime);
    }
    HandleEndOfWave();
  }
  /// <summary>
  /// Three spaceFish at x = -1, 0 and 1 plus two squid, all at once, so polling starts on the first
  /// frame.
  /// </summary>
  IEnumerator Medium18()
  {
    List<GameObject> waveObjs = new List<GameObject>();
    waveObjs.Add(Instantiate(spaceFish, new Vector3(1, 1.5f, 0), Quaternion.identity));
    waveObjs.Add(Instantiate(spaceFish, new Vector3(0, 1.5f, 0), Quaternion.identity));
    waveObjs.Add(Instantiate(spaceFish, new Vector3(-1, 1.5f, 0), Quaternion.identity));
    waveObjs.Add(Instantiate(squidSmall, new Vector2(-0.7f, 1.5f), Quaternion.identity));
    waveObjs.Add(Instantiate(squidSmall, new Vector2(0.7f, 1.5f), Quaternion.identity));
    while (LoopWhileAlive(waveObjs))
    {
      yield return new WaitForSeconds(waveLoopTime);
    }
    HandleEndOfWave();
  }

  /// <summary>
  /// Two spaceFish, then six cyclops pairs. Each left one gets x in -1.9..0, each right one x in
  /// 0..1.9, and both get y in 0..0.9. The five gaps are each drawn from 1 to 1.5 s, so spawning
  /// lasts 5 to 7.5 s.
  /// </summary>
  IEnumerator Medium19()
  {
    List<GameObject> waveObjs = new List<GameObject>();
    waveObjs.Add(Instantiate(spaceFish, new Vector3(1, 1.5f, 0), Quaternion.identity));
    waveObjs.Add(Instantiate(spaceFish, new Vector3(-1, 1.5f, 0), Quaternion.identity));
    waveObjs.Add(Instantiate(cyclopsLeft, new Vector2(Random.Range(-1.9f, 0), Random.Range(0f, .9f)), Quaternion.identity));
    waveObjs.Add(Instantiate(cyclopsRight, new Vector2(Random.Range(0, 1.9f), Random.Range(0f, .9f)), Quaternion.identity));
    // Each pause is drawn fresh, so the timing differs between runs of this wave.
    yield return new WaitForSeconds(Random.Range(1f, 1.5f));
    waveObjs.Add(Instantiate(cyclopsLeft, new Vector2(Random.Range(-1.9f, 0), Random.Range(0f, .9f)), Quaternion.identity));
    waveObjs.Add(Instantiate(cyclopsRight, new Vector2(Random.Range(0, 1.9f), Random.Range(0f, .9f)), Quaternion.identity));
    yield return new WaitForSeconds(Random.Range(1f, 1.5f));
    waveObjs.Add(Instantiate(cyclopsLeft, new Vector2(Random.Range(-1.9f, 0), Random.Range(0f, .9f)), Quaternion.identity));
    waveObjs.Add(Instantiate(cyclopsRight, new Vector2(Random.Range(0, 1.9f), Random.Range(0f, .9f)), Quaternion.identity));
    yield return new WaitForSeconds(Random.Range(1f, 1.5f));
    waveObjs.Add(Instantiate(cyclopsLeft, new Vector2(Random.Range(-1.9f, 0), Random.Range(0f, .9f)), Quaternion.identity));
    waveObjs.Add(Instantiate(cyclopsRight, new Vector2(Random.Range(0, 1.9f), Random.Range(0f, .9f)), Quaternion.identity));
    yield return new WaitForSeconds(Random.Range(1f, 1.5f));
    waveObjs.Add(Instantiate(cyclopsLeft, new Vector2(Random.Range(-1.9f, 0), Random.Range(0f, .9f)), Quaternion.identity));
    waveObjs.Add(Instantiate(cyclopsRight, new Vector2(Random.Range(0, 1.9f), Random.Range(0f, .9f)), Quaternion.identity));
    yield return new WaitForSeconds(Random.Range(1f, 1.5f));
    waveObjs.Add(Instantiate(cyclopsLeft, new Vector2(Random.Range(-1.9f, 0), Random.Range(0f, .9f)), Quaternion.identity));
    waveObjs.Add(Instantiate(cyclopsRight, new Vector2(Random.Range(0, 1.9f), Random.Range(0f, .9f)), Quaternion.identity));
    while (LoopWhileAlive(waveObjs))
    {
      yield return new WaitForSeconds(waveLoopTime);
    }
    HandleEndOfWave();
  }
  /// <summary>
  /// Three spaceFish and two random cyclops pairs 0.2 to 0.5 s apart, then three cydrills with x in
  /// -1.2..1.2, each 2 to 3 s after the one before. Spawning lasts 6.2 to 9.5 s in total.
  /// </summary>
  IEnumerator Medium20()
  {
    List<GameObject> waveObjs = new List<GameObject>();
    waveObjs.Add(Instantiate(spaceFish, new Vector3(1, 1.5f, 0), Quaternion.identity));
    waveObjs.Add(Instantiate(spaceFish, new Vector3(0, 1.5f, 0), Quaternion.identity));
    waveObjs.Add(Instantiate(spaceFish, new Vector3(-1, 1.5f, 0), Quaternion.identity));
    waveObjs.Add(Instantiate(cyclopsLeft, new Vector2(Random.Range(-1.9f, 0), Random.Range(0f, .9f)), Quaternion.identity));
    waveObjs.Add(Instantiate(cyclopsRight, new Vector2(Random.Range(0, 1.9f), Random.Range(0f, .9f)), Quaternion.identity));
    yield return new WaitForSeconds(Random.Range(0.2f, .5f));
    waveObjs.Add(Instantiate(cyclopsLeft, new Vector2(Random.Range(-1.9f, 0), Random.Range(0f, .9f)), Quaternion.identity));
    waveObjs.Add(Instantiate(cyclopsRight, new Vector2(Random.Range(0, 1.9f), Random.Range(0f, .9f)), Quaternion.identity));
    yield return new WaitForSeconds(Random.Range(2f, 3f));
    waveObjs.Add(Instantiate(cydrills, new Vector2(Random.Range(-1.2f, 1.2f), 2.5f), Quaternion.identity));
    yield return new WaitForSeconds(Random.Range(2f, 3f));
    waveObjs.Add(Instantiate(cydrills, new Vector2(Random.Range(-1.2f, 1.2f), 2.5f), Quaternion.identity));
    yield return new WaitForSeconds(Random.Range(2f, 3f));
    waveObjs.Add(Instantiate(cydrills, new Vector2(Random.Range(-1.2f, 1.2f), 2.5f), Quaternion.identity));
    while (LoopWhileAlive(waveObjs))
    {
      yield return new WaitForSeconds(waveLoopTime);
    }
    HandleEndOfWave();
  }
  /// <summary>
  /// Full-size caterpillars, two cydrills and a spaceFish at fixed points, plus three random
  /// cyclops pairs spaced 0.2 to 0.5 s apart.
  /// </summary>
  IEnumerator Medium21()
  {
    List<GameObject> waveObjs = new List<GameObject>();
    waveObjs.Add(Instantiate(caterpillarLeft, new Vector2(-3, 0.7f), Quaternion.identity));
    waveObjs.Add(Instantiate(caterpillarRight, new Vector2(2.8f, 0.7f), Quaternion.identity));
    waveObjs.Add(Instantiate(cydrill, new Vector2(-1.75f, 2.5f), Quaternion.identity));
    waveObjs.Add(Instantiate(cydrill, new Vector2(1.75f, 2.5f), Quaternion.identity));
    waveObjs.Add(Instantiate(spaceFish, new Vector3(0, 1.5f, 0), Quaternion.identity));
    waveObjs.Add(Instantiate(cyclopsLeft, new Vector2(Random.Range(-1.9f, 0), Random.Range(0f, .9f)), Quaternion.identity));
    waveObjs.Add(Instantiate(cyclopsRight, new Vector2(Random.Range(0, 1.9f), Random.Range(0f, .9f)), Quaternion.identity));
    yield return new WaitForSeconds(Random.Range(0.2f, .5f));
    waveObjs.Add(Instantiate(cyclopsLeft, new Vector2(Random.Range(-1.9f, 0), Random.Range(0f, .9f)), Quaternion.identity));
    waveObjs.Add(Instantiate(cyclopsRight, new Vector2(Random.Range(0, 1.9f), Random.Range(0f, .9f)), Quaternion.identity));
    yield return new WaitForSeconds(Random.Range(0.2f, .5f));
    waveObjs.Add(Instantiate(cyclopsLeft, new Vector2(Random.Range(-1.9f, 0), Random.Range(0f, .9f)), Quaternion.identity));
    waveObjs.Add(Instantiate(cyclopsRight, new Vector2(Random.Range(0, 1.9f), Random.Range(0f, .9f)), Quaternion.identity));
    while (LoopWhileAlive(waveObjs))
    {
      yield return new WaitForSeconds(waveLoopTime);
    }
    HandleEndOfWave();
  }
  /// <summary>
  /// Two medium caterpillar pairs at the same height, 0.5 to 0.8 s apart. Then two spaceFish at one
  /// point and an umbrellaFish low at y = -1.6.
  /// </summary>
  IEnumerator Medium22()
  {
    List<GameObject> waveObjs = new List<GameObject>();
    waveObjs.Add(Instantiate(caterpillarLeftMed, new Vector2(-3, 0.7f), Quaternion.identity));
    waveObjs.Add(Instantiate(caterpillarRightMed, new Vector2(2.8f, 0.7f), Quaternion.identity));
    yield return new WaitForSeconds(Random.Range(0.5f, .8f));
    waveObjs.Add(Instantiate(caterpillarLeftMed, new Vector2(-3, 0.7f), Quaternion.identity));
    waveObjs.Add(Instantiate(caterpillarRightMed, new Vector2(2.8f, 0.7f), Quaternion.identity));
    waveObjs.Add(Instantiate(spaceFish, new Vector3(0, 1.5f, 0), Quaternion.identity));
    waveObjs.Add(Instantiate(spaceFish, new Vector3(0, 1.5f, 0), Quaternion.identity));
    waveObjs.Add(Instantiate(umbrellaFish, new Vector2(0, -1.6f), Quaternion.identity));
    while (LoopWhileAlive(waveObjs))
    {
      yield return new WaitForSeconds(waveLoopTime);
    }
    HandleEndOfWave();
  }


  /// <summary>
  /// Two umbrellaFish, three squid in two steps, then four spaceFish as two pairs, each pair on one
  /// point at x = 1 and x = -1. Total pauses are 4.5 s.
  /// </summary>
  IEnumerator Medium23()
  {
    List<GameObject> waveObjs = new List<GameObject>();
    waveObjs.Add(Instantiate(umbrellaFish, new Vector2(.7f, -1.6f), Quaternion.identity));
    waveObjs.Add(Instantiate(umbrellaFish, new Vector2(-.7f, -1.6f), Quaternion.identity));
    yield return new WaitForSeconds(1.5f);
    waveObjs.Add(Instantiate(squidSmall, new Vector2(-1.4f, 1.5f), Quaternion.identity));
    waveObjs.Add(Instantiate(squidSmall, new Vector2(1.4f, 1.5f), Quaternion.identity));
    yield return new WaitForSeconds(1.5f);
    waveObjs.Add(Instantiate(squidSmall, new Vector2(0, 1.5f), Quaternion.identity));
    yield return new WaitForSeconds(1.5f);
    waveObjs.Add(Instantiate(spaceFish, new Vector3(1, 1.5f, 0), Quaternion.identity));
    waveObjs.Add(Instantiate(spaceFish, new Vector3(1, 1.5f, 0), Quaternion.identity));
    waveObjs.Add(Instantiate(spaceFish, new Vector3(-1, 1.5f, 0), Quaternion.identity));
    waveObjs.Add(Instantiate(spaceFish, new Vector3(-1, 1.5f, 0), Quaternion.identity));
    while (LoopWhileAlive(waveObjs))
    {
      yield return new WaitForSeconds(waveLoopTime);
    }
    HandleEndOfWave();
  }


  //GENERIC TEMPLATE
  IEnumerator Medium()
  {
    // With no spawns added, every slot stays null, so the first alive check fails and the wave
    // ends right after the one-second wait. When copying this, size the array to the spawns and
    // place them between the waits.
    GameObject[] waveObjs = new GameObject[10];

    yield return new WaitForSeconds(1);

    while (LoopWhileAliveArray(waveObjs))
    {
      yield return new WaitForSeconds(waveLoopTime);
    }
    HandleEndOfWave();
  }
  /// <summary>
  /// Returns true as soon as one live object is found. It returns false with no arguments or when
  /// every argument is null or destroyed. The params form accepts separate objects or a whole
  /// array.
  /// </summary>
  bool LoopWhileAlive(params GameObject[] args)
  {
    foreach (GameObject enemy in args)
    {
      if (enemy)
      {
        return true;
      }
    }
    return false;
  }
  /// <summary>
  /// Same test for arrays, used by the array-based waves; slots never filled stay null and count as
  /// dead.
  /// </summary>
  bool LoopWhileAliveArray(GameObject[] args)
  {
    foreach (GameObject enemy in args)
    {
      if (enemy)
      {
        return true;
      }
    }
    return false;
  }
  /// <summary>
  /// List version used from Medium17 on. An empty list returns false, which would end a wave at
  /// once.
  /// </summary>
  bool LoopWhileAlive(List<GameObject> args)
  {
    foreach (GameObject enemy in args)
    {
      if (enemy)
      {
        return true;
      }
    }
    return false;
  }
}
