using UnityEngine;

//Game assistant: the level's helper character with its bubble, removed when the help is done
public class GameAssistant : MonoSingleton<GameAssistant>
{

}
