/*
 * Invokes _onInvisibleEvent when Unity reports that this object's renderer has become invisible.
 */
using CandyCoded;
using UnityEngine;
using UnityEngine.Events;

public class OnInvisible : MonoBehaviour {

    public UnityEvent _onInvisibleEvent;

    private void OnBecameInvisible() {
        _onInvisibleEvent.Invoke();
    }
}
