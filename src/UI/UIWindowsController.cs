/*
 * Tracks open windows as a list without duplicates. Windows add themselves on show and remove
 * themselves on hide or destroy, and anyWindowShown holds while any remain.
 */
using System.Collections.Generic;

//Keeps the windows shown or showing, across levels
public class UIWindowsController : MonoSingletonPersistent<UIWindowsController>
{
	private List<object> _shownWindows = new List<object>();

	public bool anyWindowShown
	{
		get { return _shownWindows.Count > 0; }
	}

	public void OnWindowShow(object _window)
	{
		if (!_shownWindows.Contains(_window))
			_shownWindows.Add(_window);
	}

	public void OnWindowHidden(object _window)
	{
		_shownWindows.Remove(_window);
	}
}
