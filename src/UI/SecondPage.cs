using UnityEngine;

namespace UI
{
	namespace Help
	{
		/// <summary>
		/// Help page with a title and a description for each of four building types.
		/// </summary>
		public class SecondPage : HelpContent 
		{
			//Blood Elevator Title
			public tk2dTextMesh bloodElevatorTitle;

			//Blood Elevator Description
			public tk2dTextMesh bloodElevatorDesc;

			//Shooting Building Title
			public tk2dTextMesh shootingBuildingTitle;
			
			//Shooting Building Description
			public tk2dTextMesh shootingBuildingDesc;
			
			//Artillery Building Title
			public tk2dTextMesh artilleryBuildingTitle;
			
			//Artillery Building Description
			public tk2dTextMesh artilleryBuildingDesc;

			//Vitamine Building title
			public tk2dTextMesh vitamineBuildingTitle;

			//Vitamine Building description
			public tk2dTextMesh vitamineBuildingDesc;

			
			//Awake
			protected override void Awake()
			{
				//Base
				base.Awake();

				//Assert
				Assert.IsAssigned(bloodElevatorTitle);
				// All eight text meshes must be assigned, because the lines below write to them
				// without null checks. Their texts are filled once, on Awake.
				Assert.IsAssigned(bloodElevatorDesc);
				Assert.IsAssigned(shootingBuildingTitle);
				Assert.IsAssigned(shootingBuildingDesc);
				Assert.IsAssigned(artilleryBuildingTitle);
				Assert.IsAssigned(artilleryBuildingDesc);
				Assert.IsAssigned(vitamineBuildingTitle);
				Assert.IsAssigned(vitamineBuildingDesc);

				//Setup title
				SetTitle("HP_Page2_Title");

				//Blood Elevator Title
				bloodElevatorTitle.text = localization.GetValue("HP_Page2_BloodElevator_Title");

				//Shooting Building Title
				shootingBuildingTitle.text = localization.GetValue("HP_Page2_ShootingBuilding_Title");
				
				//Artillery Building Title
				artilleryBuildingTitle.text = localization.GetValue("HP_Page2_ArtilleryBuilding_Title");

				//Vitamine Building Title
				vitamineBuildingTitle.text = localization.GetValue("HP_Page2_VitamineBuilding_Title");

				//Blood Elevator Description
				bloodElevatorDesc.text = localization.GetValue("HP_Page2_BloodElevator_Description");

				//Shooting Building Description
				shootingBuildingDesc.text = localization.GetValue("HP_Page2_ShootingBuilding_Description");
				
				//Artillery Building Description
				artilleryBuildingDesc.text = localization.GetValue("HP_Page2_ArtilleryBuilding_Description");

				//Vitamine Building Description
				vitamineBuildingDesc.text = localization.GetValue("HP_Page2_VitamineBuilding_Description");
			}
		}
	}
}
