namespace UI
{
	namespace Heroes
	{
		/// <summary>
		/// The level's hero panel.
		/// </summary>
		public class HeroPanel
		{
			//Orientation
			public enum Orientation
			{
				Left,
				Right
			}
		}
	}
}
