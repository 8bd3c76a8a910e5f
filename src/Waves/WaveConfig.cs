/*
 * Holds one level's settings and wave schedule as a Unity component, and concrete subclasses fill
 * it in through SetupLevel and SetupWaves. Awake creates the restriction container and sets the
 * defaults, then runs both setup steps, then sets up sound and help outside the menu, then applies
 * building restrictions to static flags on the building classes. GetInstance finds the scene's
 * component and, if SetConfigDifficulty stored a type name first, swaps it for a component of that
 * type carrying the stored difficulty. Waves are added through AddNewWave, which numbers them,
 * links each to the one added before it and counts units per type in availableUnits. The first
 * wave, the last wave and the last spawn time are derived on first read and then cached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MoreLinq;
using NewUnits;
using SoundEffects;
using UI.Help;
using UI.Heroes;
using UnityEngine;

namespace Waves
{

    public abstract class WaveConfig : MonoConfigBase<WaveData, WaveConfig>
    {
        public enum LevelOrientation
        {
            Center = 0,
            Top,
            Bottom,
        }

        protected abstract void SetupLevel();
        protected abstract void SetupWaves();

        /// <summary>
        /// Next id handed out by AddWave and AddNewWave, advanced once per added wave.
        /// </summary>
        private int _waveIdCounter;
        private int _priceForNextWave;
		public float preloadCoef = 0.25f;
		public int recommendedPillForLevel;
        /// <summary>
        /// Static, so the name and difficulty stored by SetConfigDifficulty persist until
        /// GetInstance next has to look the component up.
        /// </summary>
        private static string _levelConfigName;

        private static UIDifficultySettings.Difficulty _difficulty;

        protected Player player = Player.GetInstance();

        /// <summary>
        /// Filled on the first read of firstWave and lastWave and kept after that.
        /// </summary>
        private WaveData _firstWave, _lastWave;
        /// <summary>
        /// Most recently added wave, which becomes the parentWave of the next one, so the first
        /// wave added gets a null parent.
        /// </summary>
        private WaveData _lastAddedWave;
        private float _lastWaveTimeWithLastUnitSpawnTime = -1f;
		
		public WaveConfig.LevelOrientation levelOrientation
		{
			get;
			private set;
		}

        public string name
        {
            get { return this.GetType().Name; }
        }

        public string levelName
        {
            get;
            private set;
        }

        public string levelNameLocalized
        {
            get;
            private set;
        }

        public int priceForNextWave
        {
            get { return _priceForNextWave; }
            // The stored value is 1.35 times the assigned one, truncated to an int: the 25
            // assigned in Awake becomes 33, since 33.75 is cut down.
            protected set { _priceForNextWave = (int)(value*1.35f); }
        }

        public int[] scores
        {
            get;
            private set;
        }

        public MoreLinq.Tuple<int, int> diamondsRange
        {
            get;
            private set;
        }

        public Dictionary<string, int> availableUnits
        {
            get;
            private set;
        }

        public List<WaveData> waves
        {
            get { return config; }
        }

        public int numWaves
        {
            get { return config != null ? config.Count : 0; }
        }

        public GameRestrictionsContainer levelRestrictions
        {
            get;
            private set;
        }

        public UIDifficultySettings.Difficulty difficulty
        {
            get;
            private set;
        }

        public HeroPanel.Orientation heroPanelOrientation
        {
            get;
            private set;
        }


        public static WaveConfig GetInstance()
        {
            // The lookup only runs while no instance is cached, so a name stored after that is not
            // used until instance is null again.
            if(instance == null)
            {
                // The base class is abstract, so this finds a component of whichever WaveConfig
                // subclass is in the scene.
                instance = FindObjectOfType(typeof(WaveConfig)) as WaveConfig;
                if (instance != null && !string.IsNullOrEmpty(WaveConfig._levelConfigName))
                {
                    // The stored name is resolved to a type and a component of it is added to the
                    // same GameObject; when the cast succeeds, the found component is destroyed
                    // and replaced, and the difficulty is assigned only after AddComponent has
                    // returned.
                    Type type = Type.GetType(WaveConfig._levelConfigName);
                    WaveConfig waveConfig = instance.gameObject.AddComponent(type) as WaveConfig;
                    if (waveConfig != null)
                    {
                        UnityEngine.Object.DestroyImmediate(instance);
                        instance = waveConfig;
                        instance.difficulty = WaveConfig._difficulty;
                    }
                }
            }

            return instance;
        }

        public static void SetConfigDifficulty(string levelConfigName, UIDifficultySettings.Difficulty difficulty)
        {
            // An empty name returns early, leaving the previously stored name and difficulty in
            // place.
            if (string.IsNullOrEmpty(levelConfigName))
            {
                return;
            }
            WaveConfig._difficulty = difficulty;
            WaveConfig._levelConfigName = levelConfigName;
        }


        protected HelpController helpController
        {
            get { return HelpController.GetInstance(); }
        }

        protected DYLLocalization localization
        {
            get { return (DYLLocalization)Localization.GetInstance(); }
        }

        protected SoundManager sound
        {
            get { return SoundManager.GetInstance(); }
        }

        public Type type { get { return this.GetType(); } }

        public int randomDiamonds
        {
            get
            {
                if(diamondsRange == null)
                {
                    return 0;
                }

                // Unity's integer Range excludes the maximum, so the default range of 0 to 100 set
                // in Awake gives 0 to 99.
                return UnityEngine.Random.Range(diamondsRange.Item1, diamondsRange.Item2);
            }
        }

        public WaveData firstWave
        {
            get
            {
                if (waves == null)
                {
                    return null;
                }

                // MinBy yields every wave sharing the smallest time and First takes the earliest
                // listed, so a tie goes to the wave added first. Waves added after this first read
                // do not change the cached result.
                if(_firstWave == null)
                {
                    _firstWave = waves.MinBy(_wave => _wave.time).First();
                }

                return _firstWave;
            }
        }

        public WaveData lastWave
        {
            get
            {
                if (waves == null)
                {
                    return null;
                }

                // Same rule as firstWave, using the largest time; with two waves at time 300, the
                // one added first is kept.
                if (_lastWave == null)
                {
                    _lastWave = waves.MaxBy(_wave => _wave.time).First();
                }

                return _lastWave;
            }
        }

        public float lastWaveTimeWithLastUnitSpawnTime
        {
            get
            {
                // A value of -1 means it has not been computed yet. The result is the last wave's
                // time plus its latest unit's spawn time, worked out once and then cached.
                if(_lastWaveTimeWithLastUnitSpawnTime < 0.0f)
                {
                    var lastUnit = lastWave.units.MaxBy(_unit => _unit.time).First();
                    _lastWaveTimeWithLastUnitSpawnTime = lastWave.time + lastUnit.time;
                }

                return _lastWaveTimeWithLastUnitSpawnTime;
            }
        }

        public float lastWaveTime
        {
            get
            {
                // Reads lastWave, which finds and caches the last wave; 0 when there are no waves.
                if(lastWave == null)
                {
                    return 0.0f;
                }

                return lastWave.time;
            }
        }


        private void Awake()
        {
            // Created before SetupLevel and SetupWaves so that AddRestriction calls made there
            // have a container to fill.
            levelRestrictions = new GameRestrictionsContainer();

            // Defaults are set before SetupLevel so that a subclass can replace any of them there.
            SetScore(new int[] {18, 10, 2});
            SetDiamonds(0, 100);
            priceForNextWave = 25;
            SetHeroPanelOritentation(HeroPanel.Orientation.Left);


            SetupLevel();
            SetupWaves();

            // Sound and help are only set up during gameplay, not while the menu is shown.
            if(!GameController.isInMenu)
            {
                SetupSound();
                SetupHelp();
            }


            // Runs after both setup steps so that restrictions added there take effect.
            RestrictBuildings();

            // Waves added during SetupWaves are numbered from the field's default of 0; resetting
            // here makes any wave added later start from 0 as well.
            _waveIdCounter = 0;
        }

        void Start()
        {

        }


        public List<WaveData> GetWavesForPath(int _index)
        {
            // A wave is kept if any one of its units uses the path index: a wave with units on
            // paths 0 and 2 is returned for index 0 and for index 2. An index no unit uses gives
            // an empty list.
            return waves.FindAll(wave =>
            {
                foreach (UnitData unit in wave.units)
                {
                    if (unit.pathIndex == _index)
                    {
                        return true;
                    }
                }
                return false;
            }).ToList();
        }

        [Obsolete("Deprecated, use function AddNewWave!!", false)]
        protected WaveData AddWave(WaveData _data)
        {
            // Same steps as AddNewWave, but with no null check and no call to
            // SetAllUnitsPathIndexAtTime.
            _data.id = _waveIdCounter++;
            _data.parentWave = _lastAddedWave;
            _lastAddedWave = _data;

            ProcessWaveData(_data);
            config.Add(_data);
            return _data;
        }

        protected WaveData AddNewWave(WaveData _data)
        {
            // A null wave is ignored and does not use up an id.
            if (_data == null)
                return null;

            // The id and parent link are set before the wave is counted and stored, and
            // _lastAddedWave moves on only after the wave has taken the old value as its parent.
            _data.id = _waveIdCounter++;
            _data.parentWave = _lastAddedWave;
            _data.SetAllUnitsPathIndexAtTime();
            _lastAddedWave = _data;

            ProcessWaveData(_data);
            config.Add(_data);

            return _data;
        }

        protected void AddRestriction(GameRestriction _restriction)
        {
            // Without a container the restriction is dropped without any error.
            if (levelRestrictions == null)
            {
                return;
            }
            levelRestrictions.AddRow(_restriction);
        }

        protected void SetScore(int[] _score)
        {
            scores = _score;
        }

        protected void SetDiamonds(int _min, int _max)
        {
            diamondsRange = new MoreLinq.Tuple<int, int>(_min, _max);
        }

        protected virtual void SetupHelp()
        {
            helpController.ResetSteps();
        }

        protected virtual void SetupSound()
        {
          
        }

        protected void SetLevelNameLocalized(string _localizationID)
        {
            levelNameLocalized = localization.GetValue(_localizationID);
        }

        public void SetLevelName(string _levelName)
        {
            levelName = _levelName;
        }

        public void SetHeroPanelOritentation(HeroPanel.Orientation orientation)
        {
            heroPanelOrientation = orientation;
        }

        protected void SetLevelOrientation(WaveConfig.LevelOrientation orientation)
        {
            levelOrientation = orientation;
        }
        #region private

        private void ProcessWaveData(WaveData wave)
        {
            if (availableUnits == null)
            {
                // Created when the first wave is processed, so availableUnits stays null until a
                // wave has been added.
                availableUnits = new Dictionary<string, int>();
            }

            foreach (UnitData unit in wave.units)
            {
                // Units are counted by the string form of their type, so the keys are type names
                // rather than enum values.
                var key = unit.unitType.ToString();
                if (availableUnits.ContainsKey(key))
                {
                    int val = availableUnits[key];
                    val++;
                    availableUnits[key] = val;
                }
                else
                {
                    // The first unit of a type is stored as 1 and each later one adds 1, so a
                    // value is that type's unit count: three units of one type give 3.
                    availableUnits.Add(key, 1);
                }
            }
        }

        private void RestrictBuildings()
        {
            // In the menu, or when there is no restriction container, the static flags are left
            // exactly as they were.
            if (levelRestrictions == null || GameController.isInMenu)
            {
                return;
            }

            // These flags are static and persist from one level to the next, so all five are
            // cleared first; only this level's restrictions then set them back to true.
            Buildings.OxygenBuilding.stopBuilding = false;
            Buildings.BloodElevator.stopBuilding = false;
            Buildings.ShootingBuilding.stopBuilding = false;
            Buildings.ArtilleryBuilding.stopBuilding = false;
            Buildings.VitamineBuilding.stopBuilding = false;

            List<GameRestriction.Type> building_restrictions = levelRestrictions.GetBuildingsRestriction();
            // With no building restrictions all five buildings stay allowed.
            if (building_restrictions == null)
            {
                return;
            }

            foreach (GameRestriction.Type type in building_restrictions)
            {
                // Restriction types without a case here, such as non-building ones, leave every
                // flag unchanged.
                switch (type)
                {
                    case GameRestriction.Type.NoOxygenBuilding:
                        {
                            Buildings.OxygenBuilding.stopBuilding = true;
                        }
                        break;

                    case GameRestriction.Type.NoBloodElevator:
                        {
                            Buildings.BloodElevator.stopBuilding = true;
                        }
                        break;

                    case GameRestriction.Type.NoShootingBuilding:
                        {
                            Buildings.ShootingBuilding.stopBuilding = true;
                        }
                        break;

                    case GameRestriction.Type.NoArtileryBuilding:
                        {
                            Buildings.ArtilleryBuilding.stopBuilding = true;
                        }
                        break;

                    case GameRestriction.Type.NoVitamineBuilding:
                        {
                            Buildings.VitamineBuilding.stopBuilding = true;
                        }
                        break;
                }
            }
        }

        #endregion
    }




}
