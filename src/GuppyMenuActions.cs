/*
 * Defines the menu's named input actions with InControl. The constructor registers accept, cancel,
 * start and four directions, then pairs the directions into two one-axis actions. Key and button
 * bindings are attached elsewhere.
 */
using InControl;

public class GuppyMenuActions : PlayerActionSet
{
    public PlayerAction accept;
    public PlayerAction cancel;
    public PlayerAction start;

    public PlayerAction left;

    public PlayerAction right;
    public PlayerAction up;
    public PlayerAction down;

    public PlayerOneAxisAction moveX;
    public PlayerOneAxisAction moveY;

    public GuppyMenuActions()
    {
        accept = CreatePlayerAction("Accept");
        cancel = CreatePlayerAction("Cancel");
        start = CreatePlayerAction("Start");

        left = CreatePlayerAction("Left");
        right = CreatePlayerAction("Right");
        up = CreatePlayerAction("Up");
        down = CreatePlayerAction("Down");

        // The first argument is the negative side and the second the positive, so moveX reads
        // below zero for left and moveY reads above zero for up.
        moveX = CreateOneAxisPlayerAction(left, right);
        moveY = CreateOneAxisPlayerAction(down, up);
    }
}
