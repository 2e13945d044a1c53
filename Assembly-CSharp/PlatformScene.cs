/*
 * Draws a grid of test buttons, one per platform SDK call, and shows the outcome in a text box at
 * the bottom. Each OnGUI pass lays out buttons row by row from the top left: nowX resets to the
 * left margin at each row and y advances by one row height plus margin. Every handler writes into
 * the single _result string. Synchronous queries replace it at once. Asynchronous calls clear it
 * first, and their callbacks fill it in when they return. The box repaints the latest text on each
 * pass.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ExecuteInEditMode makes OnGUI run in the editor outside play mode as well, so the layout can be
/// checked there.
/// </summary>
[ExecuteInEditMode]
public class PlatformScene : MonoBehaviour {

	/// <summary>
	/// Holds the text shown in the box under the buttons. It persists between GUI passes, so text
	/// written later by callbacks still appears.
	/// </summary>
	string _result;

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
		float height = 65;
		// Half of the space left after the 50 px side margins and one gap, so two full buttons
		// fill a row. On a 960 px screen, width is (960 - 100 - 10) / 2 = 425, and rows step down
		// 65 + 10 = 75 px.
		float width = (Screen.width - x * 2 - margin) / 2;

		if(GUI.Button(new Rect(nowX,y,width,height),"GetLocalUser")){
			Jalsato.User localUser = Jalsato.Platform.GetLocalUser();
			// Shows the local user's id and nickname separated by a space.
			_result = "LocalUser : " + localUser.id + " " + localUser.nickname;
		}
		nowX += width + margin;

		if(GUI.Button(new Rect(nowX,y,width,height),"PostDeviceToken")){
			byte[] token = {};		
			// The success delegate ignores its arguments and only reports Success; the failure
			// delegate shows the error text.
			Jalsato.Platform.PostDeviceToken(token, delegate { _result = "Success"; }, delegate(String error) {_result = error;});
		}

		nowX = x;
		y += height + margin;

		if(GUI.Button(new Rect(nowX,y,width,height),"Get Badge Values")){
			_result = "Badge Value = " + Jalsato.Platform.GetBadgeValues();
		}
		nowX += width + margin;
		
		if(GUI.Button(new Rect(nowX,y,width,height),"Update Badge Values")){
			// Cleared first so no old text stays on screen until the callback writes the new badge
			// value.
			_result = "";
			Jalsato.Platform.UpdateBadgeValues(delegate(int v){ _result = "Badge Value = " + v;});
		}

		nowX = x;
		y += height + margin;
		
		// This row uses buttons of width / 2 each, and nowX advances by that width plus the gap
		// after each one.
		if(GUI.Button(new Rect(nowX,y,width / 2,height),"SDK Ver.")){
			_result = "SDK Version = " + Jalsato.Platform.GetSdkVersion();
		}
		nowX += width / 2 + margin;
		
		if(GUI.Button(new Rect(nowX,y,width / 2,height),"SDK Rev.")){
			_result = "SDK Revision = " + Jalsato.Platform.GetSdkRevision();
		}
		nowX += width / 2 + margin;

		if(GUI.Button(new Rect(nowX,y,width / 2,height),"Bundled SDK Ver.")){
			_result = "Bundled SDK Version = " + Jalsato.Platform.GetBundledSdkVersion();
		}
		nowX += width / 2 + margin;
		
		if(GUI.Button(new Rect(nowX,y,width / 2,height),"Bundled SDK Bld.")){
			_result = "Bundled SDK Build = " + Jalsato.Platform.GetBundledSdkBuild();

			_result = Jalsato.Platform.GetBundledSdkBuild();
		}

		nowX = x;
		y += height + margin;


		// Each settings row has a query button at width / 1.5 followed by Set True and Set False
		// at width / 2. The setters report nothing, so they clear the box, and the query button
		// must be pressed to read the new value back.
		if(GUI.Button(new Rect(nowX,y,width / 1.5f,height),"Notif. Enabled?")){
			_result = "GetNotificationEnabled = " + Jalsato.Platform.GetNotificationEnabled();
		}
		nowX += width / 1.5f + margin;
		
		if(GUI.Button(new Rect(nowX,y,width / 2,height),"Set True")){
			_result = "";
			Jalsato.Platform.SetNotificationEnabled(true);
		}
		nowX += width / 2 + margin;
		
		if(GUI.Button(new Rect(nowX,y,width / 2,height),"Set False")){
			_result = "";
			Jalsato.Platform.SetNotificationEnabled(false);
		}
		nowX = x;
		y += height + margin;

		// Same query-then-set pattern, for whether notifications are placed at the bottom of the
		// screen.
		if(GUI.Button(new Rect(nowX,y,width / 1.5f,height),"Is Notif. at Bottom?")){
			_result = "IsNotificationsAtScreenBottom = " + Jalsato.Platform.IsNotificationsAtScreenBottom();
		}
		nowX += width / 1.5f + margin;
		
		if(GUI.Button(new Rect(nowX,y,width / 2,height),"Set True")){
			_result = "";
			Jalsato.Platform.SetNotificationsAtScreenBottom(true);
		}
		nowX += width / 2 + margin;
		
		if(GUI.Button(new Rect(nowX,y,width / 2,height),"Set False")){
			_result = "";
			Jalsato.Platform.SetNotificationsAtScreenBottom(false);
		}

		nowX = x;
		y += height + margin;

		// Same query-then-set pattern, for local notifications.
		if(GUI.Button(new Rect(nowX,y,width / 1.5f,height),"Local Notif. Enabled?")){
			_result = "GetLocalNotificationEnabled = " + Jalsato.Platform.GetLocalNotificationEnabled();
		}
		nowX += width / 1.5f + margin;
		
		if(GUI.Button(new Rect(nowX,y,width / 2,height),"Set True")){
			_result = "";
			Jalsato.Platform.SetLocalNotificationEnabled(true);
		}
		nowX += width / 2 + margin;
		
		if(GUI.Button(new Rect(nowX,y,width / 2,height),"Set False")){
			_result = "";
			Jalsato.Platform.SetLocalNotificationEnabled(false);
		}

		nowX = x;
		y += height + margin;

		if(GUI.Button(new Rect(nowX,y,width / 1.5f,height),"SignRequest(GET)")){	
			_result = "";
			Jalsato.User localUser = Jalsato.Platform.GetLocalUser();
			// The path is built from the local user's id. The parameters ask for startIndex 1 and
			// count 3 and limit fields to id and nickname.
			string url = "http://os-sb.jalsato.net/api/rest/people/" + localUser.id + "/@friends";
			string method = "GET";
			Dictionary<string,string> parameters = new Dictionary<string, string>();
			parameters.Add("startIndex","1");
			parameters.Add("count","3");
			parameters.Add("fields","id,nickname");

			// Both callbacks append the status code, then each response header on its own line,
			// then the body or error text. In this GET variant, success and failure are formatted
			// identically.
			Jalsato.Platform.SignRequest(url,method,parameters,delegate(int statusCode, Hashtable headers, string result) {
				this._result += "StatusCode: " + statusCode + "\n";
				foreach(System.Collections.DictionaryEntry header in headers){
					this._result += "Header: " + header.Key + " " + header.Value + "\n";
				}
				_result += "Result: " + result;
			},
			delegate(int statusCode, Hashtable headers, string error) {
				this._result += "StatusCode: " + statusCode + "\n";
				foreach(System.Collections.DictionaryEntry header in headers){
					this._result += "Header: " + header.Key + " " + header.Value + "\n";
				}
				_result += "Result: " + error;
			});
		}
		nowX += width / 1.5f + margin;
		
		if(GUI.Button(new Rect(nowX,y,width / 1.5f,height),"SignRequest(POST)")){
			_result = "";
			Jalsato.User localUser = Jalsato.Platform.GetLocalUser();
			string url = "http://os-sb.jalsato.net/api/rest/people/" + localUser.id + "/@friends";
			string method = "POST";
			Dictionary<string,string> parameters = new Dictionary<string, string>();
			parameters.Add("startIndex","1");
			parameters.Add("count","3");
			parameters.Add("fields","id,nickname");

			// Same request sent as POST. Its callbacks write a Success or Failure line first, so
			// the two outcomes can be told apart.
			Jalsato.Platform.SignRequest(url,method,parameters,delegate(int statusCode, Hashtable headers, string result) {
				this._result += "Success\n";
				this._result += "StatusCode: " + statusCode + "\n";
				foreach(System.Collections.DictionaryEntry header in headers){
					this._result += "Header: " + header.Key + " " + header.Value + "\n";
				}
				_result += "Result: " + result;
			},
			delegate(int statusCode, Hashtable headers, string error) {
				this._result += "Failure\n";
				this._result += "StatusCode: " + statusCode + "\n";
				foreach(System.Collections.DictionaryEntry header in headers){
					this._result += "Header: " + header.Key + " " + header.Value + "\n";
				}
				_result += "Result: " + error;
			});

		}

		nowX += width / 1.5f + margin;
		
		if(GUI.Button(new Rect(nowX,y,width / 1.5f,height),"SignRequest(GET:404)")){
			_result = "";

			// Accesss to server that returns 404
			string url = "http://www.google.co.jp/hoge.png";
			string method = "GET";

			// No query parameters are sent. Casting null gives it the same dictionary type the
			// other calls pass.
			Jalsato.Platform.SignRequest(url,method,(Dictionary<string,string>)null,delegate(int statusCode, Hashtable headers, string result) {
				this._result += "Success\n";
				this._result += "StatusCode: " + statusCode + "\n";
				foreach(System.Collections.DictionaryEntry header in headers){
					this._result += "Header: " + header.Key + " " + header.Value + "\n";
				}
				_result += "Result: " + result;
			},
			delegate(int statusCode, Hashtable headers, string error) {
				this._result += "Failure\n";
				this._result += "StatusCode: " + statusCode + "\n";
				foreach(System.Collections.DictionaryEntry header in headers){
					this._result += "Header: " + header.Key + " " + header.Value + "\n";
				}
				_result += "Result: " + error;
			});
			
		}
		

		nowX = x;
		y += height + margin;
		
		// Leaves the test screen by loading MainScene.
		if(GUI.Button(new Rect(nowX,y,width,height),"Back")){
			Application.LoadLevel("MainScene");
		}
		
		y +=  height + margin;
		// The result box spans both columns and four row heights below the last button row.
		GUI.Box(new Rect(nowX,y,width * 2,height * 4),_result);

	}
}
