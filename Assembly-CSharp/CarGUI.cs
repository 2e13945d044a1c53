/*
 * Draws a car selection screen: header and window textures at rectangles from
 * ScaleRect.scaledRect, and a back button that loads the Custom scene. Update casts a ray from the
 * mouse each frame.
 */
using UnityEngine;

public class CarGUI : MonoBehaviour {

	public Texture2D Header,CarSelectionWin;
	public GUIStyle backbtn;
	public GameObject carselectionwin;
	GameObject temp_obj;
	
	
	void OnGUI(){
		
		GUI.DrawTexture(ScaleRect.scaledRect(430,159,101,27),Header);
		GUI.DrawTexture(ScaleRect.scaledRect(45,215,870,340),CarSelectionWin);
		
		// The label is empty, so the backbtn style supplies the button's look.
		if(GUI.Button(ScaleRect.scaledRect(20,535,82,82),string.Empty,backbtn)){	
			Application.LoadLevel("Custom");
		}		
	}
	// Update is called once per frame
	void Update () {
		
			Ray ray=Camera.main.ScreenPointToRay(Input.mousePosition);	
			RaycastHit hit1;
			if(Physics.Raycast(ray,out hit1)){
			}
	
	}
}
