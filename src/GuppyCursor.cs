/*
 * Moves a selection cursor over a vertical list of menu options, reading vertical input and accept
 * through the menu controller. After each action it locks input for inputReadyTimer seconds. Each
 * frame it pushes its enabled state to every option and option child, and when scrollable shows
 * only a window of visibleOptions entries. A plain menu moves the selection index with
 * wrap-around, while a scrollable one keeps the index and rotates the options list and their
 * positions instead.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class GuppyCursor : GuppyObject {
    public RectTransform parent;
    public int visibleOptions = 4;
    public bool resetSelectionOnEnable;
    public List<GuppyOption> options;
    public List<GuppyChild> optionChildren;
    public int selection;
    public bool scrollable;
    public UnityEvent onMove;

    Vector3 defaultPosition;
    Image image;

    /// <summary>
    /// Starts disabled with input locked; the menu becomes live only through EnableGuppyObject.
    /// </summary>
    private GuppyCursor() {
        isEnabled = false;
        inputReady = false;
        inputReadyTimer = 0.2f;
    }
    void Start(){
        GetGuppyMenuController();
        image = GetComponent<Image>();
        // Needs a non-empty options list whose selected entry has its panel assigned.
        SetCursorPosition();

        if (parent) {
            // Remembered so that a reset on re-enable can restore the parent's scrolled position.
            defaultPosition = parent.position;
        }
    }

    //FOR IF CHILD SCREENS CALL THE PREVIOUS SCREEN TO BE ENABLED AGAIN
    public override void EnableGuppyObject(){
        // The base call restarts the input delay, so the press that opened this menu cannot act on
        // it at once.
        base.EnableGuppyObject();
        if (resetSelectionOnEnable) {
            selection = 0;
            SetCursorPosition();
            if (parent) {
                parent.position = defaultPosition;
            }
        }

        gameObject.SetActive(true);
    }
    public override void DisableGuppyObject() {
        // Options and their children are disabled directly, since once inactive this Update no
        // longer pushes isEnabled to them.
        options.ForEach((GuppyOption option) => {
            option.DisableGuppyObject();
        });
        optionChildren.ForEach((GuppyChild optionChild) => {
            optionChild.DisableGuppyObject();
        });
        isEnabled = false;
        inputReady = false;
        gameObject.SetActive(false);
    }

    //FOR WHEN CONTROL SCHEME IS BEING CHANGED
    public void PauseInput() {
        isPaused = true;
    }
    public void UnPauseInput() {
        isPaused = false;
    }

    private void SetCursorPosition() {
        // The cursor sits on the selected option's panel, then only that option's tooltip is
        // shown.
        transform.position = options[selection].panel.position;
        HandleToolTips();
    }
    void HandleToolTips() {
        options.ForEach((GuppyOption option) => {
            if (option.tooltip) {
                option.tooltip.enabled = false;
            }
        });
        if (options[selection].tooltip != null) {
            options[selection].tooltip.enabled = true;
        }
    }
    void Update() {
        image.enabled = isEnabled;
        if (isEnabled) {
            if (inputReady) {
                // Both handlers run in the same frame once input is ready; each locks input again
                // when it acts.
                HandleSelect();
                HandleMove();
            }
            HandleInputReadyReset();
        }
        HandleOptionsAndOptionChildren();
    }
    void HandleOptionsAndOptionChildren() {
        options.ForEach((GuppyOption option) => {
            option.isEnabled = isEnabled;
        });
        optionChildren.ForEach((GuppyChild optionChild) => {
            optionChild.isEnabled = isEnabled;
        });
        if (scrollable) {
            options.ForEach((GuppyOption option) => {
                option.HideOption();
            });
            // The window starts one row above the selection, or at it when the selection is 0:
            // with visibleOptions 4, selection 0 shows entries 0 to 3 and selection 2 shows 1 to
            // 4.
            int startPosition = selection - 1 > -1 ? selection - 1 : selection;
            for (int i = startPosition; i < startPosition + visibleOptions; ++i) {
                if (i < options.Count) {
                    options[i].ShowOption();
                }
            }
        }
    }
    void HandleMove(){
        float playerVerticalMovementDirection = PlayerVertical();

        // 0.2 acts as a dead zone; positive vertical input moves up.
        if (playerVerticalMovementDirection > 0.2f) {
            HandleShiftSelectionUp();
            inputReady = false;
            StartInputReadyReset();
            onMove.Invoke();
        }
        else if (playerVerticalMovementDirection < -0.2f) {
            HandleShiftSelectionDown();
            inputReady = false;
            StartInputReadyReset();
            onMove.Invoke();
        }
    }
    void HandleShiftSelectionUp() {
        if (scrollable) {
            List<GuppyOption> newOptionsList = new List<GuppyOption>();
            // Rotates so the last option becomes first: [A,B,C,D] becomes [D,A,B,C]. Each option
            // takes the next one's position and D takes A's saved position; selection stays fixed,
            // so a different option sits under the cursor.
            Vector3 replacePosition = options[0].transform.position;
            options.ForEach((GuppyOption option) => {
                newOptionsList.Add(option);
            });
            // Ascending order reads each next position before it is overwritten.
            for (int i = 0; i < options.Count; ++i) {
                if (i + 1 < options.Count) {
                    newOptionsList[i].transform.position = options[i + 1].transform.position;
                }
            }
            newOptionsList.Remove(newOptionsList[options.Count - 1]);
            newOptionsList.Insert(0, options[options.Count - 1]);

            newOptionsList[0].transform.position = replacePosition;
            options = newOptionsList;
        }
        else {
            HandleMoveSelectionUp();
        }
        SetCursorPosition();
    }
    //FOR GUPPY OPTION BUTTONS
    void HandleMoveSelectionUp(){
        if (selection == 0) {
            selection = options.Count - 1;
        }
        else {
            selection--;
        }
    }
    void HandleShiftSelectionDown() {
        if (scrollable) {
            List<GuppyOption> newOptionsList = new List<GuppyOption>();
            // The mirror rotation: [A,B,C,D] becomes [B,C,D,A], walking backwards so each earlier
            // position is read before it changes, and A takes D's saved position.
            Vector3 replacePosition = options[options.Count - 1].transform.position;
            options.ForEach((GuppyOption option) => {
                newOptionsList.Add(option);
            });
            for (int i = options.Count - 1; i >= 0; --i) {
                if (i - 1 >= 0) {
                    newOptionsList[i].transform.position = options[i - 1].transform.position;
                }
            }
            newOptionsList.Remove(newOptionsList[0]);
            newOptionsList.Add(options[0]);

            newOptionsList[newOptionsList.Count - 1].transform.position = replacePosition;
            options = newOptionsList;
        }
        else {
            HandleMoveSelectionDown();
        }
        SetCursorPosition();
    }
    //FOR GUPPY OPTION BUTTONS
    void HandleMoveSelectionDown(){
        if (selection == options.Count - 1) {
            selection = 0;
        }
        else {
            selection++;
        }
    }
    void HandleSelect(){
        if (PlayerPressedAccept()) {
            // Uses the current index, which in scrollable mode points at whichever option the last
            // rotation placed there.
            options[selection].ActivateGuppyOption();
            inputReady = false;
            StartInputReadyReset();
        }
    }
}
