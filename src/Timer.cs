using System;
using System.Collections;
using UnityEngine;

public static class Timer
{
    /// <summary>
    /// Runs action after the given seconds, on a coroutine of owner, so it stops with owner.
    /// </summary>
    public static void Schedule(MonoBehaviour owner, float seconds, Action action)
    {
        owner.StartCoroutine(RunAfter(seconds, action));
    }

    static IEnumerator RunAfter(float seconds, Action action)
    {
        yield return new WaitForSeconds(seconds);
        action();
    }
}
