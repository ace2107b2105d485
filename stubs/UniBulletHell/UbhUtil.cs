// Stand-in for Uni Bullet Hell's UbhUtil: shared constant vectors.
using UnityEngine;

public static class UbhUtil
{
    public static readonly Vector2 VECTOR2_ZERO = new Vector2(0f, 0f);
    public static readonly Vector2 VECTOR2_ONE = new Vector2(1f, 1f);
}
