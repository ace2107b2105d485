/*
 * Pauses the game by setting the global time scale to zero and shows the pause menu by making its
 * title and background opaque. It can resume, reload the current scene with fresh game variables,
 * or load the title scene. Every exit path resets the time scale to 1 first.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PauseManager : MonoBehaviour
{
    public bool isPaused;
    public GuppyCursor pauseMenu;

    public Text pauseTitle;
    public Image pauseBackground;

    Player player;

    UbhObjectPool _ubhObjectPool;

    public void HandlePause()
    {
        // Toggles the pause state, so a single input can both open and close the menu.
        isPaused = !isPaused;

        if (isPaused)
        {
            // Time.timeScale is global, so a zero here also stalls anything that waits on scaled
            // time, such as WaitForSeconds.
            Time.timeScale = 0;
            ActivatePauseMenu();
        }
        else
        {
            Time.timeScale = 1;
            DeactivatePauseMenu();
        }
    }

    public void UnpauseGame()
    {
        if (player == null)
        {
            // The player is looked up lazily and then cached for later calls.
            player = FindObjectOfType<Player>();
        }

        Time.timeScale = 1;
        isPaused = false;
        player.SetPlayerPaused(false);

        DeactivatePauseMenu();
    }

    public void RetryLevel()
    {
        _ubhObjectPool = FindObjectOfType<UbhObjectPool>();

        if(_ubhObjectPool)
        {
            // Bullets still in the pool are released before the reload.
            _ubhObjectPool.ReleaseAllBullet(false);
        }

        GameVarsObject.Level = 1;
        GameVarsObject.Score = 0;
        GameVarsObject.Lives = 3;

        // The time scale persists across scene loads, so it must be reset to 1 before loading, or
        // the new scene would start frozen.
        Time.timeScale = 1;

        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void ReturnToTitle()
    {
        Time.timeScale = 1;
        SceneManager.LoadScene("Title");
    }

    private void ActivatePauseMenu()
    {
        // Showing and hiding only change alpha, which leaves the objects active.
        pauseTitle.color = new Color(1, 1, 1, 1);
        pauseBackground.color = new Color(1, 1, 1, 1);
        pauseMenu.EnableGuppyObject();
    }

    private void DeactivatePauseMenu()
    {
        pauseTitle.color = new Color(1, 1, 1, 0);
        pauseBackground.color = new Color(1, 1, 1, 0);
        pauseMenu.DisableGuppyObject();
    }

}
