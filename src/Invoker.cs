using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs an action after a delay without a MonoBehaviour of the caller's own: a hidden host object
/// that survives scene loads runs the coroutines. The delay is in real time, so it also ends while
/// the game is paused.
/// </summary>
public class Invoker : MonoBehaviour
{
    private static Invoker host;

    public static void InvokeDelayed(Action action, float delay)
    {
        if (action == null)
        {
            return;
        }
        if (host == null)
        {
            GameObject hostObject = new GameObject("Invoker");
            hostObject.hideFlags = HideFlags.HideInHierarchy;
            DontDestroyOnLoad(hostObject);
            host = hostObject.AddComponent<Invoker>();
        }
        host.StartCoroutine(host.Run(action, delay));
    }

    private IEnumerator Run(Action action, float delay)
    {
        if (delay > 0f)
        {
            yield return new WaitForSecondsRealtime(delay);
        }
        // An action whose target object was destroyed meanwhile (e.g. by a scene load) is dropped.
        UnityEngine.Object target = action.Target as UnityEngine.Object;
        if (action.Target is UnityEngine.Object && target == null)
        {
            yield break;
        }
        action();
    }
}
