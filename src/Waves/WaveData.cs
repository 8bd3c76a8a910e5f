using System.Collections.Generic;

namespace Waves
{
    /// <summary>
    /// One wave: its time from the level's start, its path and its units.
    /// </summary>
    public class WaveData
    {
        public int id;
        public float time;
        public int pathIndex;
        public List<UnitData> units;
        public WaveData parentWave;

        public WaveData(float _time, int _pathIndex, params UnitData[] _units)
        {
            time = _time;
            pathIndex = _pathIndex;
            units = new List<UnitData>(_units);
        }

        /// <summary>Units with no path of their own take the wave's path.</summary>
        public void SetAllUnitsPathIndexAtTime()
        {
            foreach (UnitData unit in units)
            {
                if (unit.pathIndex < 0) unit.pathIndex = pathIndex;
            }
        }
    }

    /// <summary>
    /// One unit of a wave: its type, its time from the wave's start and its path (-1: the wave's).
    /// </summary>
    public class UnitData
    {
        public UnitType unitType;
        public float time;
        public int pathIndex;

        public UnitData(UnitType _unitType, float _time, int _pathIndex = -1)
        {
            unitType = _unitType;
            time = _time;
            pathIndex = _pathIndex;
        }
    }

    /// <summary>The enemies, named as their classes and prefabs.</summary>
    public enum UnitType
    {
        Pneumococcus,
        Rabies_Mini,
        Rocky,
        Tuberculosis,
        Volt
    }
}
