/*
 * Provides static helpers for delayed and repeating callbacks, plus a wait measured in real time.
 * Each SetCoroutine call adds a new fcCoroutineObject component to one shared GameObject, which is
 * created on first use. RemoveCoroutine destroys those components by callback name.
 */
using System;
using UnityEngine;
using System.Collections;

public class fcCoroutineUtilities
{
    //! 특정시간 지연
    public static IEnumerator WaitForRealTime(float delay)
    {
        while (true)
        {
            // Uses Time.realtimeSinceStartup rather than scaled time, so the wait still ends when
            // Time.timeScale is 0. The outer loop runs only once and exits through the break.
            float pauseEndTime = Time.realtimeSinceStartup + delay;
            while (Time.realtimeSinceStartup < pauseEndTime)
            {
                yield return 0;
            }
            break;
        }
    }

    #region Coroutine Object Set, Remove
    /**
     * @brief 코루틴 실행
     *
     * @param delay delay time
     * @param cb    코루틴 시간 후 실행될 Action
     */
    public static void SetCoroutine(float delay, Callback cb)
    {
        MakeCoroutineObject();

        fcCoroutineObject coroutineObject = _go_corouine.AddComponent<fcCoroutineObject>();
        if (coroutineObject == null)
            return;

        coroutineObject.SetCoroutine(delay, cb);
    }

    public static void SetCoroutineRepeat(float delay, float repeat_time, Callback cb)
    {
        MakeCoroutineObject();

        fcCoroutineObject coroutineObject = _go_corouine.AddComponent<fcCoroutineObject>();
        if (coroutineObject == null)
            return;

        coroutineObject.SetCoroutineRepeat(delay, repeat_time, cb);
    }

    public static void RemoveCoroutine(string name)
    {
        if (_go_corouine == null)
            return;

        fcCoroutineObject[] co_list = _go_corouine.GetComponents<fcCoroutineObject>();
        foreach (fcCoroutineObject co in co_list)
        {
            // Matches by substring, so "Load" also removes a callback named "LoadData".
            if (co._cb_name.Contains(name))
                UnityEngine.Object.Destroy(co);
        }
    }

    private static GameObject MakeCoroutineObject()
    {
        if (_go_corouine == null)
        {
            _go_corouine = new GameObject();
            _go_corouine.name = "CoroutineObject";
        }

        return _go_corouine;
    }

    /// <summary>
    /// One host object for every coroutine component, created by MakeCoroutineObject.
    /// </summary>
    private static GameObject _go_corouine = null;
    #endregion
}
