/*
 * Opens the support page by handing its address to Application.OpenURL.
 */
using UnityEngine;

namespace UI
{
	//Credits
	public class UICredits : MonoBehaviourAG
	{
		//Open Support
		public static void OpenSupport()
		{
			Application.OpenURL("http://www.game-site.example/support");
		}
	}
}
