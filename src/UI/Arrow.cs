/*
 * Help-overlay arrows that show or hide by switching a container object on or off.
 * InteractiveArrow starts hidden. Unless autoregister is off, it registers itself with the help
 * controller under its identifier so the controller can show it later. The building-searching
 * variant first moves itself onto a building and then shows.
 */
using UnityEngine;

using Buildings;

namespace UI
{
	namespace Help
	{
		public class Arrow : MonoBehaviourAG 
		{
			public string identifier;
			public GameObject container;

			//Help Controller
			protected HelpController helpController
			{
				get
				{
					return HelpController.GetInstance();
				}
			}

			//Awake
			protected virtual void Awake()
			{

			}

			//Start
			protected virtual void Start()
			{

			}

			//Show
			public virtual void Show()
			{
				this.SetActive(true);
			}

			//Hide
			public virtual void Hide()
			{
				this.SetActive(false);
			}

			//Set Active
			public override void SetActive (bool _active)
			{
				// With no container assigned, Show and Hide do nothing.
				if (container == null)
					return;

				container.SetActive(_active);
			}
		}

		public class InteractiveArrow : Arrow
		{
			public bool autoregister = true;

			//Awake
			protected override void Awake()
			{
				//Base
				base.Awake();

				//Hide At The Start
				Hide();

				//Register arrow
				if (this.autoregister)
					Register();
			}

			//Start
			protected override void Start()
			{
				//Base
				base.Start();

			}

			//Register arrow
			public void Register()
			{
				Debug.Log("#Register arrow " + identifier);
				if (this.helpController != null)
					this.helpController.RegisterArrow(identifier, this);
			}
		}

		public class InteractiveArrowSearchingBuildings : InteractiveArrow
		{
			//Awake
			protected override void Awake()
			{
				//Base
				base.Awake();
			}

			//Show
			public override void Show ()
			{
				BuildingsController buildingsController = BuildingsController.GetInstance();
				if (buildingsController == null)
					return;

				// Takes the first non-null building that is neither an oxygen nor a vitamine
				// building. If there is no such building, or no controller, the arrow stays
				// hidden.
				Building building = buildingsController.buildings.Find
					((Building _b) => {
						return _b != null && 
							!(_b is OxygenBuilding || _b is VitamineBuilding);
					}
				);
				if (building == null)
					return;

				Vector3 position = building.position;
				// Keeps the arrow's own depth, so only x and y follow the building.
				position.z = this.position.z;
				this.position = position;

				//Base
				base.Show ();
			}
		}
	}
}
