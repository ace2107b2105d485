/*
 * Bobs the devil's body up and down each frame once it is flagged as disconnected and not dead,
 * and while the game is unpaused.
 */
using UnityEngine;

public class LaughingDevilBody : MonoBehaviour
{
    public bool isDead;
    public bool isDisconnected;

    private PauseManager pauseManager;

    /// <summary>
    /// Finds the PauseManager on first use and caches it.
    /// </summary>
    private bool GameIsPaused()
    {
        if (pauseManager == null)
        {
            pauseManager = FindObjectOfType<PauseManager>();
        }
        return pauseManager.isPaused;
    }

    private void Update()
    {
        if (!isDead && isDisconnected && !GameIsPaused())
        {
            SineMovement();
        }
    }

    private void SineMovement()
    {
        transform.Translate(new Vector3(0, 0.0022f * Mathf.Sin(2 * Time.time), 0));
    }
}
