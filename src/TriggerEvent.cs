/*
 * Invokes the serialized _unityEvent each time InvokeEvents is called.
 */
using UnityEngine;
using UnityEngine.Events;

public class TriggerEvent : MonoBehaviour
{

    [SerializeField] private UnityEvent _unityEvent;
    
    public void InvokeEvents() {
        _unityEvent.Invoke();
    }

}
