/*
 * Drives one boss hand: it exposes animator flags and triggers, moves the hand with its
 * MoveToAnimationCurve in the parent's local space, and pauses or resumes the FollowAnimationCurve
 * idle motion. StopMoving saves the local position that ReturnToPreviousPosition later returns to,
 * so callers pause the hand before moving it away. Explode stops the hand, runs an explosion chain
 * over its explosion points and then hides the hand.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TriclopsHand : MonoBehaviour
{
    [SerializeField]GameObject _explosionPointsParent;
    /// <summary>
    /// Target points for the attacks. They are read in world space and converted to local space
    /// when used.
    /// </summary>
    public Transform _randomShotMoveTo;
    public Transform _squeezeShotMoveTo;
    public Transform _fingerGunShotMoveTo;
    public Transform _fingerGunFireMoveTo;
    public Transform _holeShotMoveTo;
    public Transform _slamShotMoveTo;
    public Transform _slamShotResetMoveTo;
    public Transform _diamondShotMoveTo;

    FollowAnimationCurve _followAnimationCurve;
    MoveToAnimationCurve _moveToAnimationCurve;
    ExplosionController _explosionController;
    Animator _animator;
    Vector2 _lastMovingPosition;
    public Color explosionColor = Color.white;

    void Awake() {
        _followAnimationCurve = GetComponent<FollowAnimationCurve>();
        _moveToAnimationCurve = GetComponent<MoveToAnimationCurve>();
        // Uses the first ExplosionController found in the scene.
        _explosionController = FindObjectOfType<ExplosionController>();
        _animator = GetComponent<Animator>();
    }

    public void UpdateAnimation(string flag, bool state) {
        _animator.SetBool(flag, state);
    }
    
    public void TriggerAnimation(string flag) {
        _animator.SetTrigger(flag);
    }

    /// <summary>
    /// A second call before ResumeMoving overwrites the saved position with wherever the hand is at
    /// that moment.
    /// </summary>
    public void StopMoving() {
        _lastMovingPosition = transform.localPosition;
        _followAnimationCurve.isPlaying = false;
    }
    
    public void ResumeMoving() {
        _followAnimationCurve.isPlaying = true;
    }

    /// <summary>
    /// Passes the position unchanged, so it must already be in the parent's local space.
    /// </summary>
    public Coroutine MoveToPoint(Vector3 position, float duration) {
        return _moveToAnimationCurve.MoveToPoint(gameObject, position, duration, true);
    }
    
    public Coroutine MoveToPoint(Transform moveToPoint, float duration) {
        // The move is in local space, like the stored position, so the point is taken into it.
        return _moveToAnimationCurve.MoveToPoint(gameObject, transform.parent.InverseTransformPoint(moveToPoint.position), duration, true);
    }

    /// <summary>
    /// Goes back to the position saved by the last StopMoving, or to zero if StopMoving was never
    /// called. The position is stored as a Vector2, so its z is dropped and comes back as 0.
    /// </summary>
    public Coroutine ReturnToPreviousPosition(float duration = 1f) {
        return _moveToAnimationCurve.MoveToPoint(gameObject, _lastMovingPosition, duration, true);
    }

    List<Transform> GetExplosionPointsFromParent(GameObject parent) {
        List<Transform> points = parent.GetComponentsInChildren<Transform>().ToList();
        // GetComponentsInChildren includes the parent's own transform first; removing it leaves
        // only the child points to explode.
        points.RemoveAt(0);
        return points;
    }

    public IEnumerator Explode() {
        float waitTime = 0.03f;
        StopMoving();
        List<Transform> explosionPoints = GetExplosionPointsFromParent(_explosionPointsParent);
        yield return StartCoroutine(_explosionController.Explode(
            _explosionController.explosionPoolMedium, explosionPoints, waitTime, explosionColor));
        // The hand is hidden only after the whole chain has finished, which lets Triclops wait on
        // this coroutine.
        gameObject.SetActive(false);
    }
}
