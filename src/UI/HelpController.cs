using System.Collections.Generic;

namespace UI
{
	namespace Help
	{
		/// <summary>
		/// The level's help steps.
		/// </summary>
		public class HelpController : MonoSingleton<HelpController>
		{
			//Arrows by identifier
			private Dictionary<string, InteractiveArrow> arrows = new Dictionary<string, InteractiveArrow>();

			//Register arrow
			public void RegisterArrow(string _identifier, InteractiveArrow _arrow)
			{
				arrows[_identifier] = _arrow;
			}

			//Show arrow
			public void ShowArrow(string _identifier)
			{
				InteractiveArrow arrow;
				if (arrows.TryGetValue(_identifier, out arrow))
					arrow.Show();
			}

			//Reset Steps
			public void ResetSteps()
			{
				// A level starts its help from the first step.
				foreach (InteractiveArrow arrow in arrows.Values)
					arrow.Hide();
			}
		}
	}
}
