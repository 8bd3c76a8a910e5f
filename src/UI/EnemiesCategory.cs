using UnityEngine;
using System.Linq;
using System.Collections.Generic;

using WelsarioGames;
using UI;

using Global;

namespace UI {
	namespace Encyclopedia {
		public class EnemiesCategory : UIEncyclopediaCategory {

			#region Properties

			public UIEncyclopediaPage pageTemplate;

			#endregion

			#region Functions

			/// <summary>
			/// Pages are generated before the base start logic runs. Showing the window rebuilds
			/// them again.
			/// </summary>
			protected override void Start() {
				
				this.GeneratePages();
				
				base.Start();
			}

			/// <summary>
			/// Rebuilding on every show picks up enemies seen since the last build. The back/next
			/// buttons are then refreshed for the new page count.
			/// </summary>
			public override void OnWindowShow() {
				
				base.OnWindowShow ();
				
				GeneratePages ();
				UpdateBackNextButtons();
			}
			
			/// <summary>
			/// Fills copies of the template with unit configs in ascending priority, items.Length
			/// per page. Example: 7 units with 3 slots per page give pages of 3, 3 and 1. The two
			/// unused slots on the last page are hidden by TryDeactivate.
			/// </summary>
			private void GeneratePages() {
				
				// delete all generated pages
				DestroyPages();
				
				// variables
				currPage = 0;
				
				// get all field from unit category
				List<Global.ConfigField> fields = ConfigBase
					.GetConfigFields("Units.")
					.ToList();

				// Golem is left out of the encyclopedia.
				fields.RemoveAll(f => f.name == "Units.Golem");

				// sort the fields by "priority"
				fields.Sort ((field0, field1) => field0.GetProperty<int> ("priority").CompareTo (field1.GetProperty<int> ("priority")));

				// setup flow variables
				int numPagesToShow = 0;
				int numItemsToShow = 0;
				
				// Page 0 starts visible and every later page starts hidden.
				UIEncyclopediaPage pageToShow = GetEncyclopediaPage (0);
				if (pageToShow == null)
					return;
				
				// Hides the template so that only the instantiated copies appear.
				pageTemplate.SetActive (false);
				
				//iterate fields
				for(var i = 0; i < fields.Count; ) {
					// get field
					var field = fields[i];
					
					// check items limit
					if(numItemsToShow >= 0 && numItemsToShow < pageToShow.items.Length) {
						
						// get item
						EnemiesItem item = pageToShow.items[numItemsToShow] as EnemiesItem;
						// A slot that isn't an EnemiesItem stops generation, and the current page
						// is not added.
						if(item == null) return;
						
						// setup item
						item.Setup(field);
						
						numItemsToShow++;
						i++;
					}
					
					// check for completed pool					
					if(i != 0 && i % pageToShow.items.Length == 0 && i < fields.Count) {
						
						// add pool to page					
						AddPage (pageToShow);
						
						// setup variables
						numItemsToShow = 0;
						
						// iterate page
						numPagesToShow++;
						
						// fetch next page to setup
						pageToShow = GetEncyclopediaPage (numPagesToShow);
						
					}
				}
				
				// deactivate not filled items
				if(pageToShow != null && pageToShow.items != null) {
					// Only the last page can have unfilled slots. Slots that Setup never filled
					// are hidden.
					foreach(EnemiesItem eItem in pageToShow.items.Cast<EnemiesItem>()) {
						
						if(eItem != null)
							eItem.TryDeactivate();
						
					}
				}
				
				// add the last page
				AddPage (pageToShow);
				
				
			}
			
			
			/// <summary>
			/// Instantiates the template as a child of this object at the local origin. Throws when
			/// the template, the instance or its page component is missing.
			/// </summary>
			private UIEncyclopediaPage GetEncyclopediaPage(int _pageIndex) {
				
				// sanity
				if(pageTemplate == null)
					throw new System.NullReferenceException("pageTemplate");
				
				GameObject pageGO = Object.Instantiate(pageTemplate.gameObject) as GameObject;
				if(pageGO == null)
					throw new System.NullReferenceException("pageGO");
				
				UIEncyclopediaPage page = pageGO.GetComponent<UIEncyclopediaPage>();
				if(page == null)
					throw new System.NullReferenceException("page");
				
				//get the page items component
				page.parent = transform;
				page.localPosition = Vector3.zero;
				page.SetActive(_pageIndex == 0);
				page.name = "Page - " + _pageIndex;

				return page;
				
			}
			
			#endregion

		}
	}
}
