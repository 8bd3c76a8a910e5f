using UnityEngine;

/// <summary>
/// The game's run state: paused or playing, and whether the menu is up.
/// </summary>
public static class GameController
{
    public static bool isInMenu;
    public static bool gamePaused { get; private set; }

    /// <summary>Raised by each Play, as a level starts or resumes.</summary>
    public static event System.Action OnPlay;

    public static void Pause()
    {
        gamePaused = true;
        Time.timeScale = 0f;
    }

    public static void Play()
    {
        gamePaused = false;
        Time.timeScale = 1f;
        if (OnPlay != null) OnPlay();
    }
}
