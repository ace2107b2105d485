using System.Collections;
using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>
/// Lazily created host that runs coroutines for objects that are not MonoBehaviours, such as
/// WaitForAll.
/// </summary>
public class CoroutineService : MonoBehaviour
{
    private static MonoBehaviour instance;

    /// <summary>
    /// The wrapper the host runs for each routine, so stopping the routine stops its wrapper; an
    /// entry goes with its routine.
    /// </summary>
    private static readonly ConditionalWeakTable<IEnumerator, Coroutine> wrappers = new ConditionalWeakTable<IEnumerator, Coroutine>();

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
        Coroutine wrapper = Instance.StartCoroutine(Wrapper(routine));
        wrappers.AddOrUpdate(routine, wrapper);
        return wrapper;
    }

    public static void StopCoroutine(IEnumerator coroutine)
    {
        if (coroutine != null && wrappers.TryGetValue(coroutine, out Coroutine wrapper))
        {
            Instance.StopCoroutine(wrapper);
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
