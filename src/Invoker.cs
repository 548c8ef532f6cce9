/*
 * Runs parameterless callbacks once a delay in unscaled time has passed. It works through one
 * Invoker object, created on first use and kept across scene loads.
 */
using System.Collections.Generic;
using UnityEngine;

public delegate void Invokable();

/// <summary>
/// Calls delegates after a delay in real time, so a slowed time scale does not stretch it.
/// </summary>
public class Invoker : MonoBehaviour
{
    private static Invoker _Instance;

    public static Invoker Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = new GameObject("Invoker").AddComponent<Invoker>();
                DontDestroyOnLoad(_Instance.gameObject);
            }
            return _Instance;
        }
    }

    private List<KeyValuePair<Invokable, float>> delayed = new List<KeyValuePair<Invokable, float>>();

    public static void InvokeDelayed(Invokable invokable, float seconds)
    {
        // Due time is Time.unscaledTime plus the delay, e.g. 2 seconds asked at 10 falls due at
        // 12.
        Instance.delayed.Add(new KeyValuePair<Invokable, float>(invokable, Time.unscaledTime + seconds));
    }

    public void CancelInvokeDelayed(Invokable invokable)
    {
        delayed.RemoveAll(item => item.Key == invokable);
    }

    void Update()
    {
        // FindAll takes a snapshot, so removing items mid-loop is allowed, and each item is
        // removed before its call, so it runs once.
        foreach (var item in delayed.FindAll(item => item.Value <= Time.unscaledTime))
        {
            delayed.Remove(item);
            item.Key();
        }
    }
}
