/*
 * On-screen wave indicator that stays clamped inside the camera view, points an arrow at a target,
 * shows remaining time as a clipped sprite and pulses while shown. A click raises
 * OnNextWaveCalled. The launcher overloads of Show and Hide give one launcher ownership and block
 * the others.
 */
using UnityEngine;

public class WaveIndicator : UITweenAdjustedByDPI
{
    public Transform arrow;
    public Transform indicator;
    public tk2dClippedSprite time;
    public tk2dSprite topSprite;
    public event System.Action<WaveIndicator> OnNextWaveCalled;
    public tk2dSprite topCriticalSprite;
    public WaveIndicatorIcon waveIndicatorIcon;

    public Vector3 viewPortBounds = new Vector2(0.05f, 0.06f);
    protected Waves.WaveLauncher ownedByWaveLauncher;

    private tk2dUIItem _uiItem;
    private Camera _camera;
    private Vector3 _waveTargetPoint;
    private Timer _scaleUpDownTimer = new Timer();

    protected override void Awake()
    {
        base.Awake();

        Assert.IsAssigned(arrow);
        Assert.IsAssigned(indicator);
        Assert.IsAssigned(topSprite);
        Assert.IsAssigned(topCriticalSprite);

        _camera = Camera.main;
        Assert.IsAssigned(_camera);

        _uiItem = GetComponent<tk2dUIItem>();
        Assert.IsAssigned(_uiItem);
        _uiItem.OnClick += OnClick;

        Waves.WaveConfig.GetInstance();

        OnShown += _OnShown;
        var pos = position;
        pos.z = -50f;
        position = pos;

        AddKinematicRigidbody();
        SetTopSpriteCritical(false);
    }

    private void LateUpdate()
    {
        UpdateBounds();
        // While shown, the scale loops between 70% and 100% of onUpScaleAdjusted.x, for example
        // 0.7 to 1.0 when that value is 1.
        if (status == TweenStatus.Shown) ScaleUpDown(onUpScaleAdjusted.x * 0.7f, onUpScaleAdjusted.x, 0.3f);
    }

    /// <summary>
    /// The arrow is aimed only here, not each frame, so it is re-aimed only when a new target is
    /// given.
    /// </summary>
    public void SetArrowDirection(Vector3 _pointingToPoint)
    {
        _waveTargetPoint = _pointingToPoint;
        SetArrowDirection();
    }

    public void SetRemainingWaveTime(float _normalizedTime)
    {
        if (time == null || status == TweenStatus.Hide) return;
        // Clips the sprite from the top: a normalized time of 0.25 leaves the top edge at 0.75.
        // Ignored while hidden.
        time.clipTopRight = new Vector2(1, 1 - _normalizedTime);
    }

    public void SetRemainingWaveTime(Waves.WaveLauncher _parentWaveLauncher, float _normalizedTime)
    {
        // Accepted when no launcher owns the indicator or when the caller owns it.
        if (ownedByWaveLauncher != _parentWaveLauncher && ownedByWaveLauncher != null) return;
        SetRemainingWaveTime(_normalizedTime);
    }

    public void ShowAdditionIcon(float _value)
    {
        if (waveIndicatorIcon == null) return;
        waveIndicatorIcon.SetValue(_value);
    }

    public void Show(Waves.WaveLauncher _parentWaveLauncher)
    {
        // Another owner blocks the call. Otherwise the caller takes ownership.
        if (ownedByWaveLauncher != null && ownedByWaveLauncher != _parentWaveLauncher) return;
        ownedByWaveLauncher = _parentWaveLauncher;
        Show();
    }

    public void Hide(Waves.WaveLauncher _parentWaveLauncher)
    {
        if (ownedByWaveLauncher != null && ownedByWaveLauncher != _parentWaveLauncher) return;
        ownedByWaveLauncher = null;
        Hide();
    }

    private void SetArrowDirection()
    {
        var d = (_waveTargetPoint - arrow.position).normalized;
        // Gives the direction's angle in degrees about z. A target straight above the arrow gives
        // 90.
        var rotation = MathExt.FastAtan2(d.y, d.x) * Mathf.Rad2Deg;
        arrow.rotation = Quaternion.Euler(0, 0, rotation);
    }

    private void UpdateBounds()
    {
        // Keeps the indicator inside the main camera's view, viewPortBounds in from each edge.
        var viewPort = _camera.WorldToViewportPoint(position);
        // With a bound of 0.05, a viewport x of 0.01 becomes 0.05 and 0.99 becomes 0.95.
        viewPort.x = Mathf.Clamp(viewPort.x, viewPortBounds.x, 1 - viewPortBounds.x);
        viewPort.y = Mathf.Clamp(viewPort.y, viewPortBounds.y, 1 - viewPortBounds.y);
        position = _camera.ViewportToWorldPoint(viewPort);
    }

    private void AddKinematicRigidbody()
    {
        // Skipped when the object already has a rigidbody. An added one is kinematic, so physics
        // does not move it.
        if (rigidbody != null) return;
        var cachedRigidbody = gameObject.AddComponent<Rigidbody>();
        cachedRigidbody.isKinematic = true;
    }

    protected override void _OnShown()
    {
        _scaleUpDownTimer.started = true;
        // Restarts the pulse timer at the shown scale each time OnShown fires.
        _scaleUpDownTimer.time = onUpScaleAdjusted.x;
    }

    public void SetTopSpriteCritical(bool crit)
    {
        if (topCriticalSprite != null) topCriticalSprite.SetActive(crit);
        if (topSprite != null) topSprite.SetActive(!crit);
    }

    private void ScaleUpDown(float _from, float _to, float _speed)
    {
        var s = _scaleUpDownTimer.Loop(_from, _to, _speed);
        localScale = new Vector3(s, s, s);
    }

    void OnClick()
    {
        if (OnNextWaveCalled != null) OnNextWaveCalled(this);
    }
}
