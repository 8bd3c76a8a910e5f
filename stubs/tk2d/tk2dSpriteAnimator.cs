// Stand-in for 2D Toolkit: sprite animation clips and the animator that plays them.
using System;
using UnityEngine;

[Serializable]
public partial class tk2dSpriteAnimationFrame
{
    public string eventInfo = "";
    public bool triggerEvent;
}

[Serializable]
public partial class tk2dSpriteAnimationClip
{
    public enum WrapMode { Loop, Once }
    public string name = "";
    public float fps = 30;
    public tk2dSpriteAnimationFrame[] frames = new tk2dSpriteAnimationFrame[0];
    public WrapMode wrapMode = WrapMode.Loop;
}

// Frames advance by the clip's fps on game time; Once clips complete, the others loop.
public partial class tk2dSpriteAnimator : MonoBehaviourAG
{
    public tk2dSpriteAnimationClip[] clips = new tk2dSpriteAnimationClip[0];
    public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;
    public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int> AnimationEventTriggered;
    public tk2dSpriteAnimationClip CurrentClip { get; private set; }
    public bool Playing { get; private set; }
    float clipTime;
    int nextFrame, playId;

    public void Play() => Play(CurrentClip ?? (clips.Length > 0 ? clips[0] : null));
    public void Play(string _name) { var c = Array.Find(clips, k => k.name == _name); if (c != null) Play(c); }
    public void Play(tk2dSpriteAnimationClip _clip)
    {
        if (_clip == null) return;
        CurrentClip = _clip;
        Playing = true;
        clipTime = 0;
        nextFrame = 0;
        playId++;
    }

    void Update()
    {
        if (!Playing) return;
        var clip = CurrentClip;
        int id = playId, n = clip.frames.Length, reached = (int)Math.Floor((clipTime += Time.deltaTime) * clip.fps);
        bool once = clip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Once;
        // Each frame entered since the last update fires its event; a handler may play or stop.
        for (; nextFrame <= (once ? Math.Min(reached, n - 1) : reached) && n > 0; nextFrame++)
        {
            var f = clip.frames[nextFrame % n];
            if (f == null || !f.triggerEvent || AnimationEventTriggered == null) continue;
            AnimationEventTriggered(this, clip, nextFrame % n);
            if (id != playId) return;
        }
        if (once && reached >= n)
        {
            Playing = false;
            if (AnimationCompleted != null) AnimationCompleted(this, clip);
        }
    }
}
