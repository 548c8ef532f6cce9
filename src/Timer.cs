/*
 * Saves a countdown's start under its PlayerPrefs key so the constructor can restore it, counting
 * it active only while the span has not passed. Update must be polled for OnComplete to fire.
 * OnTimer first deletes the key, so a later ScheduleTimer starts afresh.
 */
using System;
using UnityEngine;

/// <summary>
/// Counts wall time, unlike InGameTimer. The stored value is the UTC time the timer was scheduled,
/// so it runs on while the app is closed.
/// </summary>
public class Timer
{
    private string key;
    private TimeSpan timeSpan;

    private DateTime scheduled;
    public bool isActive;

    public event VoidEventHandler OnComplete = () => { };

    public Timer(string initkey, int hours, int minutes, int seconds)
    {
        key = initkey;
        timeSpan = new TimeSpan(hours, minutes, seconds);
        isActive = ReadTimestamp();
    }

    private bool ReadTimestamp()
    {
        if (!PlayerPrefs.HasKey(key))
            return false;
        scheduled = PlayerPrefs.GetString(key).ToDateTime();

        return DateTime.UtcNow - scheduled < timeSpan;
    }

    public void Invalidate()
    {
        PlayerPrefs.DeleteKey(key);
        PlayerPrefs.Save();
        isActive = false;
    }

    public void OnTimer()
    {
        Invalidate();
        OnComplete();
    }

    public void ScheduleTimer()
    {
        // A running timer keeps its first start time.
        if (isActive)
            return;

        scheduled = DateTime.UtcNow;
        isActive = true;

        PlayerPrefs.SetString(key, scheduled.ToStringTime());
        PlayerPrefs.Save();
    }

    public void Update()
    {
        if (isActive && DateTime.UtcNow - scheduled >= timeSpan)
            OnTimer();
    }

    public TimeSpan GetTimeLeft()
    {
        // With a 1 h span scheduled 20 min ago this gives 40 min; after expiry, until Update
        // notices it, the result can be negative.
        return isActive ? timeSpan.Subtract(DateTime.UtcNow - scheduled) : new TimeSpan(0);
    }
}
