using UnityEngine;

public static class TransformExtensions
{
    /// <summary>
    /// Turns the transform about z so that its right side (transform.right) points at the target,
    /// the way the callers then move or fire along transform.right.
    /// </summary>
    public static void LookAt2D(this Transform transform, Vector3 target)
    {
        Vector3 direction = target - transform.position;
        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.Euler(0, 0, angle);
    }

    public static void LookAt2D(this Transform transform, Transform target)
    {
        transform.LookAt2D(target.position);
    }

    public static void SetLocalScaleX(this Transform transform, float x)
    {
        transform.localScale = new Vector3(x, transform.localScale.y, transform.localScale.z);
    }

    public static void SetLocalScaleY(this Transform transform, float y)
    {
        transform.localScale = new Vector3(transform.localScale.x, y, transform.localScale.z);
    }

    public static void SetLocalScaleZ(this Transform transform, float z)
    {
        transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, z);
    }
}
