/*
 * Fills one enemy slot of the encyclopedia from a unit config field. Setup renames the GameObject
 * to the unit's short ID, writes each stat into its text mesh, and resolves the localized title
 * and description from keys built on that ID. The real thumbnail and the units panel appear only
 * once the unit's tip has been seen; otherwise the default thumbnail is used. dataSet marks a slot
 * as filled, so TryDeactivate can hide the unused slots left on a page. Every setter returns
 * without effect when its text mesh is unassigned.
 */
using UnityEngine;

using WelsarioGames;
using UI;

using Global;

using DeltaDNA;
using WelsarioGames.Analytics.Implementation;
using WelsarioGames.Analytics;

namespace UI {
	public class EnemiesItem : EncyclopediaItem {
		
		#region Properties
		
		// Views
		public tk2dSprite thumbnailSprite;
		public tk2dTextMesh title;
		public tk2dTextMesh description;
		
		public GameObject unitsGameObject;
		
		// Texts
		public tk2dTextMesh livesText;
		
		public tk2dTextMesh defenseText;
		public tk2dTextMesh speedText;

		public tk2dTextMesh attackText;
		public tk2dTextMesh oxygenText;

		public tk2dTextMesh livesAttackText;
		public bool dataSet { get; private set; }

		/// <summary>
		/// The ID is the GameObject name, which Setup overwrites, so the IDs derived from it only
		/// hold after Setup has run.
		/// </summary>
		protected string itemID { get { return name; } }
		protected string thumbnailID { get { return name + "_Thumbnail"; } }
		protected string defaultThumbnailID { get { return "Default_Thumbnail"; } }

		
		#endregion

		#region Functions

		protected override void Awake() {
			
			base.Awake();

		}

		/// <summary>
		/// The name is set first because itemID, and the title, description and thumbnail keys
		/// built on it, all read it. For example, "Units.Flu" becomes "Flu", giving the keys
		/// "ET_Flu_Title", "ET_Flu_Description" and "Flu_Thumbnail".
		/// </summary>
		public void Setup(ConfigField _field) {
			
			// sanity
			if(_field == null)
				return;
			
			// setup item name
			// strip "Units."
			name = _field.name.Replace("Units.", string.Empty);
			
			// setup default texts	
			SetLivesText(_field.GetProperty<float>("lives"));
			
			SetDefenseText(_field.GetProperty<float>("defense"));
			SetSpeedText(_field.GetProperty<float>("speed"));
			
			SetAttackText(_field.GetProperty<float>("attack"));
			SetOxygenText(_field.GetProperty<float>("oxygenAddition"));

			SetLivesAttackText(_field.GetProperty<int>("livesAttack"));

			// An attack of 1000 or more replaces the number written just above with the localized
			// "max_attack" text, so this check must run after SetAttackText.
			if (_field.GetProperty<float> ("attack") >= 1000) {
				SetAttackText(localization.GetValue("max_attack"));
			}

			// setup localized texts		
			SetTitle("ET_" + itemID + "_Title");
			SetDescription("ET_" + itemID + "_Description");
			
			// setup images -----
			
			bool itemIDAlreadySeen = false;

			// FluSmall is not checked under its own ID: it counts as seen once "Flu" has been
			// seen. Every other unit is checked under its own ID.
			if(itemID == "FluSmall" && Tips.EnemyTipContent.AlreadySeen("Flu"))
			{
				itemIDAlreadySeen = true;	
			}
			else
			{
				itemIDAlreadySeen = Tips.EnemyTipContent.AlreadySeen(itemID); 
			}
				

			// check if this item has already been seen	
			if(unitsGameObject != null)
				unitsGameObject.SetActive(itemIDAlreadySeen);
				
			// setup thumbnail sprite
			// we make this generic - it will attempt to load the itemID_Thumbnail sprite, but if not found, it will load "Default_Thumbnail"
			thumbnailSprite.SetSpriteByID(!itemIDAlreadySeen ? defaultThumbnailID : thumbnailID, defaultThumbnailID);
			
					
			// item setted up
			dataSet = true;
			
		}

		public void TryDeactivate() {
			
			// Slots that Setup has filled stay active; only slots that were never given data are
			// hidden.
			if(dataSet) return;
			
			this.SetActive(false);
			
		}
		
		public void SetLivesText(object _text) {
			if(livesText == null) return;
			
			livesText.text = _text.ToString();
		}
		
		public void SetDefenseText(object _text) {
			if(defenseText == null) return;
			
			defenseText.text = _text.ToString();
		}
		
		public void SetSpeedText(object _text) {
			if(speedText == null) return;
			
			speedText.text = _text.ToString();
		}
		
		public void SetAttackText(object _text) {
			if(attackText == null) return;
			
			attackText.text = _text.ToString ();
		}
		
		protected void SetOxygenText(object _text) {
			if(oxygenText == null) return;
			
			oxygenText.text = _text.ToString ();
		}
		
		protected void SetLivesAttackText(object _text) {
			if(livesAttackText == null) return;
			
			livesAttackText.text = _text.ToString ();
		}
		
		protected void SetTitle(string _localizationID) {
			
			if(title == null) return;
			
			// A missing localization leaves the previous title text in place rather than clearing
			// it.
			string text = GetLocalizedValue(_localizationID);
			if(text == null) return;
			
			title.text = text;
			
		}
		
		protected void SetDescription(string _localizationID) {
			
			if(description == null) return;
			
			string text = GetLocalizedValue(_localizationID);
			if(text == null) return;
			
			description.text = text;
			
		}
		
		#endregion

	}

}
