/*
 * Base for help pages: it adds a title mesh that SetTitle fills with the localized string for an
 * ID, skipping a null mesh or ID.
 */
using UnityEngine;

using Tips;

namespace UI
{
	namespace Help
	{
		//Help content
		public class HelpContent : Tips.TipContentBase 
		{
			//Title
			public tk2dTextMesh title;

			//Awake
			protected override void Awake()
			{
				//Base
				base.Awake();
			}

			//Set title
			protected void SetTitle(string _localizationID)
			{
				//Assert
				if (title == null || _localizationID == null)
					return;

				title.text = localization.GetValue(_localizationID);
			}
		}
	}
}
