using InControl;

/// <summary>
/// In-game input actions for the ship; the action names are what rebindable menu options give as
/// their actionName.
/// </summary>
public class AlveviaActions : PlayerActionSet
{
    public PlayerAction shoot;
    public PlayerAction special;
    public PlayerAction warp;
    public PlayerAction focus;
    public PlayerAction switchWeapon;
    public PlayerAction reserve;
    public PlayerAction restart;
    public PlayerAction pause;
    public PlayerAction start;

    public PlayerAction left;
    public PlayerAction right;
    public PlayerAction up;
    public PlayerAction down;

    public PlayerOneAxisAction moveX;
    public PlayerOneAxisAction moveY;

    public AlveviaActions()
    {
        shoot = CreatePlayerAction("Shoot");
        special = CreatePlayerAction("Special");
        warp = CreatePlayerAction("Warp");
        focus = CreatePlayerAction("Focus");
        switchWeapon = CreatePlayerAction("Switch Weapon");
        reserve = CreatePlayerAction("Reserve");
        restart = CreatePlayerAction("Restart");
        pause = CreatePlayerAction("Pause");
        start = CreatePlayerAction("Start");

        left = CreatePlayerAction("Left");
        right = CreatePlayerAction("Right");
        up = CreatePlayerAction("Up");
        down = CreatePlayerAction("Down");

        // Negative side first, as in GuppyMenuActions: left and down read as -1.
        moveX = CreateOneAxisPlayerAction(left, right);
        moveY = CreateOneAxisPlayerAction(down, up);
    }
}
