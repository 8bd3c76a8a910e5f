/*
 * Restarts the level by calling GameController.Play and then reloading the scene loaded now.
 */
using UnityEngine;

namespace Levels
{
    /// <summary>Restarts the level being played.</summary>
    public class LevelStateController : MonoSingleton<LevelStateController>
    {
        public void RestartLevel()
        {
            GameController.Play();
            Application.LoadLevel(Application.loadedLevelName);
        }
    }
}
