/*
 * Test screen with stacked buttons that open the platform notification board in its SNS or Game
 * view, and a Back button that loads MainScene.
 */
using UnityEngine;

[ExecuteInEditMode]
public class NotificationBoardScene : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}



	void OnGUI(){
		float x = 50;
		float nowX = x;
		float y = 50;
		float margin = 10;
		float height = 75;
		// Half the width left after 50 px side margins and a 10 px gap. Each row steps down 75 +
		// 10 = 85 px.
		float width = (Screen.width - x * 2 - margin) / 2;
		
		if(GUI.Button(new Rect(nowX,y,width,height),"SNS")){
			Jalsato.NotificationBoard.LaunchSns();
		}
		y += height + margin;

		if(GUI.Button(new Rect(nowX,y,width,height),"Game")){
			Jalsato.NotificationBoard.LaunchGame();
		}
		y +=  height + margin;

		if(GUI.Button(new Rect(nowX,y,width,height),"Back")){
			Application.LoadLevel("MainScene");
		}
	}
}
