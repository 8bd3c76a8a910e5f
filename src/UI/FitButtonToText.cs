using UnityEngine;

//A button whose background stretches to the length of its text.
public class FitButtonToText : MonoBehaviourAG
{
	//Parts
	public tk2dTextMesh text;
	public tk2dSprite background;

	//Width per character and on both sides
	public float charWidth = 0.12f;
	public float padding = 0.4f;

	//Set text
	public void SetText(string _text)
	{
		text.text = _text;
		text.Commit();
		background.localScale = new Vector3(padding + charWidth * _text.Length, background.localScale.y, background.localScale.z);
	}
}
