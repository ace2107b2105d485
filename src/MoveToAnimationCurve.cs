/*
 * Moves a GameObject from its current position to a destination over a given duration by sampling
 * a three-axis curve. The curve is keyed at the start position at time 0 and at the destination at
 * the duration. Each MoveToPoint overload resets the curve, starts a timer that sets isFinished
 * once the duration has passed, and starts the coroutine that writes the sampled position every
 * frame. Update advances the curve clock only while isPlaying is set and the move isn't finished.
 */
using System.Collections;
using CandyCoded;
using UnityEngine;

public class MoveToAnimationCurve : MonoBehaviour {
    
    private Vector3AnimationCurve _animationCurve;
    private float _initializationTime;
    private float _timeSinceStarted;
    /// <summary>
    /// Callers clear this to pause a move; ResetAnimationCurve sets it back to true.
    /// </summary>
    public bool isPlaying = true;
    /// <summary>
    /// Duration and destination used by the MoveToPoint overloads that take neither.
    /// </summary>
    public float storedDuration = 1;

    public bool isFinished;
    public Vector3 storedDestination;
    private Coroutine _timer;

    private void EvaluatePosition(GameObject gameObjectToManipulate, Vector3 newPosition, bool isLocal = false) {

        if (isLocal) {
            gameObjectToManipulate.transform.localPosition = newPosition;
            return;
        }
        gameObjectToManipulate.transform.position = newPosition;
    }
    
    private IEnumerator TimeMoveToAnimation(float duration) {
        yield return new WaitForSeconds(duration);
        isFinished = true;
    }


    private void ResetAnimationCurve(GameObject gameObjectToManipulate, Vector3 destination, float duration, bool isLocal = false) {
        // An earlier move's timer would end this move early.
        if (_timer != null) { StopCoroutine(_timer); }
        isPlaying = true;
        isFinished = false;
        // Both clocks start equal, so their difference is the playing time since this reset.
        _initializationTime = Time.timeSinceLevelLoad;
        _timeSinceStarted = _initializationTime;
        _animationCurve = new Vector3AnimationCurve();

        // The start key is read in the same space, local or world, that EvaluatePosition will
        // later write to.
        if (isLocal) {
            _animationCurve.x = new AnimationCurve(new Keyframe(0, gameObjectToManipulate.transform.localPosition.x));
            _animationCurve.y = new AnimationCurve(new Keyframe(0, gameObjectToManipulate.transform.localPosition.y));
            _animationCurve.z = new AnimationCurve(new Keyframe(0, gameObjectToManipulate.transform.localPosition.z));

        } else {
            _animationCurve.x = new AnimationCurve(new Keyframe(0, gameObjectToManipulate.transform.position.x));
            _animationCurve.y = new AnimationCurve(new Keyframe(0, gameObjectToManipulate.transform.position.y));
            _animationCurve.z = new AnimationCurve(new Keyframe(0, gameObjectToManipulate.transform.position.z));

        }

        // Example: start x 1, destination x 5 and duration 2 give x keys (0, 1) and (2, 5).
        _animationCurve.x.AddKey(duration, destination.x);
        _animationCurve.y.AddKey(duration, destination.y);
        _animationCurve.z.AddKey(duration, destination.z);
    }

    public Coroutine MoveToPoint(GameObject gameObjectToManipulate) {
        
        ResetAnimationCurve(gameObjectToManipulate, storedDestination, storedDuration, false);
        _timer = StartCoroutine(TimeMoveToAnimation(storedDuration));
        // The returned coroutine ends once the timer sets isFinished, so callers can yield on it.
        return StartCoroutine(MoveToPointCoroutine(gameObjectToManipulate, storedDestination, storedDuration, false));

    }
    public Coroutine MoveToPoint(GameObject gameObjectToManipulate, bool isLocal) {
        
        ResetAnimationCurve(gameObjectToManipulate, storedDestination, storedDuration, isLocal);
        _timer = StartCoroutine(TimeMoveToAnimation(storedDuration));
        return StartCoroutine(MoveToPointCoroutine(gameObjectToManipulate, storedDestination, storedDuration, isLocal));

    }

    public Coroutine MoveToPoint(GameObject gameObjectToManipulate, Vector3 destination, float duration) {

        ResetAnimationCurve(gameObjectToManipulate, destination, duration);
        _timer = StartCoroutine(TimeMoveToAnimation(duration));
        return StartCoroutine(MoveToPointCoroutine(gameObjectToManipulate, destination, duration));

    }
    public Coroutine MoveToPoint(GameObject gameObjectToManipulate, Vector3 destination, float duration, bool isLocal) {

        ResetAnimationCurve(gameObjectToManipulate, destination, duration, isLocal);
        _timer = StartCoroutine(TimeMoveToAnimation(duration));
        return StartCoroutine(MoveToPointCoroutine(gameObjectToManipulate, destination, duration, isLocal));

    }

    private IEnumerator MoveToPointCoroutine(GameObject gameObjectToManipulate, Vector3 destination, float duration, bool isLocal = false) {

        // The loop ends when the timer sets isFinished, not when the curve reaches its last key.
        while (!isFinished) {

            if (!isPlaying) {
                // While paused, the position isn't written and Update doesn't advance the clock.
                yield return new WaitUntil(() => isPlaying == true);
            }

            EvaluatePosition(gameObjectToManipulate, _animationCurve.Evaluate(_timeSinceStarted - _initializationTime), isLocal);

            yield return null;

        }
        
        yield break;

    }

    private void Update() {
        
        // Time builds up only while playing, so a pause pushes the rest of the curve later instead
        // of skipping past it.
        if (isPlaying && !isFinished) {
            _timeSinceStarted += Time.deltaTime;
        }
    }


}
