/*
 * Slides a wipe panel to the world origin to cover a level change, then back off screen
 * afterwards, using MoveToAnimationCurve.
 */
using System.Collections;
using UnityEngine;

public class ScreenWipe : MonoBehaviour
{
    [SerializeField] private float _duration = 2f;

    [SerializeField]
    private Vector2 _offScreenDestination;
    
    [SerializeField] 
    private Vector2 _originalPosition;

    private MoveToAnimationCurve _moveToAnimationCurve;

    private IEnumerator Start()
    {
        // Set here, so PlayScreenWipe and FinishScreenWipe need Start to have run first.
        _moveToAnimationCurve = GetComponent<MoveToAnimationCurve>();
        yield return _moveToAnimationCurve.MoveToPoint(gameObject, _offScreenDestination, 1f);
    }

    public IEnumerator PlayScreenWipe()
    {
        yield return _moveToAnimationCurve.MoveToPoint(gameObject, Vector3.zero, _duration);
    }

    public IEnumerator FinishScreenWipe()
    {
        yield return _moveToAnimationCurve.MoveToPoint(gameObject, _offScreenDestination, _duration);
        // Snapping back to _originalPosition readies the panel for the next wipe.
        gameObject.transform.position = _originalPosition;
    }
}
