using UnityEngine;

namespace Tips
{
	//Tip of an enemy: remembers which enemies the player has seen
	public class EnemyTipContent : TipContentBase
	{
		//Already seen
		public static bool AlreadySeen(string _id)
		{
			return PlayerPrefs.GetInt("EnemyTipSeen_" + _id, 0) == 1;
		}

		//Set seen
		public static void SetAlreadySeen(string _id)
		{
			PlayerPrefs.SetInt("EnemyTipSeen_" + _id, 1);
		}
	}
}
