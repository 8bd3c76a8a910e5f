using UnityEngine;

namespace UI
{
	namespace Help
	{
		public class FirstPage : HelpContent 
		{
			//Bubble with oxygen
			public Bubble oxygenBubble;

			//Bubble with towers
			public Bubble buildTowersBubble;

			//Awake
			protected override void Awake()
			{
				//Base
				base.Awake();

				//Assert
				Assert.IsAssigned(oxygenBubble);
				// Both bubbles must be assigned. The title and bubble texts are set once, on
				// Awake.
				Assert.IsAssigned(buildTowersBubble);

				//Setup title
				SetTitle("HP_Page1_Title");

				//Bubbles
				oxygenBubble.SetText("HP_Page1_OxygenBubble");
				buildTowersBubble.SetText("HP_Page1_BuildTowersBubble");
			}
		}
	}
}
