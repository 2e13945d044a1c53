/*
 * A test screen that calls the JALSATO user API and shows the outcome as text or as a picture. The
 * screen is drawn with immediate-mode GUI in two button columns, and it also runs in the editor.
 * Each button clears the earlier output and starts an asynchronous request. Success and error
 * callbacks later write into _result, which the text box shows, or into _image, which the picture
 * box shows.
 */
using Jalsato;
using System;
using UnityEngine;

[ExecuteInEditMode]
public class UserScene : MonoBehaviour
{
	private string _result;

	private Texture2D _image;

	/// <summary>
	/// Index into the size grid. Start sets it to 1, so STANDARD is selected at first.
	/// </summary>
	private int _selected;

	public UserScene()
	{
	}

	private void Start()
	{
		this._result = string.Empty;
		this._image = null;
		this._selected = 1;
	}

	private void Update()
	{
	}

	private void OnGUI()
	{
		// Layout values: left margin 50, current y 50, gap 10, row height 75. Each column is half
		// of what is left once both margins and one gap are taken off the screen width; on an
		// 800-pixel screen that gives (800 − 100 − 10) / 2 = 345.
		float single = 50f;
		float single1 = single;
		float single2 = 50f;
		float single3 = 10f;
		float single4 = 75f;
		float width = ((float)Screen.width - single * 2f - single3) / 2f;
		if (GUI.Button(new Rect(single1, single2, width, single4), "Back"))
		{
			Application.LoadLevel("MainScene");
		}
		single2 = single2 + (single4 + single3 * 2f);
		// Four labels in two columns make the grid two rows tall, but y only moves down one row
		// plus a gap afterwards.
		this._selected = GUI.SelectionGrid(new Rect(single1, single2, width * 2f, single4), this._selected, new string[] { "SMALL", "STANDARD", "LARGE", "HUGE" }, 2);
		single2 = single2 + (single4 + single3);
		if (GUI.Button(new Rect(single1, single2, width, single4), "Load Image(by ID, size)"))
		{
			this._image = null;
			// The grid index is cast straight to User.ImageSize, so the order of the labels must
			// match the enum order.
			User.ImageSize imageSize = (User.ImageSize)this._selected;
			User.LoadThumbnail(CONSTANTS.USER_ID, imageSize, (Texture2D image) => this._image = image, (string err) => this._result = err);
		}
		single2 = single2 + (single4 + single3 * 2f);
		if (GUI.Button(new Rect(single1, single2, width, single4), "Load user(by ID)"))
		{
			this._result = string.Empty;
			// Joins every profile field into one line per field for the result box; userGrade, age
			// and hasThisApplication are turned into strings first.
			User.LoadUser(CONSTANTS.USER_ID, (User guser) => {
				string nickname = guser.nickname;
				string str1 = guser.displayName;
				int num = guser.userGrade;
				string str2 = num.ToString();
				string region = guser.region;
				string subRegion = guser.subRegion;
				string language = guser.language;
				string timeZone = guser.timeZone;
				string aboutMe = guser.aboutMe;
				string birthday = guser.birthday;
				string profileUrl = guser.profileUrl;
				string gender = guser.gender;
				int age = guser.age;
				string bloodType = guser.bloodType;
				bool flag = guser.hasThisApplication;
				string userHash = guser.userHash;
				string str3 = guser.userType.ToString();
				this._result = string.Concat(new string[] { "Nickname: ", nickname, "\nDisplayName: ", str1, "\nUserGrade: ", str2, "\nRegion: ", region, "\nSubRegion: ", subRegion, "\nLanguage: ", language, "\nTimerZone: ", timeZone, "\nAbout Me: ", aboutMe, "\nBirthday: ", birthday, "\nProfile Url: ", profileUrl, "\nGender: ", gender, "\nAge: ", age.ToString(), "\nBlood Type: ", bloodType, "\nHas this Appliaction: ", flag.ToString(), "\nUser Hash: ", userHash, "\nUser Type: ", str3 });
			}, (string error) => this._result = error);
		}
		// Second column: x moves one column width plus the gap to the right, e.g. 50 + 345 + 10 =
		// 405.
		single1 = single1 + (width + single3);
		if (GUI.Button(new Rect(single1, single2, width, single4), "LoadImage(by User)"))
		{
			this._image = null;
			User.ImageSize imageSize1 = (User.ImageSize)this._selected;
			Debug.Log(string.Concat("ImageSize : ", imageSize1));
			// Loads the thumbnail through the local user object rather than by CONSTANTS.USER_ID.
			User localUser = Platform.GetLocalUser();
			localUser.LoadThumbnail(imageSize1, (Texture2D img) => this._image = img, (string error) => this._result = error);
		}
		single1 = single;
		single2 = single2 + (single4 + single3);
		if (GUI.Button(new Rect(single1, single2, width, single4), "Load Friends (by ID)"))
		{
			this._result = string.Empty;
			// The success callback shows only how many users came back.
			User.LoadFriends(CONSTANTS.USER_ID, 1, 65535, (User[] users) => {
				int length = (int)users.Length;
				this._result = string.Concat("Friends Num = ", length.ToString());
			}, (string err) => {
				Debug.Log(string.Concat("Error: ", err));
				this._result = err;
			});
		}
		single1 = single1 + (width + single3);
		if (GUI.Button(new Rect(single1, single2, width, single4), "Load Friends (by User)"))
		{
			this._result = string.Empty;
			User localUser1 = Platform.GetLocalUser();
			// The callback ignores its success flag and reads the count from localUser1.friends
			// once loading ends.
			localUser1.LoadFriends((bool success) => {
				int length = (int)localUser1.friends.Length;
				this._result = string.Concat("Friend Num: ", length.ToString());
			});
		}
		single1 = single;
		single2 = single2 + (single4 + single3);
		if (GUI.Button(new Rect(single1, single2, width, single4), "Load IgnoredUserIds(by ID)"))
		{
			this._result = string.Empty;
			// The ignored IDs are shown joined by commas.
			User.LoadIgnoredUserIds(CONSTANTS.USER_ID, (string[] ignoredUserIds) => this._result = string.Join(", ", ignoredUserIds), (string error) => this._result = error);
		}
		single1 = single1 + (width + single3);
		if (GUI.Button(new Rect(single1, single2, width, single4), "Is IgnoringUser?(by ID)"))
		{
			this._result = string.Empty;
			User.IsIgnoringUser(CONSTANTS.USER_ID, CONSTANTS.IGNORING_ID, (bool isIgnoring) => {
				if (!isIgnoring)
				{
					this._result = "Not ignoring.";
				}
				else
				{
					this._result = "Ignoring";
				}
			}, (string error) => this._result = error);
		}
		single1 = single;
		single2 = single2 + (single4 + single3);
		// The result box is three rows tall, and the image box sits one gap below it.
		GUI.Box(new Rect(single1, single2, width * 2f, single4 * 3f), this._result);
		single2 = single2 + (single4 * 3f + single3);
		GUI.Box(new Rect(single1, single2, width * 2f, single4), this._image);
	}
}
