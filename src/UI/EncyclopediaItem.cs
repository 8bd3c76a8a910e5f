/*
 * Base for encyclopedia entries: exposes a protected lookup that returns the inherited
 * localization's text for an ID, or null when none exists.
 */
using UnityEngine;

using WelsarioGames;

using Tips;

namespace UI {
	public class EncyclopediaItem : TipContentBase {

		#region Functions

		protected override void Awake() {
			
			base.Awake();
	
		}

		protected string GetLocalizedValue(string _localizationID) {
			
			string value = this.localization.GetValue(_localizationID);
			if(value == null) return null;
			
			return value;
			
		}

		#endregion

	}
}
