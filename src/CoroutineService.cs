using System.Collections;
using UnityEngine;

/// <summary>
/// Lazily created host that runs coroutines for objects that are not MonoBehaviours, such as
/// WaitForAll.
/// </summary>
public class CoroutineService : MonoBehaviour
{
    private static MonoBehaviour instance;

    public static MonoBehaviour Instance
    {
        get
        {
            // Unity's null check is also true after the host is destroyed, so a new host is
            // created on the next access.
            if (instance == null) {
                GameObject singletonObject = new GameObject("CoroutineService");
                instance = singletonObject.AddComponent<CoroutineService>();
            }
            return instance;
        }
    }

    public static Coroutine StartCoroutine(IEnumerator routine)
    {
        // Instance is typed MonoBehaviour, so this calls Unity's instance method, not this static
        // one.
        return Instance.StartCoroutine(Wrapper(routine));
    }

    public static void StopCoroutine(IEnumerator coroutine)
    {
        if (coroutine != null)
        {
            Instance.StopCoroutine(coroutine);
        }
    }

    /// <summary>
    /// Steps the routine by hand and passes on each yielded value, so nested waits still work.
    /// </summary>
    static IEnumerator Wrapper(IEnumerator routine)
    {
        while (true)
        {
            // MoveNext returns true until the last instruction
            if (!routine.MoveNext())
            {
                break;
            }

            yield return routine.Current;
        }
    }
}
