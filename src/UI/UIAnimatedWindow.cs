using UnityEngine;

//Status of an animated window
public enum UIAnimatedWindowStatus
{
	Hidden,
	Showing,
	Shown,
	Hiding
}

//Slide of a window: local position from, to, in seconds
public class UITransition
{
	public Vector2 from;
	public Vector2 to;
	public float seconds;

	public UITransition(Vector2 _from, Vector2 _to, float _seconds)
	{
		from = _from;
		to = _to;
		seconds = _seconds;
	}

	//From below the screen up to its centre
	public static UITransition FromBottomToTop
	{
		get { return new UITransition(new Vector2(0f, -2f), Vector2.zero, 0.3f); }
	}
}

//A window of its own scene that slides in and out on unscaled time
public class UIAnimatedWindow<T> : MonoSingletonFromScene<T> where T : UIAnimatedWindow<T>
{
	//Status
	public UIAnimatedWindowStatus status { get; private set; }

	//Transition
	protected UITransition transition = UITransition.FromBottomToTop;

	//Windows Controller
	protected UIWindowsController windowController
	{
		get { return UIWindowsController.GetInstance(); }
	}

	//Localization
	protected DYLLocalization localization
	{
		get { return (DYLLocalization)Localization.GetInstance(); }
	}

	//Load Scene: once, then show
	public static void LoadScene(string _sceneID, UITransition _transition)
	{
		if (GetInstance() == null)
			Application.LoadLevelAdditive(_sceneID);

		T window = GetInstance();
		window.transition = _transition;
		window.OnLoaded(_sceneID);
		window.Show();
	}

	public virtual void OnLoaded(string _sceneID)
	{

	}

	//Awake
	protected virtual void Awake()
	{
		_instance = (T)this;
		status = UIAnimatedWindowStatus.Hidden;
	}

	//Update
	protected virtual void Update()
	{

	}

	//Show
	public virtual void Show()
	{
		status = UIAnimatedWindowStatus.Showing;
		windowController.OnWindowShow(this);
		_OnShow();
		Slide(transition.from, transition.to, () =>
		{
			status = UIAnimatedWindowStatus.Shown;
			_OnShown();
		});
	}

	//Hide
	public virtual void Hide()
	{
		status = UIAnimatedWindowStatus.Hiding;
		_OnHide();
		Slide(transition.to, transition.from, () =>
		{
			status = UIAnimatedWindowStatus.Hidden;
			windowController.OnWindowHidden(this);
			_OnHidden();
		});
	}

	protected virtual void _OnShow() { }

	protected virtual void _OnShown() { }

	protected virtual void _OnHide() { }

	protected virtual void _OnHidden() { }

	//Scale By DPI
	protected void ScaleByDPI()
	{
		if (Screen.dpi > 0)
			localScale = localScale * (Screen.dpi / 160f);
	}

	//Slide; a window destroyed by a level load stops where it is
	private void Slide(Vector2 _from, Vector2 _to, System.Action _done)
	{
		UIAnimatedWindowStatus tweenStatus = status;
		Ease.GetInstance().Vector(_from, _to, transition.seconds, EaseType.Out, _position =>
		{
			if (this != null && status == tweenStatus)
				localPosition = _position;
		}, () =>
		{
			if (this != null && status == tweenStatus)
				_done();
		});
	}

	//Destroy
	protected override void OnDestroy()
	{
		base.OnDestroy();

		if (_instance == this)
			_instance = null;

		windowController.OnWindowHidden(this);
	}
}
