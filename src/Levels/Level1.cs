/*
 * Level one fills WaveConfig's two hooks: SetupLevel sets its name, localization key and a
 * restriction, and SetupWaves adds the waves in order.
 */
using Waves;

namespace Levels
{
    /// <summary>
    /// The first level: two paths, four waves of all five enemies, no artillery.
    /// </summary>
    public class Level1 : WaveConfig
    {
        protected override void SetupLevel()
        {
            SetLevelName("Level1");
            SetLevelNameLocalized("LVL_Level1_Name");
            AddRestriction(new GameRestriction(GameRestriction.Type.NoArtileryBuilding));
        }

        protected override void SetupWaves()
        {
            // Each wave's first value grows in the order added (5, 20, 35, 50), and its second
            // value is 0 until the last wave, which uses 1.
            AddNewWave(new WaveData(5f, 0,
                new UnitData(UnitType.Rocky, 0f),
                new UnitData(UnitType.Rocky, 1.5f),
                new UnitData(UnitType.Rabies_Mini, 3f)));
            // Only this wave passes UnitData a third argument, 1, on its second and third units.
            AddNewWave(new WaveData(20f, 0,
                new UnitData(UnitType.Tuberculosis, 0f),
                new UnitData(UnitType.Tuberculosis, 0f, 1),
                new UnitData(UnitType.Pneumococcus, 2f, 1)));
            AddNewWave(new WaveData(35f, 0,
                new UnitData(UnitType.Volt, 0f),
                new UnitData(UnitType.Rabies_Mini, 2f),
                new UnitData(UnitType.Volt, 4f)));
            AddNewWave(new WaveData(50f, 1,
                new UnitData(UnitType.Rocky, 0f),
                new UnitData(UnitType.Volt, 2f),
                new UnitData(UnitType.Pneumococcus, 4f)));
        }
    }
}
