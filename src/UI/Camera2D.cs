using UnityEngine;

//The level's camera; a window freezes it while shown
public class Camera2D : MonoSingleton<Camera2D>
{
	//Freezed
	public bool freezed;
}
