using System.Collections.Generic;
using System.Linq;

namespace Waves
{
    /// <summary>
    /// A rule a level sets: a building type that can't be built.
    /// </summary>
    public class GameRestriction
    {
        public enum Type
        {
            NoOxygenBuilding,
            NoBloodElevator,
            NoShootingBuilding,
            NoArtileryBuilding,
            NoVitamineBuilding
        }

        public Type type;

        public GameRestriction(Type _type)
        {
            type = _type;
        }
    }

    /// <summary>
    /// A level's restrictions.
    /// </summary>
    public class GameRestrictionsContainer
    {
        private readonly List<GameRestriction> _rows = new List<GameRestriction>();

        public void AddRow(GameRestriction _restriction)
        {
            _rows.Add(_restriction);
        }

        public List<GameRestriction.Type> GetBuildingsRestriction()
        {
            return _rows.Select(_row => _row.type).ToList();
        }
    }

    /// <summary>
    /// The difficulty chosen before a level.
    /// </summary>
    public static class UIDifficultySettings
    {
        public enum Difficulty
        {
            Easy,
            Medium,
            Hard
        }
    }
}
