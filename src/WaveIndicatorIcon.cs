using UnityEngine;

/// <summary>
/// "+N" popup: every value grants its oxygen; a value that comes while none shows is shown, then fades out.
/// </summary>
public class WaveIndicatorIcon : MonoBehaviourAG
{
    public GameObject content;
    public tk2dSprite icon;
    public tk2dTextMesh text;
    
    bool _active;

    private float _minAlpha = 0.0f;
    private float _maxAlpha = 1.5f;

    private void Awake()
    {
        Assert.IsAssigned(content);
        Assert.IsAssigned(icon);
        Assert.IsAssigned(text);

        SetActive(false);
    }

    public override void SetActive(bool _active)
    {
        if(content == null) return;
        content.SetActive(_active);
    }

    public void SetValue(float _value)
    {
        Player.GetInstance().AddOxygen(_value);

        // Calls made while the popup is still visible grant their oxygen but show no new popup.
        if (_active) return;


        text.text = "+" + _value.RoundToInt();
        text.Commit();

        SetActive(true);

        SetAlpha(_maxAlpha);
        // Rewinds the clip to its start so every popup plays from the beginning.
        content.SampleAnimation(content.animation.clip, 0.0f);
        content.animation.Play();

        _active = true;

        // When the fade from _maxAlpha to _minAlpha completes, the popup hides and accepts the
        // next value.
        Ease.GetInstance().Alpha(_maxAlpha, _minAlpha, 1.5f, EaseType.Out, SetAlpha, () =>
        {
            SetActive(false);
            _active = false;
        }, false);
    }

    private void SetAlpha(float _a)
    {
        if(icon == null || text == null) return;

        text.SetAlpha(_a);
        icon.SetAlpha(_a);
    }
}
