/*
 * Each Update walks all current touches and raises one event per touch by phase. Ended and
 * Canceled share one event, Stationary touches raise nothing, and events with no listeners are
 * skipped.
 */
using System;
using UnityEngine;

//Passes on the touches of each frame by phase
public class UISwipeController : MonoBehaviourAG
{
	public event Action<Touch> OnTouchBeganEvent;
	public event Action<Touch> OnTouchMovedEvent;
	public event Action<Touch> OnTouchEndedEvent;

	//Update
	protected virtual void Update()
	{
		for (int i = 0; i < Input.touchCount; i++)
		{
			Touch touch = Input.GetTouch(i);

			if (touch.phase == TouchPhase.Began && OnTouchBeganEvent != null)
				OnTouchBeganEvent(touch);
			else if (touch.phase == TouchPhase.Moved && OnTouchMovedEvent != null)
				OnTouchMovedEvent(touch);
			else if ((touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) && OnTouchEndedEvent != null)
				OnTouchEndedEvent(touch);
		}
	}
}
