/*
 * Draws a 960x640 background texture and two styled, unlabeled buttons at fixed, unscaled
 * positions.
 */
using UnityEngine;

public class LoseScreen : MonoBehaviour {

	public Texture2D Bg_Win;
	public GUIStyle mainmenubtn,reloadgame;
	
	void OnGUI(){
	
		GUI.DrawTexture(new Rect(0,0,960,640),Bg_Win);

		GUI.Button(new Rect(350,440,370,57),string.Empty,mainmenubtn);
		GUI.Button(new Rect(220,412,100,100),string.Empty,reloadgame);
	
		
	}
	
}
