namespace UI
{
	namespace Help
	{
		/// <summary>
		/// The level's help steps.
		/// </summary>
		public class HelpController : MonoSingleton<HelpController>
		{
			//Reset Steps
			public void ResetSteps()
			{
				// A level starts its help from the first step.
			}
		}
	}
}
