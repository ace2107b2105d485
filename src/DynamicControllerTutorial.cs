using InControl;
using UnityEngine;

public class DynamicControllerTutorial : MonoBehaviour
{

    void Start()
    {
        // Names are compared exactly, so any other device string is logged as unrecognized.
        InputManager.OnActiveDeviceChanged += inputDevice =>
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
    }

    void Update()
    {

    }
}
