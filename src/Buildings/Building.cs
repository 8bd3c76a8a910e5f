/*
 * Each building adds itself to the BuildingsController list when it wakes, and GetInstance finds
 * that controller or creates one. Each subclass carries its own static stopBuilding flag, shared
 * by all its instances.
 */
namespace Buildings
{
    /// <summary>
    /// A building the player placed; it registers with BuildingsController.
    /// </summary>
    public class Building : MonoBehaviourAG
    {
        protected virtual void Awake()
        {
            BuildingsController.GetInstance().buildings.Add(this);
        }
    }

    public class OxygenBuilding : Building { public static bool stopBuilding; }
    public class BloodElevator : Building { public static bool stopBuilding; }
    public class ArtilleryBuilding : Building { public static bool stopBuilding; }
    public class VitamineBuilding : Building { public static bool stopBuilding; }
}
