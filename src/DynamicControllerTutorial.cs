/*
 * Logs whether the newly active InControl device is a PlayStation 4 or an XInput controller,
 * matched by exact device name.
 */
using InControl;
using UnityEngine;

public class DynamicControllerTutorial : MonoBehaviour
{
    /// <summary>
    /// Kept in a field so OnDestroy can remove the very same delegate from the static event, which
    /// would otherwise keep calling into a destroyed object.
    /// </summary>
    System.Action<InputDevice> onActiveDeviceChanged;

    void Start()
    {
        onActiveDeviceChanged = inputDevice =>
        {
            if (inputDevice.Name == "PlayStation 4 Controller")
            {
                Debug.Log("Playstation Controller");
            }
            else if (inputDevice.Name == "XInput Controller")
            {
                Debug.Log("Xbox Controller");
            }
            else
            {
                Debug.Log("Unrecognized Controller");
            }
            
        };
        InputManager.OnActiveDeviceChanged += onActiveDeviceChanged;
    }

    void OnDestroy()
    {
        InputManager.OnActiveDeviceChanged -= onActiveDeviceChanged;
    }

    void Update()
    {

    }
}
