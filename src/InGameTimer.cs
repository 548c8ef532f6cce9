/*
 * Runs a countdown of fixed length whose elapsed time is kept as a tick-count string in
 * PlayerPrefs under key, so a started countdown survives a restart. ScheduleTimer starts it from
 * zero and stores it. The caller feeds frame deltas to Update, which adds them and, once the
 * elapsed time reaches the length, deletes the stored entry and raises OnComplete. Pause stores
 * the elapsed time, and Resume reloads it.
 */
using System;
using UnityEngine;

public class InGameTimer
{
    private string key;
    private TimeSpan timeSpan;

    private TimeSpan timer;
    public bool isActive;
    public bool isPaused;

    public event VoidEventHandler OnComplete = () => { };

    public InGameTimer(string initkey, int hours, int minutes, int seconds)
    {
        key = initkey;
        timeSpan = new TimeSpan(hours, minutes, seconds);
        // A saved countdown counts as active only if its stored ticks are non-zero and still below
        // the length.
        isActive = ReadTimestamp();
        isPaused = false;
    }

    private bool ReadTimestamp()
    {
        var ticksString = PlayerPrefs.GetString(key, "0");
        var ticks = Convert.ToInt64(ticksString);
        if (ticks == 0)
            return false;
        timer = new TimeSpan(ticks);

        if (timer >= timeSpan)
            return false;

        return true;
    }

    private void WriteTimestamp()
    {
        PlayerPrefs.SetString(key, timer.Ticks.ToString());
        PlayerPrefs.Save();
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
        if (isActive)
            return;

        timer = new TimeSpan(0);
        isActive = true;

        WriteTimestamp();
    }

    public void Update(double seconds)
    {
        // A delta over one second is ignored entirely, so one long frame adds nothing to the
        // timer.
        if (!isActive || isPaused || seconds > 1d)
            return;

        timer += TimeSpan.FromSeconds(seconds);

        if (timer >= timeSpan)
            OnTimer();
    }

    public void Pause()
    {
        WriteTimestamp();
        isPaused = true;
    }

    public void Resume()
    {
        ReadTimestamp();
        isPaused = false;
    }

    public TimeSpan GetTimeLeft()
    {
        return isActive ? timeSpan.Subtract(timer) : new TimeSpan(0);
    }
}
