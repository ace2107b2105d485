using UnityEngine;

public class DebugSlowDown : MonoBehaviour
{
    public float speed = 1f;
    public bool enableSlowDown;

    private void Update()
    {
        // Runs every frame, so it overrides any timeScale set elsewhere; disabled restores 1.
        if (enableSlowDown) Time.timeScale = speed;
        else Time.timeScale = 1f;
    }
}
