// Stand-in for InControl's InputControlType enum: the controller controls a binding can name (set by InputManager.SetControl).
namespace InControl
{
    public enum InputControlType
    {
        None,
        LeftStickUp, LeftStickDown, LeftStickLeft, LeftStickRight,
        DPadUp, DPadDown, DPadLeft, DPadRight,
        Action1, Action2, Action3, Action4,
        LeftBumper, RightBumper, LeftTrigger, RightTrigger,
        Start, Back
    }
}
