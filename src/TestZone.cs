/*
 * Quits the application when Escape is pressed.
 */
using UnityEngine;

public class TestZone : MonoBehaviour
{
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Debug.Log("Quit");
            Application.Quit();
        }
    }
}
