/*
 * Invokes _onVisibleEvent when Unity reports that this object's renderer has become visible.
 */
using UnityEngine;
using UnityEngine.Events;

public class OnVisible : MonoBehaviour {

    public UnityEvent _onVisibleEvent;

    private void OnBecameVisible() {
        _onVisibleEvent.Invoke();
    }


}
