using UnityEngine;

namespace HUD
{
	//Game speed chosen on the HUD
	public class SpeedMultiplier : MonoSingleton<SpeedMultiplier>
	{
		//Multiplier
		public float multiplier = 1f;

		//Normal speed when the level starts again
		public void ResetMultiplier()
		{
			multiplier = 1f;
		}

		//Normal speed when leaving the level
		public void SetDefaultMultiplier()
		{
			ResetMultiplier();
		}
	}
}
