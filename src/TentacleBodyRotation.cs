/*
 * Turns this object every frame so its local x-axis eases toward the target, using a spherical
 * blend between rotations.
 */
using UnityEngine;

public class TentacleBodyRotation : MonoBehaviour {
    public float speed;
    Vector2 direction;
    public Transform target;

    private void Update() {
        direction = target.position - transform.position;
        // A target straight above gives atan2(1, 0), which is 90°.
        Quaternion rotation = Quaternion.AngleAxis(
            Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg,
            Vector3.forward
        );
        transform.rotation = Quaternion.Slerp(
            transform.rotation,
            rotation,
            speed * Time.deltaTime
        );
    }
}
