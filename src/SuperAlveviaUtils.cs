using UnityEngine;

public class SuperAlveviaUtils : MonoBehaviour
{
  public static bool GameIsPaused()
  {
    // Find the pause manager for the scene...
    PauseManager pauseManager = FindObjectOfType<PauseManager>();
    // Returns false when the scene has no PauseManager. FindObjectOfType searches the scene on
    // every call.
    return pauseManager && pauseManager.isPaused;
  }
}
