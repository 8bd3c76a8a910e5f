/*
 * Pause window for a level. Show is refused unless the window is hidden, the game is not already
 * paused and no other window is shown. Once shown, it pauses the game and sets the paused level
 * state; once hidden, it sets the level state back. Button clicks are routed by the button's
 * object name to leaving for the menu, resuming, restarting or opening support.
 */
using UnityEngine;

using Levels;

namespace UI
{
	public class GamePaused : UIAnimatedWindow<GamePaused>
	{
		//Title
		public tk2dTextMesh title;

		//Buttons
		public tk2dUIItem[] buttons;

		public tk2dUIItem supportButton;

		protected LevelStateController stateController
		{
			get
			{
				return LevelStateController.GetInstance();
			}
		}

		public static void LoadScene()
		{
			UIAnimatedWindow<GamePaused>.LoadScene ("UIGamePaused", UITransition.FromBottomToTop);
		}

		//Awake
		protected override void Awake()
		{	
			//Base
			base.Awake();
			
			//Assert
			Assert.IsAssigned(this.title);
			
			//Subscribe
			if (this.buttons != null)
			{
				foreach(tk2dUIItem button in this.buttons)
				{
					if (button != null)
						button.OnClickUIItem += OnClick;
				}
			}

			SetTitle(localization.GetValue("GP_Title"));

			this.ScaleByDPI ();

			if (supportButton != null)
				supportButton.SetActive (false);
		}
		
		//On Click
		private void OnClick(tk2dUIItem _item)
		{	
			// Buttons are told apart by their object names, so renaming one in the scene
			// disconnects its action.
			string itemName = _item.name;
			
			switch (itemName) 
			{
			//Hide
			case "Menu":
				{
					// Leaving for the menu is recorded as a defeat of type backToMenu, together
					// with the level, time, wave, player resources and hero.
					AutoSerializedAsset<WelsarioGames.Analytics.AGAnalytics>.Instance.PushEvent (
						new WelsarioGames.Analytics.Implementation.AnalyticsEvent ("userDefeat", 
             new DeltaDNA.EventBuilder ().
					    AddParam ("levelName", LevelController.Instance.levelName).
					    AddParam ("levelTime", (int)LevelController.Instance.levelTime).
					    AddParam ("waveId", LevelController.Instance.currWave).
					    AddParam ("defeatType", "backToMenu").
               AddParam ("remainingLives",  Player.GetInstance().lives).
          AddParam ("userTablets",  Player.GetInstance().pills).
					    AddParam ("userDiamonds",  Player.GetInstance().diamonds).
					    AddParam ("heroType", UI.Heroes.HeroesController.Instance.boughtHeroID).
					    AddParam ("heroLevel", UI.Heroes.HeroesController.Instance.heroLevel))
					);

					// Restores the default speed multiplier before leaving the level.
					HUD.SpeedMultiplier.GetInstance().SetDefaultMultiplier();
					UI.LevelSelect.LevelSelectController.LoadMenu();
						
					Hide();
					break;
				}
				
			// Resume, Background and Close all unpause before hiding.
			case "Resume":
			case "Background":
			case "Close":
				{
					HideWithUnpause();
					break;
				}

			case "Restart":
				{
					HUD.SpeedMultiplier.GetInstance().ResetMultiplier();
					stateController.RestartLevel();
					Hide();
					break;
				}

			case "Support":
				{
					UI.UICredits.OpenSupport();
					break;
				}
			}
			
		}
		
		//Show
		public override void Show()
		{
			if (this.status != UIAnimatedWindowStatus.Hidden)
				return;

			if (GameController.gamePaused ||
			    this.windowController.anyWindowShown)
				return;

			//Base
			base.Show();	
		}		
				
		//Hide
		public override void Hide()
		{
			if (this.status != UIAnimatedWindowStatus.Shown)
				return;

			//Base
			base.Hide();
		}

		//Show
		protected override void _OnShow ()
		{
			//Base
			base._OnShow ();
		}

		//Shown
		protected override void _OnShown()
		{
			//Base
			base._OnShown();
			
			// Pausing waits until the show animation has finished.
			GameController.Pause();
			
			MonoSingletonPersistent<GameStateController>.Instance.SetState(GameStateController.State.LevelPaused);
		}
		
		//Hidden
		protected override void _OnHidden()
		{
			//Base
			base._OnHidden();

			MonoSingletonPersistent<GameStateController>.Instance.SetState(GameStateController.State.Level);
		}
		
		//Hide with unpause
		public void HideWithUnpause()
		{
			//Unpause game
			GameController.Play();
			
			//Hide
			Hide();
		}

		//Set Title
		public void SetTitle(string _text)
		{
			// A null title mesh or an empty string leaves the current title unchanged.
			if (title == null || _text == string.Empty)
				return;

			title.text = _text;
		}

		//Destroy
		protected override void OnDestroy()
		{
			//Remove events
			base.OnDestroy();
			
			// Removes the same handlers that Awake added, so the buttons no longer call into this
			// window after it is destroyed.
			if (this.buttons != null)
			{
				foreach(tk2dUIItem button in this.buttons)
				{
					if (button != null)
						button.OnClickUIItem -= OnClick;
				}
			}
			
			this.buttons = null;
			
			title = null;
		}
	}
}
