using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base for menu parts: an enabled flag and a delay that must pass before input is accepted.
/// </summary>
public class GuppyObject : MonoBehaviour {
    public bool isEnabled;
    public bool inputReady;
    public float inputReadyTimer = 0.2f;
    public bool isPaused;
    public GuppyMenuController guppyMenuController;
    float inputReadyFloat;
    // Start is called before the first frame update
    void Start(){
       // Starting at the full delay makes input ready on the first check.
       inputReadyFloat =  inputReadyTimer;
    }
    // Update is called once per frame
    void Update(){
        if (isEnabled) {
            HandleInputReadyReset();
        }
    }
    //QUEUE THE NEXT TIME THE PLAYER CAN USE THE CONTROLLER
    public void HandleInputReadyReset() {
        // Unscaled time keeps the delay running when Time.timeScale is 0. Paused objects never
        // become ready.
        if (!inputReady && !isPaused) {
            inputReadyFloat += Time.unscaledDeltaTime;
            if (inputReadyFloat >= inputReadyTimer) {
                inputReady = true;
            }
        }
    }
    public void StartInputReadyReset() {
        inputReady = false;
        inputReadyFloat = 0;
    }
    public virtual void EnableGuppyObject(){
        isEnabled = true;
        StartInputReadyReset();
    }
    public virtual void DisableGuppyObject(){
        isEnabled = false;
        // Set past the delay, so a check run before re-enabling makes input ready at once;
        // EnableGuppyObject zeroes it again.
        inputReadyFloat = inputReadyTimer + 1;
        inputReady = false;
    }
    // In child classes, get instance of the GMC.
    public void GetGuppyMenuController(){
        // Requires a GuppyMenuController on this object or a parent; the input methods below use
        // it.
        guppyMenuController = GetComponentInParent<GuppyMenuController>();
    }
    //METHODS FOR CHECKING PLAYER INPUT THROUGH GUPPYMENUCONTROLLER (GMC)
    public bool PlayerPressedAccept(){
        return guppyMenuController.PlayerPressedAccept();
    }
    public bool PlayerPressedCancel(){
        return guppyMenuController.PlayerPressedCancel();
    }
    public bool PlayerPressedStart(){
        return guppyMenuController.PlayerPressedStart();
    }
    public float PlayerVertical(){
        return guppyMenuController.PlayerVertical();
    }
    public float PlayerHorizontal() {
        return guppyMenuController.PlayerHorizontal();
    }
    public bool PlayerPressedAnyButton() {
        return guppyMenuController.PlayerPressedStart() || guppyMenuController.PlayerPressedCancel() || guppyMenuController.PlayerPressedAccept();
    }

    //FOR IF CHILD NEEDS TO BE OVERIDEN BY GUPPYOPTION OR GUPPYCHILD
    public virtual void ActivateGuppyOption() {
        Debug.Log("This is the default Option.");
    }
}
