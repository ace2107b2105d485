/*
 * A yield instruction that runs each given routine on the shared CoroutineService host. It keeps
 * its caller waiting until every routine has finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WaitForAll : CustomYieldInstruction
{
    private bool _keepWaiting = false;

    private HashSet<int> completedRoutines = new HashSet<int>();

    private List<IEnumerator> routines = new List<IEnumerator>();

    public WaitForAll(params IEnumerator[] routines)
    {
        this.routines = new List<IEnumerator>(routines);

        for (var i = 0; i < routines.Length; ++i)
        {
            CoroutineService.StartCoroutine(WaitForRoutine(i));
        }
    }

    private IEnumerator WaitForRoutine(int index)
    {
        yield return CoroutineService.StartCoroutine(routines[index]);
        // The set holds indices, so completed entries reach the routine count only after each
        // routine has ended. With no routines, waiting ends immediately.
        completedRoutines.Add(index);
    }

    public override bool keepWaiting
    {
        get
        {
            return completedRoutines.Count < routines.Count;
        }
    }
}
