/*
 * Scales a target object (itself by default) along a three-axis curve sampled against the time
 * since the animation started. When enabled without triggerOnCall, it waits spawnDelay and then
 * samples the curve every frame. A separate timer sets _finished and raises onFinished after
 * spawnDelay plus the curve's last key time; after that the loop stops unless looping is set.
 * Disabling stops all coroutines and resets the scale to the curve's value at time 0.
 */
using System.Collections;
using CandyCoded;
using MyBox;
using UnityEngine;
using UnityEngine.Events;

public class ScaleOnAnimationCurve : MonoBehaviour {

    public float spawnDelay = 0f;
    public bool triggerOnCall;
    public bool looping;
    public GameObject gameObjectToManipulate;
    public Vector3AnimationCurve scaleCurve;
    public ScaleTypes scaleTypes;
    public enum ScaleTypes {
        SCALE_ON_Z_ONLY,
        SCALE_ON_X_AND_Y,
        SCALE_ON_ALL,
    }
    public UnityEvent onFinished;

    
    private float _initializationTime;
    private bool _finished;


    private void Awake() {
        SetGameObjectToManipulate();
    }

    private void SetGameObjectToManipulate() {
        if (gameObjectToManipulate == null) {
            gameObjectToManipulate = gameObject;
        }
    }

    private void OnEnable() {
        StartCoroutine(StartAnimations());
    }

    private void OnDisable() {
        StopAllCoroutines();
        EvaluateCurveByTime(0);
    }

    private IEnumerator StartAnimations() {
        
        if (triggerOnCall) {
            yield break;
        }
        
        _finished = false;
        // The finish timer counts spawnDelay itself, so it starts before the delay rather than
        // after it.
        StartCoroutine(AnimationFinished());
        yield return new WaitForSeconds(spawnDelay);
        _initializationTime = Time.timeSinceLevelLoad;

        StartCoroutine(AnimateScaleCurve());
    }

    private IEnumerator AnimationFinished() {
        float maxTime = scaleCurve.MaxTime();
        yield return new WaitForSeconds(spawnDelay + maxTime);
        _finished = true;
        onFinished.Invoke();
    }

    /// <summary>
    /// Starts sampling at once and ignores spawnDelay. Neither trigger path starts the finish timer
    /// or resets _finished, so the loop stops only if _finished is already true and looping is off.
    /// </summary>
    public void TriggerAnimations() {
        
        SetGameObjectToManipulate();
        
        _initializationTime = Time.timeSinceLevelLoad;

        StartCoroutine(AnimateScaleCurve());
    }

    public void TriggerAnimationsAndStopActiveCoroutines() {
        
        // Stopping first keeps earlier sampling loops and timers from running next to the new one.
        StopAllCoroutines();
        
        SetGameObjectToManipulate();
        
        _initializationTime = Time.timeSinceLevelLoad;

        StartCoroutine(AnimateScaleCurve());
    }

    private void EvaluateCurveByTime(float time) {
        // A sample of (1, 2, 3) gives X = Y = 3 with Z unchanged for Z_ONLY, X = 1 and Y = 2 for
        // X_AND_Y, and 1, 2, 3 for ALL.
        if (scaleTypes == ScaleTypes.SCALE_ON_Z_ONLY) {
            gameObjectToManipulate.transform.SetLocalScaleX(scaleCurve.Evaluate(time).z);
            gameObjectToManipulate.transform.SetLocalScaleY(scaleCurve.Evaluate(time).z);
        }
        else if(scaleTypes == ScaleTypes.SCALE_ON_X_AND_Y) {
            gameObjectToManipulate.transform.SetLocalScaleX(scaleCurve.Evaluate(time).x);
            gameObjectToManipulate.transform.SetLocalScaleY(scaleCurve.Evaluate(time).y);
        }
        else {
            gameObjectToManipulate.transform.SetLocalScaleX(scaleCurve.Evaluate(time).x);
            gameObjectToManipulate.transform.SetLocalScaleY(scaleCurve.Evaluate(time).y);
            gameObjectToManipulate.transform.SetLocalScaleZ(scaleCurve.Evaluate(time).z);
        }
    }

    public IEnumerator AnimateScaleCurve() {
        
        EvaluateCurveByTime(Time.timeSinceLevelLoad - _initializationTime);

        yield return null;
        
        // The check comes after the yield, so one more sample is written after finishing before
        // the chain ends.
        if (!_finished || looping) {
            StartCoroutine(AnimateScaleCurve());
        }
    }
}
