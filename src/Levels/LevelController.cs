/*
 * Counts the level's running time and forwards its name and current wave from the WaveConfig and
 * WaveController singletons; Start sets the Level game state.
 */
using UnityEngine;
using Waves;

namespace Levels
{
    /// <summary>The level being played: its name, game time and wave.</summary>
    public class LevelController : MonoSingleton<LevelController>
    {
        public float levelTime;

        public string levelName => WaveConfig.GetInstance().levelName;

        public int currWave => WaveController.GetInstance().currWave;

        private void Start()
        {
            GameStateController.Instance.SetState(GameStateController.State.Level);
        }

        private void Update()
        {
            // Scaled time, so with Time.timeScale at 0 the clock stops.
            levelTime += Time.deltaTime;
        }
    }
}
