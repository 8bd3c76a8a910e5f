/*
 * Grows a UI element from its current scale to a DPI-adjusted size on Show and shrinks it to zero
 * on Hide, using eased tweens. Each call bumps a shared counter, and its callbacks act only while
 * their number is still the latest, so reversing mid-tween silences the older tween.
 */
using UnityEngine;

/// <summary>
/// A UI element that scales up to onUpScale (adjusted by the screen's DPI) to show and down to
/// nothing to hide.
/// </summary>
public class UITweenAdjustedByDPI : MonoBehaviourAG
{
    public enum TweenStatus
    {
        Hide,
        Showing,
        Shown,
        Hiding
    }

    public Vector3 onUpScale = Vector3.one;
    public float tweenSeconds = 0.2f;

    public Vector3 onUpScaleAdjusted { get; private set; }
    public TweenStatus status { get; private set; }

    public event System.Action OnShown;

    private int _tween;

    protected virtual void Awake()
    {
        // A Screen.dpi of 0 keeps the inspector scale; at 320 dpi the factor is 2, so (1,1,1)
        // becomes (2,2,2).
        onUpScaleAdjusted = onUpScale * (Screen.dpi > 0 ? Screen.dpi / 160f : 1f);
        status = TweenStatus.Hide;
        localScale = Vector3.zero;
    }

    public void Show()
    {
        if (status == TweenStatus.Showing || status == TweenStatus.Shown) return;
        status = TweenStatus.Showing;
        var tween = ++_tween;
        Ease.GetInstance().Vector(localScale, onUpScaleAdjusted, tweenSeconds, EaseType.Out, _s => SetScale(tween, _s), () =>
        {
            if (tween != _tween) return;
            status = TweenStatus.Shown;
            if (OnShown != null) OnShown();
        });
    }

    public void Hide()
    {
        if (status == TweenStatus.Hide || status == TweenStatus.Hiding) return;
        status = TweenStatus.Hiding;
        var tween = ++_tween;
        Ease.GetInstance().Vector(localScale, Vector2.zero, tweenSeconds, EaseType.In, _s => SetScale(tween, _s), () =>
        {
            if (tween == _tween) status = TweenStatus.Hide;
        });
    }

    protected virtual void _OnShown() { }

    private void SetScale(int _tweenId, Vector2 _scale)
    {
        // Only the latest tween writes the scale, and z is pinned to 1.
        if (_tweenId == _tween) localScale = new Vector3(_scale.x, _scale.y, 1f);
    }
}
