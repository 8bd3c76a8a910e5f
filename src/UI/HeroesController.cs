using UnityEngine;

namespace UI.Heroes
{
	//The hero the player bought and its level
	public class HeroesController : MonoSingleton<HeroesController>
	{
		//Bought hero
		public string boughtHeroID;

		//Hero level
		public int heroLevel;
	}
}
