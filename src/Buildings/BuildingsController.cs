using System.Collections.Generic;

namespace Buildings
{
    /// <summary>
    /// The buildings standing in the level.
    /// </summary>
    public class BuildingsController : MonoSingleton<BuildingsController>
    {
        public List<Building> buildings = new List<Building>();
    }
}
