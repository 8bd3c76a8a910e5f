using System;
using UnityEngine;

/// <summary>
/// Frame timer driven by the caller each frame: a ping-pong value or a repeating delay.
/// </summary>
public class Timer
{
    public bool started;
    public float time;

    private bool _down;

    /// <summary>Moves time between _from and _to and back, _seconds each way, and returns it.</summary>
    public float Loop(float _from, float _to, float _seconds)
    {
        Start();
        var step = Mathf.Abs(_to - _from) / _seconds * Time.deltaTime;
        time = Mathf.Clamp(time + (_down ? -step : step), Mathf.Min(_from, _to), Mathf.Max(_from, _to));
        if (time >= Mathf.Max(_from, _to)) _down = true;
        else if (time <= Mathf.Min(_from, _to)) _down = false;
        return time;
    }

    /// <summary>Calls _action each time _seconds have passed.</summary>
    public void Delay(float _seconds, Action _action)
    {
        Start();
        time += Time.deltaTime;
        if (time < _seconds) return;
        time = 0;
        _action();
    }

    private void Start()
    {
        if (started) return;
        started = true;
        time = 0;
    }

    public static void DelayAsync(float _seconds, Action _action)
    {
        Ease.GetInstance().Alpha(0, 1, _seconds, EaseType.In, null, _action, false);
    }

    public static void DelayAsyncIndependent(float _seconds, Action _action)
    {
        Ease.GetInstance().Alpha(0, 1, _seconds, EaseType.In, null, _action, true);
    }
}
