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
		float x = 50f;
		float x0 = x;
		float y = 50f;
		float gap = 10f;
		float height = 75f;
		float width = (Screen.width - x * 2f - gap) / 2f;
		if (GUI.Button(new Rect(x0, y, width, height), "Back"))
		{
			Application.LoadLevel("MainScene");
		}
		y += height + gap * 2f;
		// Four labels in two columns make the grid two rows tall, but y only moves down one row
		// plus a gap afterwards.
		this._selected = GUI.SelectionGrid(new Rect(x0, y, width * 2f, height), this._selected, new string[] { "SMALL", "STANDARD", "LARGE", "HUGE" }, 2);
		y += height + gap;
		if (GUI.Button(new Rect(x0, y, width, height), "Load Image(by ID, size)"))
		{
			this._image = null;
			// The grid index is cast straight to User.ImageSize, so the order of the labels must
			// match the enum order.
			User.ImageSize imageSize = (User.ImageSize)this._selected;
			User.LoadThumbnail(CONSTANTS.USER_ID, imageSize, (Texture2D image) => this._image = image, (string err) => this._result = err);
		}
		y += height + gap * 2f;
		if (GUI.Button(new Rect(x0, y, width, height), "Load user(by ID)"))
		{
			this._result = string.Empty;
			// Joins every profile field into one line per field for the result box; userGrade, age
			// and hasThisApplication are turned into strings first.
			User.LoadUser(CONSTANTS.USER_ID, (User guser) => {
				this._result = "Nickname: " + guser.nickname + "\nDisplayName: " + guser.displayName + "\nUserGrade: " + guser.userGrade
					+ "\nRegion: " + guser.region + "\nSubRegion: " + guser.subRegion + "\nLanguage: " + guser.language
					+ "\nTimerZone: " + guser.timeZone + "\nAbout Me: " + guser.aboutMe + "\nBirthday: " + guser.birthday
					+ "\nProfile Url: " + guser.profileUrl + "\nGender: " + guser.gender + "\nAge: " + guser.age
					+ "\nBlood Type: " + guser.bloodType + "\nHas this Appliaction: " + guser.hasThisApplication
					+ "\nUser Hash: " + guser.userHash + "\nUser Type: " + guser.userType;
			}, (string error) => this._result = error);
		}
		// Second column: x moves one column width plus the gap to the right, e.g. 50 + 345 + 10 =
		// 405.
		x0 += width + gap;
		if (GUI.Button(new Rect(x0, y, width, height), "LoadImage(by User)"))
		{
			this._image = null;
			User.ImageSize imageSize = (User.ImageSize)this._selected;
			Debug.Log("ImageSize : " + imageSize);
			// Loads the thumbnail through the local user object rather than by CONSTANTS.USER_ID.
			User localUser = Platform.GetLocalUser();
			localUser.LoadThumbnail(imageSize, (Texture2D img) => this._image = img, (string error) => this._result = error);
		}
		x0 = x;
		y += height + gap;
		if (GUI.Button(new Rect(x0, y, width, height), "Load Friends (by ID)"))
		{
			this._result = string.Empty;
			// The success callback shows only how many users came back.
			User.LoadFriends(CONSTANTS.USER_ID, 1, User.MaxFriendCount, (User[] users) => {
				this._result = "Friends Num = " + users.Length;
			}, (string err) => {
				Debug.Log("Error: " + err);
				this._result = err;
			});
		}
		x0 += width + gap;
		if (GUI.Button(new Rect(x0, y, width, height), "Load Friends (by User)"))
		{
			this._result = string.Empty;
			User localUser = Platform.GetLocalUser();
			// The callback ignores its success flag and reads the count from localUser.friends
			// once loading ends.
			localUser.LoadFriends((bool success) => {
				this._result = "Friend Num: " + localUser.friends.Length;
			});
		}
		x0 = x;
		y += height + gap;
		if (GUI.Button(new Rect(x0, y, width, height), "Load IgnoredUserIds(by ID)"))
		{
			this._result = string.Empty;
			// The ignored IDs are shown joined by commas.
			User.LoadIgnoredUserIds(CONSTANTS.USER_ID, (string[] ignoredUserIds) => this._result = string.Join(", ", ignoredUserIds), (string error) => this._result = error);
		}
		x0 += width + gap;
		if (GUI.Button(new Rect(x0, y, width, height), "Is IgnoringUser?(by ID)"))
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
		x0 = x;
		y += height + gap;
		// The result box is three rows tall, and the image box sits one gap below it.
		GUI.Box(new Rect(x0, y, width * 2f, height * 3f), this._result);
		y += height * 3f + gap;
		GUI.Box(new Rect(x0, y, width * 2f, height), this._image);
	}
}
