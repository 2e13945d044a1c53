using UnityEngine;
using System;
using System.Collections;

namespace Jalsato {
	/// <summary>
	/// Manage friend code
	/// </summary>
    public class FriendCode {
		/// <summary>
		/// Maximum number of FriendCode which can register a Owner horizontally.
		/// </summary>
		public const int MaxFriendCount = 65535;

		/// <summary>
		/// Loads the FriendCode.
		/// </summary>
		/// <param name="onSuccess">Contains info about the FriendCode.</param>
		/// <param name="onFailure">If failed, contains failure message</param>
		public static void LoadCode (Action<Jalsato.Code> onSuccess, Action<string> onFailure)
		{
			#if UNITY_ANDROID
			if (Application.platform == RuntimePlatform.Android) {

				using (AndroidJavaClass cls = new AndroidJavaClass ("net.jalsato.asdk.unity.FriendCodePlugin")) {
					using (AndroidJavaObject instance = cls.CallStatic<AndroidJavaObject> ("getInstance")) {
						JalsatoReceiver receiver = JalsatoReceiver.Receiver;
						string identifier = receiver.AddCallback ((string json) => {
							if (onSuccess != null) {
								Jalsato.Code code = Code.ParseCodeJson (json) as Code;
								onSuccess (code);
							}
						}, (string json) => {
							if (onFailure != null) {
								string failureMessage = MiniJSON.JsonDecode (json) as string;
								onFailure (failureMessage);
							}
						}, null);
						instance.Call ("loadCode", receiver.name, identifier);
					}
				}
			}
			#endif
		}

		/// <summary>
		/// Loads the friend code list which owner is attached.
		/// </summary>
		/// <param name="onSuccess">Contains info about the friends.</param>
		/// <param name="onFailure">If failed, contains failure message.</param>
		/// <param name="startIndex">The First index of a list you want to acquire.
		/// This number starts from 1</param>
		/// <param name="pageSize">The number of ID wants to acquire from start index to end of index.
		/// No more "MaxFriendCount".</param>
		public static void LoadFriends (int startIndex, int pageSize, Action<string[]> onSuccess, Action<string> onFailure)
		{
			if (startIndex <= 0) {
				if (onFailure != null) {
					onFailure ("Invalid argument: startIndex must be larger than 0");
				}
				return;
			}
			
			if (pageSize <= 0) {
				if (onFailure != null) {
					onFailure ("Invalid argument: pageSize must be larger than 0");
				}
				return;
			}

			#if UNITY_ANDROID
			if (Application.platform == RuntimePlatform.Android) {

				using (AndroidJavaClass cls = new AndroidJavaClass ("net.jalsato.asdk.unity.FriendCodePlugin")) {
					using (AndroidJavaObject instance = cls.CallStatic<AndroidJavaObject> ("getInstance")) {
						JalsatoReceiver receiver = JalsatoReceiver.Receiver;
						string identifier = receiver.AddCallback ((string json) => {
							if (onSuccess != null) {
								ArrayList friendCodes = MiniJSON.JsonDecode (json) as ArrayList;
								string[] names = new string[friendCodes.Count];
								for (int i = 0; i < friendCodes.Count; i++) {
									names [i] = (string)friendCodes [i];
								}
								onSuccess (names);
							}
						}, (string json) => {
							if (onFailure != null) {
								string failureMessage = MiniJSON.JsonDecode (json) as string;
								onFailure (failureMessage);
							}
						}, null);
						instance.Call ("loadFriends", receiver.name, identifier, startIndex, pageSize);
					}
				}
			}
			#endif
		}

		/// <summary>
		/// Loads the owner member of friend code.
		/// </summary>
		/// <param name="onSuccess">A onSuccess.</param>
		/// <param name="onFailure">A onFailure.</param>
		public static void LoadOwner (Action<string> onSuccess, Action<string> onFailure)
		{
			#if UNITY_ANDROID
			if (Application.platform == RuntimePlatform.Android) {

				using (AndroidJavaClass cls = new AndroidJavaClass ("net.jalsato.asdk.unity.FriendCodePlugin")) {
					using (AndroidJavaObject instance = cls.CallStatic<AndroidJavaObject> ("getInstance")) {
						JalsatoReceiver receiver = JalsatoReceiver.Receiver;
						string identifier = receiver.AddCallback ((string json) => {
							if (onSuccess != null) {
								string ownerId = MiniJSON.JsonDecode (json) as string;
								onSuccess (ownerId);
							}
						}, (string json) => {
							if (onFailure != null) {
								string failureMessage = MiniJSON.JsonDecode (json) as string;
                                onFailure(failureMessage);
							}
						}, null);
						instance.Call ("loadOwner", receiver.name, identifier);
					}
				}
			}
			#endif
		}

