using UnityEngine;

namespace UI.Heroes
{
	//The heroes room scene
	public class UIHeroesRoom : MonoSingletonFromScene<UIHeroesRoom>
	{
		//Load Scene: once
		public static void LoadScene()
		{
			if (GetInstance() == null)
				Application.LoadLevelAdditive("UIHeroesRoom");
		}
	}
}
