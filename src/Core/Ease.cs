/*
 * Holds a list of running tweens and advances each one per Update. Alpha and Vector both queue
 * through Add, wrapping the caller's callback in a lerp from start to end. Update adds scaled or
 * unscaled frame time and turns progress t into t² for In or 1-(1-t)² for Out; for example, Out at
 * t 0.5 gives 0.75. When t reaches 1, the tween is removed before done runs, and a tween of 0
 * seconds finishes on its first Update with value 1.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public enum EaseType
{
    In,
    Out
}

/// <summary>
/// Runs value tweens each frame and calls their update and done callbacks.
/// </summary>
public class Ease : MonoSingletonPersistent<Ease>
{
    private class Tween
    {
        public float seconds, time;
        public EaseType type;
        public bool unscaled;
        public Action<float> update;
        public Action done;
    }

    private readonly List<Tween> _tweens = new List<Tween>();

    public void Alpha(float _from, float _to, float _seconds, EaseType _type, Action<float> _update, Action _done, bool _unscaled = false)
    {
        Add(_seconds, _type, _unscaled, _t => { if (_update != null) _update(Mathf.Lerp(_from, _to, _t)); }, _done);
    }

    /// <summary>UI tween on unscaled time, so it runs while the game is paused.</summary>
    public void Vector(Vector2 _from, Vector2 _to, float _seconds, EaseType _type, Action<Vector2> _update, Action _done)
    {
        Add(_seconds, _type, true, _t => { if (_update != null) _update(Vector2.Lerp(_from, _to, _t)); }, _done);
    }

    private void Add(float _seconds, EaseType _type, bool _unscaled, Action<float> _update, Action _done)
    {
        _tweens.Add(new Tween { seconds = _seconds, type = _type, unscaled = _unscaled, update = _update, done = _done });
    }

    private void Update()
    {
        // Iterates a copy, so callbacks may queue or finish tweens during the loop.
        foreach (var tween in _tweens.ToArray())
        {
            tween.time += tween.unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
            var t = tween.seconds > 0 ? Mathf.Clamp01(tween.time / tween.seconds) : 1f;
            tween.update(tween.type == EaseType.In ? t * t : 1 - (1 - t) * (1 - t));
            if (t < 1f) continue;
            _tweens.Remove(tween);
            if (tween.done != null) tween.done();
        }
    }
}
