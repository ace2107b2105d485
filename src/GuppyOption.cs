/*
 * Represents one menu entry that, when its cursor activates it, fires its select events and then
 * loads a scene, opens another cursor menu or passes the selection to its GuppyChild. An entry can
 * also rebind one InControl action for one binding source type. While it listens it pauses its
 * cursor, and it saves all bindings to PlayerPrefs once a matching binding arrives. Update keeps
 * the shown binding name current and, for sliders, sends focus events and horizontal steps to the
 * child.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using InControl;
using System;

public class GuppyOption : GuppyObject {
    public GuppyCursor parentCursor;
    /// <summary>
    /// Seconds to wait before loading sceneToSwitchTo; 0 or less skips the wait.
    /// </summary>
    public float forceWait;
    public UnityEvent eventsOnSelect; //LEAVE EMPTY IF THERE IS NOT SCRIPTED EVENT
    public RectTransform panel; //ASSIGN IF THIS IS A PANEL WITH CHILDREN
    public GuppyCursor menuToEnable; //ASSIGN THIS IF YOU WANT TO SEND THE PLAYER TO ANOTHER GMC. IE SETTINGS MENU.
    public GuppyChild guppyChild; //ASSIGN IF YOU WANT TO ADD MORE FUNCTIONALITY TO THIS OPTION.
    public string sceneToSwitchTo = ""; //ASSIGN IF YOU WANT TO TAKE THE PLAYER TO ANOTHER SCENE.
    public bool isRebindableControl;
    public BindingSourceType bindingType;
    public string actionName;
    public bool isSlider;
    public Text tooltip;
    bool isListeningForInput;
    PlayerAction rebindableAction;
    BindingSource currentBinding;
    AlveviaActions alveviaActions;
    string savedBindings;
    Text text;

    public GuppyOption(){
        isEnabled = false;
    }
    void Start() {
        text = GetComponent<Text>();
        if (isRebindableControl) {
            // Requires a Title object with a AlveviaController in the scene.
            alveviaActions = FindObjectOfType<Title>().GetComponent<AlveviaController>().GetAlveviaActions();
        }
    }
    public void HideOption() {
        text.color = new Color(text.color.r, text.color.g, text.color.b, 0f);
        // Only alpha changes, and the child is hidden along with the label.
        if (guppyChild) {
            guppyChild.HideChild();
        }
    }
    public void ShowOption() {
        text.color = new Color(text.color.r, text.color.g, text.color.b, 1f);
        if (guppyChild) {
            guppyChild.ShowChild();
        }
    }
    IEnumerator LoadScene() {
        if (forceWait > 0) {
            yield return new WaitForSeconds(forceWait);
        }
        // A zero wait still suspends the coroutine, so loading happens in a later frame.
        yield return new WaitForSeconds(0f);
        SceneManager.LoadScene(sceneToSwitchTo);
    }
    public override void ActivateGuppyOption(){
        eventsOnSelect.Invoke();

        // Only the first applicable target runs: a scene name wins over menuToEnable, which wins
        // over guppyChild.
        if (sceneToSwitchTo.Length > 0) {
            StartCoroutine("LoadScene");
            // The cursor is disabled straight away while the coroutine waits.
            parentCursor.DisableGuppyObject();
        }
        else if (menuToEnable) {
            menuToEnable.EnableGuppyObject();
            parentCursor.DisableGuppyObject();
        }
        else if (guppyChild) {
            guppyChild.HandleSelection();
        }

        // Independent of the branches above; relies on Update having already found
        // rebindableAction and currentBinding.
        if (isRebindableControl) {
            rebindableAction.ListenForBindingReplacing(currentBinding);
            guppyChild.SetText("_____");
            tooltip.text = "";
            isListeningForInput = true;
            // Pausing stops the cursor's input timer from recovering, so navigation and accept
            // wait until a callback unpauses it.
            parentCursor.PauseInput();

            // The handlers are assigned, not added, so each activation replaces the ones set by
            // any earlier option on the same actions.
            alveviaActions.ListenOptions.OnBindingAdded = (action, binding) =>
            {
                // A binding of another source type stops listening and reports the mismatch in the
                // tooltip instead of saving.
                if (bindingType == binding.BindingSourceType) {
                    Debug.Log("[NEW BINDING ADDED FOR] " + action.Name + " - " + binding.Name);
                    guppyChild.SetText(binding.Name);
                    tooltip.text = "";
                    savedBindings = alveviaActions.Save();
                    // All bindings are serialised together under one key.
                    PlayerPrefs.SetString("AlveviaBindings", savedBindings);
                }
                else{
                    rebindableAction.StopListeningForBinding();
                    tooltip.text = "Unable to set " + binding.BindingSourceType.ToString() + " as " + bindingType.ToString();
                }
                parentCursor.UnPauseInput();
                isListeningForInput = false;
            };

            alveviaActions.ListenOptions.OnBindingRejected = (action, binding, bindingRejectionType) =>
            {
                Debug.Log("[BINDING REJECTED FOR] " + action.Name + " - " + binding.Name + " - " + bindingRejectionType.ToString());
                if (binding.Name.Length > 0) {
                    tooltip.text = "'" + binding.Name + "' is already bound to another action.";
                }
                else {
                    tooltip.text = "Error mapping that binding.";
                }
                // Both callbacks end by unpausing the cursor and clearing isListeningForInput,
                // which lets Update refresh the shown binding again.
                rebindableAction.StopListeningForBinding();
                parentCursor.UnPauseInput();
                isListeningForInput = false;
            };
        }
    }
    void Update() {
        text.enabled = isEnabled;
        if (parentCursor && parentCursor.isEnabled) {
            // Looked up again each frame until found, for when no Title existed at Start.
            if (alveviaActions == null && FindObjectOfType<Title>()) {
                alveviaActions = FindObjectOfType<Title>().GetComponent<AlveviaController>().GetAlveviaActions();
            }
            // While not listening, the shown text follows the live binding; if the action has
            // several bindings of bindingType, the last one wins.
            if (isRebindableControl && alveviaActions != null && !isListeningForInput) {
                foreach(PlayerAction action in alveviaActions.Actions) {
                    if (actionName == action.Name) {
                        foreach(BindingSource binding in action.Bindings) {
                            if (bindingType == binding.BindingSourceType) {
                                rebindableAction = action;
                                currentBinding = binding;
                                guppyChild.SetText(binding.Name);
                            }
                        }
                    }
                }
            }
            if (isSlider) {
                // The slider has focus only while it is the option at the cursor's selection
                // index.
                if (text != null && text.enabled && parentCursor.enabled && parentCursor.options[parentCursor.selection] == this) {
                    guppyChild.onFocus.Invoke();
                    // Only full deflection moves the value, by the rounded axis value each frame,
                    // so holding the stick repeats every frame.
                    if (parentCursor.PlayerHorizontal() >= 1 || parentCursor.PlayerHorizontal() <= -1) {
                        guppyChild.IncrementSlider(Convert.ToInt32(parentCursor.PlayerHorizontal()));
                    }
                }
                else{
                    // offFocus fires every frame the slider lacks focus, just as onFocus fires
                    // every frame it has it.
                    guppyChild.offFocus.Invoke();
                }
            }
        }
    }
}
