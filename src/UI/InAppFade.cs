using System;
using UnityEngine;

//The overlay that covers the screen while the store handles a purchase.
public class InAppFade : MonoSingletonPersistent<InAppFade>
{
	//Overlay
	public tk2dSprite overlay;
	public float fadeSeconds = 0.3f;

	//Fade the overlay in or out, then call _done
	public void SetInAppOverlayActive(bool _active, Action<bool> _done = null)
	{
		overlay.SetActive(true);
		Ease.GetInstance().Alpha(_active ? 0f : 1f, _active ? 1f : 0f, fadeSeconds, EaseType.Out, overlay.SetAlpha, () => {
			overlay.SetActive(_active);
			if (_done != null)
				_done(_active);
		}, true);
	}
}
