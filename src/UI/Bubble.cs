/*
 * Help bubbles whose text mesh is filled from localization by ID. GameAssistantBubble also
 * animates its scale: each new text grows it from zero to full size. If the bubble is already
 * shown, it first shrinks to zero and then grows again, and state records which phase finished
 * last.
 */
using UnityEngine;

namespace UI
{
	namespace Help
	{
		public class Bubble : MonoBehaviourAG 
		{
			public tk2dTextMesh text;

			protected DYLLocalization localization
			{
				get
				{
					return MonoSingletonPersistent<Localization>.GetInstance() as DYLLocalization;
				}
			}

			//Awake
			protected virtual void Awake()
			{

			}

			//Set text
			public virtual void SetText(string _localizationID)
			{
				if (text == null)
					return;

				text.text = localization.GetValue(_localizationID);
			}
		}

		public class GameAssistantBubble : Bubble
		{
			public enum State
			{
				Shown, 
				Hidden
			};

			/// <summary>
			/// Becomes Shown only when the grow animation finishes; ResetScale and the end of a
			/// shrink set it back to Hidden.
			/// </summary>
			protected State state;

			//Awake
			protected override void Awake()
			{
				//Base
				base.Awake();

				//State
				state = State.Hidden;

				//Scale
				ResetScale();
			}

			//Set text
			public override void SetText(string _localizationID)
			{
				//Baser
				base.SetText(_localizationID);

				//Hide or Show
				if (state == State.Hidden)
					Show();
				else if (state == State.Shown)
					Hide();
			}

			//Show
			private void Show()
			{
				//Resart scale
				ResetScale();

				//Show
				MonoSingletonPersistent<Ease>.GetInstance().Vector
					(Vector2.zero, Vector2.one, 0.3f, EaseType.In, UpdateScale,
					 () => {
				     //Set State
				     state = State.Shown;
				});
			}

			//Hide
			private void Hide()
			{
				//Hide
				MonoSingletonPersistent<Ease>.GetInstance().Vector
					(Vector2.one, Vector2.zero, 0.1f, EaseType.Out, UpdateScale, 
                () => {
					    //Set State
					    state = State.Hidden;

					    //Show
					    Show();
					});
			}

			//Update scale
			private void UpdateScale(Vector2 _scale)
			{
				// Clamping keeps the scale within 0..1 whatever values the easing passes in, and
				// the same scale goes to both the bubble and its text.
				_scale.x = Mathf.Clamp01(_scale.x);
				_scale.y = Mathf.Clamp01(_scale.y);

				Vector3 scale = _scale;
				scale.z = 1f;

				//Container
				this.localScale = scale;

				//Text
				text.localScale = scale;
			}

			//Reset Scale
			public void ResetScale()
			{
				//State
				state = State.Hidden;

				//UpdateScale
				UpdateScale(Vector2.zero);
			}
		}
	}
}
