/*
 * Runs delayed callbacks as coroutines on one hidden component whose GameObject survives scene
 * loads, created on the first call to instance().
 */
using System.Collections;
using UnityEngine;

public class TimeDelayUtil : MonoBehaviour
{
    static GameObject go = null;
    static TimeDelayUtil _instance = null;


    public static TimeDelayUtil instance()
    {
        if (_instance == null)
        {
            go = new GameObject();
            go.AddComponent<TimeDelayUtil>();
            _instance = go.GetComponent<TimeDelayUtil>();
            GameObject.DontDestroyOnLoad(go);
        }
        return _instance;
    }

    public delegate void CallBack(params object[] a);

    public void delaySeconds(float time, CallBack callback, params object[] args)
    {
        // Starts the coroutine on _instance, so instance() must have run first; the wrapper
        // ignores its own argument and hands the callback the args captured here.
        _instance.StartCoroutine(waitTime(time, delegate(object[] a)
        {
            if (callback != null)
            {
                callback.Invoke(args);
            }
        }));
    }

    private IEnumerator waitTime(float time, CallBack callback)
    {
        // WaitForSeconds uses scaled time, so delays stretch when Time.timeScale is lowered.
        yield return new WaitForSeconds(time);
        if (callback != null)
        {
            callback.Invoke();
        }
    }

    #region delaySeconds
    public delegate void CallBackWithNone();

    public void delaySeconds(float time, CallBackWithNone callback)
    {
        _instance.StartCoroutine(waitTime(time, callback));
    }

    private IEnumerator waitTime(float time, CallBackWithNone callback)
    {
        yield return new WaitForSeconds(time);
        if (callback != null)
        {
            callback.Invoke();
        }
    }
    #endregion


    /// <summary>
    /// Stops every coroutine on the shared component, including pending delays from both overloads.
    /// </summary>
    public void stopAll()
    {
        _instance.StopAllCoroutines();
    }
}