		/// <summary>
		/// Create the friend codes which expire time (milliseconds) you assigned.
		/// </summary>
		/// <param name="expireTime">
		/// You set "sec", "min", "hour", "day", "week", "month", "year" [value]<br/>
		/// You set "unlimited" (do not set [value])<br/>
		/// </param>
		/// <param name="onSuccess">If successfully created, contains code and expireTime.</param>
		/// <param name="onFailure">If failure by Facade, contains failureMessage.</param>
		public static void RequestCode (string expireTime, Action<Jalsato.Code> onSuccess, Action<string> onFailure)
		{
			#if UNITY_ANDROID
			if (Application.platform == RuntimePlatform.Android) {

				using (AndroidJavaClass cls = new AndroidJavaClass ("net.jalsato.asdk.unity.FriendCodePlugin")) {
					using (AndroidJavaObject instance = cls.CallStatic<AndroidJavaObject> ("getInstance")) {
						JalsatoReceiver receiver = JalsatoReceiver.Receiver;
						string identifier = receiver.AddCallback ((string json) => {
							if (onSuccess != null) {
								Jalsato.Code code = Code.ParseCodeJson (json) as Code;
								onSuccess (code);
							}
						}, (string json) => {
							if (onFailure != null) {
								string failureMessage = MiniJSON.JsonDecode (json) as string;
								onFailure (failureMessage);
							}
						}, null);
						instance.Call ("requestCode", receiver.name, identifier, expireTime);
					}
				}
			}
			#endif
		}

		/// <summary>
		/// Verifies the friend code.
		/// </summary>
		/// <param name="code">Friend code.</param>
		/// <param name="onSuccess">If successfully, contains no message.</param>
		/// <param name="onFailure">If failure by Facade, contains failureMessage.</param>
		public static void VerifyCode (string code, Action<bool> onSuccess, Action<string> onFailure)
		{
			#if UNITY_ANDROID
			if (Application.platform == RuntimePlatform.Android) {

				using (AndroidJavaClass cls = new AndroidJavaClass ("net.jalsato.asdk.unity.FriendCodePlugin")) {
					using (AndroidJavaObject instance = cls.CallStatic<AndroidJavaObject> ("getInstance")) {
						JalsatoReceiver receiver = JalsatoReceiver.Receiver;
						string identifier = receiver.AddCallback ((string json) => {
							if (onSuccess != null) {
								onSuccess (true);
							}
						}, (string json) => {
							if (onFailure != null) {
								string failureMessage = MiniJSON.JsonDecode (json) as string;
								onFailure (failureMessage);
							}
						}, null);
						instance.Call ("verifyCode", receiver.name, identifier, code);
					}
				}
			}
			#endif
		}

		/// <summary>
		/// Deletes the current user's friend code.
		/// </summary>
		/// <param name="onSuccess">If successfully, contains no message.</param>
		/// <param name="onFailure">If failure by Facade, contains failureMessage.</param>
		public static void DeleteCode (Action<bool> onSuccess, Action<string> onFailure)
		{
			#if UNITY_ANDROID
			if (Application.platform == RuntimePlatform.Android) {

				using (AndroidJavaClass cls = new AndroidJavaClass ("net.jalsato.asdk.unity.FriendCodePlugin")) {
					using (AndroidJavaObject instance = cls.CallStatic<AndroidJavaObject> ("getInstance")) {
						JalsatoReceiver receiver = JalsatoReceiver.Receiver;
						string identifier = receiver.AddCallback ((string json) => {
							if (onSuccess != null) {
								onSuccess (true);
							}
						}, (string json) => {
							if (onFailure != null) {
								string failureMessage = MiniJSON.JsonDecode (json) as string;
								onFailure (failureMessage);
							}
						}, null);
						instance.Call ("deleteCode", receiver.name, identifier);
					}
				}
			}
			#endif
		}
	}

	/// <summary>
	/// JalsatoCode represents the unique identifier that is related only to the player<br/>
	/// You should provide this to the friends who want to add the player to their friend.<br/>
	/// </summary>
	public class Code {
		private string _code;
		private string _expireTime;

		/// <summary>
		/// Gets or sets the friend code.
		/// </summary>
		/// <value>The friend code.</value>
		public string code {
			get { return _code; }
			set { this._code = value; }
		}

		/// <summary>
		/// Gets or sets the code expire time.
		/// </summary>
		/// <value>The expire time.</value>
		public string expireTime {
			get { return _expireTime; }
			set { this._expireTime = value; }
		}

		public static Code ParseCodeJson (string json)
		{
			Hashtable table = MiniJSON.JsonDecode (json) as Hashtable;
			Code code = new Code ();
			if (table != null && table.ContainsKey ("code")) {
				code.code = (string)table ["code"];
			}
			if (table != null && table.ContainsKey ("expireTime")) {
				code.expireTime = (string)table ["expireTime"];
			}
			return code;
		}
	}
}
