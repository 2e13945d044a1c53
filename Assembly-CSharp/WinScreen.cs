/*
 * Draws the win background over a fixed 960 by 640 area, with reload and next buttons at its lower
 * left and lower right.
 */
using UnityEngine;

public class WinScreen : MonoBehaviour {

	public Texture2D Bg_Win;
	public GUIStyle nextbtn;
	public GUIStyle reloadgame;
	
	void OnGUI()
	{
		GUI.DrawTexture(new Rect (0, 0, 960, 640), Bg_Win);
		GUI.Button (new Rect(660, 440, 100, 100), string.Empty, nextbtn);
		GUI.Button (new Rect(190, 440, 100, 100), string.Empty, reloadgame);
	}
}
