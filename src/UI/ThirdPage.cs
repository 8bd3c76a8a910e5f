using UnityEngine;

using Buildings;

namespace UI 
{
	namespace Help
	{
		/// <summary>
		/// Last help page. Its done button hides the page, resumes the game, and destroys the game
		/// assistant if one exists.
		/// </summary>
		public class ThirdPage : HelpContent
		{
			//Lives Bubble
			public Bubble livesBubble;

			//Oxygen Bubble
			public Bubble oxygenBubble;

			//Wave Indicator Bubble
			public Bubble waveIndicatorBubble;

			//Injection Bubble
			public Bubble injectionBubble;

			//Oxygen Building Bubble
			public Bubble oxygenBuildingBubble;

			public Bubble bonusBubble;

			//Done Button
			public tk2dUIItem doneButton;

			//Awake
			protected override void Awake()
			{
				//Base
				base.Awake();

				//Assert
				Assert.IsAssigned(livesBubble);
				Assert.IsAssigned(oxygenBubble);
				Assert.IsAssigned(waveIndicatorBubble);
				Assert.IsAssigned(injectionBubble);
				Assert.IsAssigned(oxygenBuildingBubble);
				Assert.IsAssigned(bonusBubble);
				// All six bubbles and the done button must be assigned before their texts and the
				// click handler are set.
				Assert.IsAssigned(doneButton);

				//Bubbles
				livesBubble.SetText("HP_Page3_LivesBubble");
				oxygenBubble.SetText("HP_Page3_OxygenBubble");
				waveIndicatorBubble.SetText("HP_WaveIndicatorBubble");
				injectionBubble.SetText("HP_Page3_InjectionBubble");
				oxygenBuildingBubble.SetText("HP_Page3_OxygenBuildingBubble");
				bonusBubble.SetText("HP_Page3_BonusBubbleBubble");

				//Done button
				doneButton.OnClick += OnDoneButtonClicked;
			}

			//On Done Button Clicked
			private void OnDoneButtonClicked()
			{
				//Hide
				SetActive(false);

				//Unpause
				GameController.Play();

				//Destroy GameAssistant
				if (!GameAssistant.IsNull)
					GameAssistant.GetInstance().Destroy();
			}
		}
	}
}
