using CandyCoded;
using UnityEngine;

/// <summary>
/// Moves the transform along a looping path while isPlaying. The path is the curve's change from
/// its value at time 0, added to the local position the object starts from, so pausing and
/// resuming carries on from the same point of the path.
/// </summary>
public class FollowAnimationCurve : MonoBehaviour {

    public Vector3AnimationCurve animationCurve;
    public bool isPlaying = true;
    public float playSpeed = 1f;

    private Vector3 _startPosition;
    private float _time;

    private void Start() {
        _startPosition = transform.localPosition;
    }

    private void Update() {

        if (!isPlaying) {
            return;
        }

        _time += Time.deltaTime * playSpeed;

        float maxTime = animationCurve.MaxTime();
        float time = maxTime > 0 ? Mathf.Repeat(_time, maxTime) : 0;

        transform.localPosition = _startPosition + animationCurve.Evaluate(time) - animationCurve.Evaluate(0);
    }
}
