/*
 * An encyclopedia window made of categories, each holding pages of which one is active. The window
 * subscribes to its back, next and external buttons, and to swipes from a swipe controller it adds
 * to itself. Pages forward their own button clicks to the same handler through the window's scene
 * instance. Opening a category with ShowCategory pushes the current category's name onto a history
 * stack, and back or Close pops it, while categories tell the window whether its next button
 * should be active. While shown, the window pauses the game and freezes the 2D camera.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using UI.Encyclopedia;

namespace UI
{
	public class UIEncyclopedia : UIAnimatedWindow<UIEncyclopedia>
	{
		//Public

		//Categories
		public UIEncyclopediaCategory[] categories;

		//Back button
		public tk2dUIItem backButton;

		//Next button
		public tk2dUIItem nextButton;

		//External buttons
		public tk2dUIItem[] buttons;

		//Protected

		//Categories
		protected UIEncyclopediaCategory currShownCatergory;

		//Swipe Controller
		protected UISwipeController swipeController;

		//If touch is started
		protected bool touchStarted;

		//Touch start position
		protected Vector2 touchStartPosition;

		//Private
		private Stack<string> _passedCategories = new Stack<string>();

		public int numCategories
		{
			get
			{
				if (categories == null)
					return 0;

				return categories.Length;
			}
		}

		public static void LoadScene()
		{
			UIAnimatedWindow<UIEncyclopedia>.LoadScene ("UIEncyclopedia", new UITransition(new Vector2(0f, -2.1f), new Vector2(0f, 0f), 0.5f));
		}

		public override void OnLoaded (string _sceneID)
		{
			base.OnLoaded (_sceneID);
			// Loading the encyclopedia from level select also loads the heroes room scene, unless
			// high-resolution textures are in use.
			if (
				MonoSingletonPersistent<GameStateController>.Instance.state == GameStateController.State.LevelSelect &&
				!tk2dSwitchCollectionsByPlatform.usedHighResTextures
			)
				UI.Heroes.UIHeroesRoom.LoadScene ();
		}

		public static UIEncyclopedia GetInstance()
		{
			return MonoSingletonFromScene<UIEncyclopedia>._instance;
		}

		protected override void Awake ()
		{
			base.Awake ();

			Assert.IsAssigned(this.backButton);
			Assert.IsAssigned(this.nextButton);

			//Clicks on Window Buttons
			this.backButton.OnClickUIItem += OnClickWindowButton;
			this.nextButton.OnClickUIItem += OnClickWindowButton;

			if (this.buttons != null)
			{
				foreach(tk2dUIItem button in this.buttons)
				{
					if (button == null)
						continue;

					button.OnClickUIItem += OnClickWindowButton;
				}
			}

			//Swipe Controller
			this.swipeController = this.gameObject.AddComponent<UISwipeController>();
			this.swipeController.OnTouchBeganEvent += OnTouchBegan;
			this.swipeController.OnTouchMovedEvent += OnTouchMoved;
			this.swipeController.OnTouchEndedEvent += OnTouchEnded;

			// No category is current yet, so nothing is pushed to the history and the first page
			// starts with the back button hidden.
			ShowCategory("FirstPage");
		}

		protected override void Update()
		{
			base.Update();
		}

		//Methods

		protected virtual void OnTouchBegan(Touch touch)
		{
			this.touchStarted = true;
			this.touchStartPosition = touch.position;
		}

		protected virtual void OnTouchMoved(Touch touch)
		{
			if (!this.touchStarted)
				return;

			// A positive offset means the finger moved left. Example: a start x of 300 and a
			// current x of 240 give an offset of 60, which exceeds 50 pixels and turns to the next
			// page; a current x of 360 gives -60 and turns back.
			float offset = this.touchStartPosition.x - touch.position.x;

			if (Mathf.Abs(offset) > 50f)
			{
				if (offset < 0f)
					OnSwitchToBackPage();
				else if (offset > 0f)
					OnSwitchToNextPage();

				// Clearing the flag makes one swipe turn at most one page until a new touch
				// begins.
				touchStarted = false;
			}
		}
		
		protected virtual void OnTouchEnded(Touch touch)
		{
			this.touchStarted = false;
		}
		
		public void OnClickWindowButton(tk2dUIItem _item)
		{
			string name = _item.name;

			switch (name) 
			{
				case "Background":
					Hide();
					break;

				case "Close":
					// Close first returns to the previous category and hides the window only when
					// the history is empty.
					if (!TryToGoBack())
						Hide();
					break;

				case "Back":
					OnSwitchToBackPage();
					break;

				case "Next":
					OnSwitchToNextPage();
					break;

				//Category
				case "EnemiesCategory":
					// Only this category opens inside the window and is added to the history; the
					// other categories open a web page instead.
					ShowCategory(name);
					break;
				
				case "TipsCategory":
					Application.OpenURL("http://www.game-site.example/tips/");
					break;
				
				case "BuildingsCategory":
					Application.OpenURL("http://www.game-site.example/buildings/");
					break;
				
				case "OthersCategory":
					Application.OpenURL("http://www.game-site.example/help");
					break;
			}
		}

		//Show
		public override void Show()
		{
			base.Show();
			// Each Show call records a click event with the player's tablets and diamonds.
			var playerData = new DeltaDNA.EventBuilder ().
				AddParam ("action", "Encyclopedia").
				AddParam ("userTablets", Player.GetInstance().pills).
				AddParam ("userDiamonds", Player.GetInstance().diamonds);
			AutoSerializedAsset<WelsarioGames.Analytics.AGAnalytics>.Instance.PushEvent (
				new WelsarioGames.Analytics.Implementation.AnalyticsEvent ("click", playerData
				));
		} 

		//Show
		protected override void _OnShow()
		{
			base._OnShow();
			
			foreach(UIEncyclopediaCategory cat in this.categories)
			{
				if (cat != null)
				{
					cat.OnWindowShow();
				}
			}
		}

		//OnShown
		protected override void _OnShown()
		{
			base._OnShown();

            // The camera freeze, pause and state change wait until the show animation is done;
            // _OnHide undoes them at the start of hiding.
            MonoSingleton<Camera2D>.GetInstance().freezed = true;

			GameController.Pause();
			
			MonoSingletonPersistent<GameStateController>.Instance.SetState(GameStateController.State.Encyclopedia);
		}

		//Hide
		protected override void _OnHide()
		{
			base._OnHide();

			GameController.Play();

            MonoSingleton<Camera2D>.GetInstance().freezed = false;

			// Returns to level select if that was the state before the encyclopedia, otherwise to
			// the level state.
			MonoSingletonPersistent<GameStateController>.Instance.SetState
				((MonoSingletonPersistent<GameStateController>.Instance.lastState != GameStateController.State.LevelSelect) ? GameStateController.State.Level : GameStateController.State.LevelSelect);
			
			if (this.currShownCatergory != null)
				this.currShownCatergory.OnWindowHide();
		}

		protected override void _OnHidden ()
		{
			base._OnHidden ();
		}

		//Switch to Back Page
		private void OnSwitchToBackPage()
		{
			// Back is ignored when no category is shown or the back button is inactive, so a back
			// swipe does nothing while that button is hidden, as on the first page.
			if (this.currShownCatergory == null ||
			   (backButton != null && !backButton.activeSelf))
				return;

			// On the first page a saved category is reopened on the page it was left at; with no
			// history the current category steps back as usual.
			if (this.currShownCatergory.currPage == 0)
			{
				if (TryToGoBack()) return;
			}

			this.currShownCatergory.OnSwitchToBackPage ();
		}

		//Switch to Next Page
		private void OnSwitchToNextPage()
		{
			// Next is likewise ignored while the next button is hidden, which a category does on
			// its last page.
			if (this.nextButton != null && !this.nextButton.activeSelf)
				return;

			if (this.currShownCatergory != null)
				this.currShownCatergory.OnSwitchToNextPage ();
		}

		private bool TryToGoBack()
		{
			if (_passedCategories.Count > 0)
			{
				// Shows the popped category without ShowCategory, so going back does not push the
				// current category again.
				string lastCategory = _passedCategories.Pop();
				ShowCategoryOnly(lastCategory);
				return true;
			}
			return false;
		}
		
		//Set Next Button Active
		public void SetNextButtonActive(bool _active)
		{
			if (nextButton == null)
				return;

			nextButton.SetActive(_active);
		}

		//Set Back Button Active
		public void SetBackButtonActive(bool _active)
		{
			if (backButton == null)
				return;

			backButton.SetActive(_active);
		}

		//Show Category
		private void ShowCategory(string _name)
		{
			if (string.IsNullOrEmpty(_name))
				return;

			// Saving the current category's name lets back and Close return to it later.
			if (currShownCatergory != null)
			{
				//save history
				_passedCategories.Push(currShownCatergory.name);
			}

			ShowCategoryOnly(_name);
		}

		private void ShowCategoryOnly(string _name)
		{
			if (string.IsNullOrEmpty(_name))
				return;

			// The back button is hidden only for the first page category.
			SetBackButtonActive(_name != "FirstPage");

			//Show ctegory page
			foreach(UIEncyclopediaCategory cat in categories)
			{
				if (cat != null)
				{
					// Categories are matched by object name; when none match, all are hidden and
					// the current category stays unchanged.
					if(cat.name == _name)
					{
						cat.Show();

						this.currShownCatergory = cat;
					}
					else
					{
						cat.Hide();
					}
				}
			}
		}

		//OnDestroy
		protected override void OnDestroy()
		{
			this.currShownCatergory = null;

			//Destroy Categories
			foreach(UIEncyclopediaCategory cat in categories)
			{
				if (cat != null)
					cat.Destroy();
			}

			//Base
			base.OnDestroy();
		}
	}

	//Namespace
	namespace Encyclopedia
	{
		/// <summary>
		/// Keeps its current page when hidden, so reopening it from history shows the page it was
		/// left at.
		/// </summary>
		public class UIEncyclopediaCategory : MonoBehaviourAG
		{
			//Pages
			public List<UIEncyclopediaPage> pages = new List<UIEncyclopediaPage>();

			public int numPages
			{
				get
				{
					if (pages == null)
						return 0;

					return pages.Count;
				}
			}

			//Current page ID
			public int currPage
			{
				get;
				protected set;
			}

			//Encyclopedia Window
			protected UIEncyclopedia encyclopedia
			{
				get
				{
					return UIEncyclopedia.GetInstance();
				}
			}

			//Methods

			//Awake
			protected virtual void Awake()
			{
				// Only makes page 0 active; currPage is already zero by default.
				ShowPage(0);
			}

			//Start
			protected virtual void Start()
			{
				UpdateBackNextButtons();
			}

			//Show
			public virtual void Show()
			{
				UpdateBackNextButtons();
				
				this.SetActive(true);
			}

			//Hide
			public virtual void Hide()
			{
				this.SetActive(false);
			}

			//Update back next buttons
			protected virtual void UpdateBackNextButtons()
			{
				// Example for the next-button rule below: with 3 pages it is active on pages 0 and
				// 1 and hidden on page 2, and a single page hides it.
				if (encyclopedia == null)
					return;

				//Next Button
				encyclopedia.SetNextButtonActive(numPages > 1 && currPage < numPages-1);
			}

			//Show page
			private void ShowPage(int _pageID)
			{
				// Out-of-range indices, including any index when there are no pages, leave all
				// pages as they are.
				if (_pageID < 0 || _pageID >= numPages)
					return;

				//Hide All
				foreach(UIEncyclopediaPage page in pages)
				{
					if (page == null)
						continue;

					page.SetActive(false);
				}

				UIEncyclopediaPage pageToShow = pages[_pageID];
				if (pageToShow != null)
					pageToShow.SetActive(true);
			}

			//Events

			//The window of ency on show event handler
			public virtual void OnWindowShow()
			{

			}
			
			//The window of ency on hide event handler
			public virtual void OnWindowHide()
			{
				
			}

			//Switch to Back Page
			public void OnSwitchToBackPage()
			{
				// The page index stops at 0 and at the last page, so extra back or next calls just
				// show the same page again.
				if (this.currPage > 0)
					this.currPage--;

				UpdateBackNextButtons ();

				ShowPage (this.currPage);
			}

			//Switch to Next Page
			public void OnSwitchToNextPage()
			{
				if (this.currPage < this.numPages - 1)
					this.currPage++;

				UpdateBackNextButtons ();

				ShowPage (this.currPage);
			}

			//Protected methods

			//Add Page
			protected void AddPage(UIEncyclopediaPage page)
			{
				if (page == null)
					return;

				//Add page
				pages.Add(page);
			}

			//Destroy pages
			protected void DestroyPages()
			{
				//Destroy pages
				if (pages != null)
				{
					foreach(UIEncyclopediaPage page in pages)
					{
						if (page != null)
							page.Destroy();
					}
					
					pages.Clear();
				}
			}

			//Destroy
			protected override void OnDestroy()
			{		
				//Base
				base.OnDestroy();

				//Destroy pages
				DestroyPages();
			}
		}

		//Window Page
		public class UIEncyclopediaPage : MonoBehaviourAG
		{
			//Buttons
			public tk2dUIItem[] buttons;
			public EncyclopediaItem[] items;

			//Encyclopedia Window
			protected UIEncyclopedia encyclopedia
			{
				get
				{
					return UIEncyclopedia.GetInstance();
				}
			}

			//Methods

			//Awake
			protected virtual void Awake()
			{
				Assert.IsAssigned(this.buttons);
				
				//Cliks on Buttons
				foreach(tk2dUIItem button in this.buttons)
				{
					if (button == null)
						continue;

					button.OnClickUIItem += OnClick;
				}
			}
			
			//On click
			protected virtual void OnClick(tk2dUIItem _item)
			{
				// Page buttons use the window's handler, so their object names select the same
				// actions as the window's own buttons.
				encyclopedia.OnClickWindowButton(_item);
			}

			//OnDestroy
			protected override void OnDestroy()
			{
				// Destroys the button objects and items this page refers to along with the page.
				if (this.buttons != null)
				{
					foreach(tk2dUIItem button in this.buttons)
					{
						if (button != null)
							Destroy(button.gameObject);
					}
				}

				if (this.items != null)
				{
					foreach(EncyclopediaItem item in this.items)
					{
						if (item != null)
							item.Destroy();
					}
				}
			}
		}
	}
}
