using UnityEngine;

/// <summary>
/// The player's lives and oxygen in a level, and the pills and diamonds kept between runs.
/// </summary>
public class Player : Singleton<Player>
{
    public int lives = 20;
    public float oxygen;

    public int pills
    {
        get { return PlayerPrefs.GetInt("Player.pills"); }
        set { PlayerPrefs.SetInt("Player.pills", value); }
    }

    public int diamonds
    {
        get { return PlayerPrefs.GetInt("Player.diamonds"); }
        set { PlayerPrefs.SetInt("Player.diamonds", value); }
    }

    public void AddOxygen(float _oxygen)
    {
        oxygen += _oxygen;
    }
}
