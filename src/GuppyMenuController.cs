/*
 * Owns one GuppyMenuActions set, builds it in Start with default keyboard and gamepad bindings,
 * and exposes its state through query methods for other menu code. The queries read the set
 * directly, so they are only usable once Start has run.
 */
using UnityEngine;
using InControl;

public class GuppyMenuController : MonoBehaviour
{
    private GuppyMenuActions guppyMenuActions;

    private void Start()
    {
        guppyMenuActions = new GuppyMenuActions();
        //Default Bindings
        guppyMenuActions.accept.AddDefaultBinding(Key.Space);
        guppyMenuActions.accept.AddDefaultBinding(Key.Z);
        guppyMenuActions.accept.AddDefaultBinding(Key.Return);
        guppyMenuActions.accept.AddDefaultBinding(InputControlType.Action1);

        guppyMenuActions.cancel.AddDefaultBinding(Key.Escape);
        guppyMenuActions.cancel.AddDefaultBinding(InputControlType.Action2);

        // Return is also an accept binding, so one Enter press makes PlayerPressedAccept and
        // PlayerPressedStart both true in the same frame.
        guppyMenuActions.start.AddDefaultBinding(Key.Return);
        guppyMenuActions.start.AddDefaultBinding(InputControlType.Start);

        // Each direction gets a letter key, an arrow key, the D-pad and the left stick, feeding
        // moveX and moveY.
        guppyMenuActions.left.AddDefaultBinding(Key.A);
        guppyMenuActions.left.AddDefaultBinding(Key.LeftArrow);
        guppyMenuActions.left.AddDefaultBinding(InputControlType.DPadLeft);
        guppyMenuActions.left.AddDefaultBinding(InputControlType.LeftStickLeft);

        guppyMenuActions.right.AddDefaultBinding(Key.D);
        guppyMenuActions.right.AddDefaultBinding(Key.RightArrow);
        guppyMenuActions.right.AddDefaultBinding(InputControlType.DPadRight);
        guppyMenuActions.right.AddDefaultBinding(InputControlType.LeftStickRight);

        guppyMenuActions.up.AddDefaultBinding(Key.W);
        guppyMenuActions.up.AddDefaultBinding(Key.UpArrow);
        guppyMenuActions.up.AddDefaultBinding(InputControlType.DPadUp);
        guppyMenuActions.up.AddDefaultBinding(InputControlType.LeftStickUp);

        guppyMenuActions.down.AddDefaultBinding(Key.S);
        guppyMenuActions.down.AddDefaultBinding(Key.DownArrow);
        guppyMenuActions.down.AddDefaultBinding(InputControlType.DPadDown);
        guppyMenuActions.down.AddDefaultBinding(InputControlType.LeftStickDown);
    }

    //Input Checks
    public bool PlayerPressedStart()
        => guppyMenuActions.start.IsPressed;

    /// <summary>
    /// IsPressed stays true on every frame the input is held, not only the first.
    /// </summary>
    public bool PlayerPressedAccept()
        => guppyMenuActions.accept.IsPressed;

    public bool PlayerPressedCancel()
        => guppyMenuActions.cancel.IsPressed;

    //Value get
    public float PlayerHorizontal()
        => guppyMenuActions.moveX.Value;

    /// <summary>
    /// Ranges from -1 with down held to 1 with up held.
    /// </summary>
    public float PlayerVertical()
        => guppyMenuActions.moveY.Value;
}
