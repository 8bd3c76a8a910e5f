using UnityEngine;

namespace UI.LevelSelect
{
	//The level select screen
	public class LevelSelectController : MonoSingletonFromScene<LevelSelectController>
	{
		//Show shop button
		public bool showShopButton = true;

		//Start
		private void Start()
		{
			GameStateController.Instance.SetState(GameStateController.State.LevelSelect);
		}

		//Load Menu
		public static void LoadMenu()
		{
			GameController.isInMenu = true;
			Application.LoadLevel("LevelSelect");
		}
	}
}
