/// <summary>
/// Run state kept across scene loads: the level, the score and the lives left.
/// </summary>
public static class GameVarsObject
{
    public static int Level = 1;
    public static int Score;
    public static int Lives = 3;
}
