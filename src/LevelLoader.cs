/*
 * Cycles additively through a list of level scenes behind a screen wipe, counting each full pass
 * through the list as a loop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelLoader : MonoBehaviour
{
    [SerializeField]
    private List<string> _levelsToLoad;

    [SerializeField]
    private ScreenWipe _screenWipe;

    private int _levelIndex;
    /// <summary>
    /// Starts at 1; WaveManager multiplies wave counts by it, so each pass spawns more groups.
    /// </summary>
    private int _loopNumber = 1;

    private void Start()
    {
        LoadNextLevel();
    }

    /// <summary>
    /// Loads the scene at the current index without advancing it; Start uses it for the first
    /// level.
    /// </summary>
    public void LoadNextLevel()
    {
        if (SceneManager.GetSceneByName(_levelsToLoad[_levelIndex]).isLoaded)
        {
            SceneManager.UnloadSceneAsync(_levelsToLoad[_levelIndex]);
        }

        if (_levelIndex >= _levelsToLoad.Count)
        {
            _levelIndex = 0;
            _loopNumber += 1;
        }

        SceneManager.LoadScene(_levelsToLoad[_levelIndex], LoadSceneMode.Additive);
    }

    public IEnumerator LoadNextLevelCoroutine()
    {
        yield return _screenWipe.PlayScreenWipe();

        if (SceneManager.GetSceneByName(_levelsToLoad[_levelIndex]).isLoaded)
        {
            SceneManager.UnloadSceneAsync(_levelsToLoad[_levelIndex]);
        }

        _levelIndex += 1;

        // With three levels, leaving index 2 wraps to 0 and the loop number goes from 1 to 2.
        if (_levelIndex >= _levelsToLoad.Count)
        {
            _levelIndex = 0;
            _loopNumber += 1;
        }

        SceneManager.LoadScene(_levelsToLoad[_levelIndex], LoadSceneMode.Additive);
        // Started rather than awaited, so the caller resumes while the wipe is still clearing.
        StartCoroutine(_screenWipe.FinishScreenWipe());
    }

    public int GetLoopNumber()
    {
        return _loopNumber;
    }
}
