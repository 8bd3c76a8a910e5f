/*
 * Window offering diamonds for sharing a localized text. TryLoad loads it at random until the
 * player has shared once, a flag kept in player prefs. DelayedShow shows it half a second later if
 * no other window is shown. Sharing hides the window and sets the flag, after which neither
 * TryLoad nor DelayedShow goes on.
 */
using UnityEngine;

using AGLibs;

namespace UI
{
	public class UIFreeDiamonds : UIAnimatedWindow<UIFreeDiamonds>
	{
		private const string alreadySharedKey = "FC_AlreadyShared";
		
		public static bool shouldLoad = false;

		//Description
		public tk2dTextMesh description;
		
		//Share button
		public tk2dUIItem shareButton;

		private static bool alreadyShared
		{
			get
			{
				// A missing key reads as 0, so the flag starts false.
				return PlayerPrefs.GetInt(alreadySharedKey) == 1;
			}
			set
			{
				PlayerPrefs.SetInt(alreadySharedKey, value ? 1 : 0);
			}
		}

		protected Player player
		{
			get
			{
				return Player.GetInstance();
			}
		}

		public static void LoadScene()
		{
			if (!shouldLoad)
				return;

			UIAnimatedWindow<UIFreeDiamonds>.LoadScene ("UIFreeDiamonds", UITransition.FromBottomToTop);
		}
		
		public override void OnLoaded (string _sceneID)
		{
			base.OnLoaded (_sceneID);
		}

		//Awake
		protected override void Awake()
		{	
			//Base
			base.Awake();

			//Assert
			Assert.IsAssigned(this.description);

			//Description
			int diamondsForSharing = 500;
			// The localized description is formatted with the amount, 500, as its first
			// placeholder.
			this.SetDescription(string.Format(this.localization.GetValue("FD_Description"), diamondsForSharing));

			//Share button
			this.shareButton.OnClick += OnShare;
		}

		//Show
		public override void Show()
		{
			// Show returns early only when the window is not hidden and no load is pending; any
			// other call clears the pending flag and shows.
			if (this.status != UIAnimatedWindowStatus.Hidden && !shouldLoad)
				return;

			shouldLoad = false;

			//Base
			base.Show();
		}

		public static void TryLoad()
		{
			if (alreadyShared)
				return;

			// Random.Range with integers excludes 100, so values 51 to 99 pass, a 49 percent
			// chance per call.
			shouldLoad = Random.Range(0, 100) > 50;
			LoadScene();
		}

		private UI.LevelSelect.LevelSelectController levelSelectController
		{
			get
			{
				return UI.LevelSelect.LevelSelectController.Instance;
			}
		}

		public void DelayedShow()
		{
			if (alreadyShared)
				return;

			// Skipped when level select is present but hides its shop button.
			if (this.levelSelectController != null &&
				!this.levelSelectController.showShopButton)
				return;

			Timer.DelayAsyncIndependent(0.5f, () =>{
				// This check lets a window destroyed during the delay skip showing.
				if (this != null &&
					!this.windowController.anyWindowShown)
					Show();
			});
		}

		//Hide
		public override void Hide()
		{
			if (this.status != UIAnimatedWindowStatus.Shown)
				return;

			//Base
			base.Hide();
		}

		//Share
		private void OnShare()
		{
			//Shareing
			Sharer.Share(localization.GetValue("FD_SharedText"));

			//Hide
			this.Hide();

			//set alreadyShared
			alreadyShared = true;
		}

		//Shown
		protected override void _OnShown()
		{
			//Base
			base._OnShown();
			
			//Game State Controller
			MonoSingletonPersistent<GameStateController>.Instance.SetState(GameStateController.State.DiamondsDiscount);
		}

		//Hidden
		protected override void _OnHidden()
		{
			//Base
			base._OnHidden();
			
			//Game State Controller
			MonoSingletonPersistent<GameStateController>.Instance.SetState(GameStateController.State.LevelSelect);
		}

		//Set description
		public void SetDescription(string text)
		{
			if (string.IsNullOrEmpty(text))
				return;

			this.description.text = text;
		}

		//Destroy
		protected override void OnDestroy()
		{
			//Base
			base.OnDestroy();
			
			//Remove event
			this.shareButton.OnClick -= OnShare;
		}
	}
}
