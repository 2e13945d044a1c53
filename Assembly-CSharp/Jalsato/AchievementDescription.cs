using System;
using System.Text;
using System.Collections;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Jalsato
{
	/// <summary>
	/// Achievement description.
	/// </summary>
	public class AchievementDescription : UnityEngine.SocialPlatforms.IAchievementDescription
	{
		/// <summary>
		/// Maximum number of achivement description which can register a User horizontally.
		/// </summary>
		public const int MaxAchievementDescriptionCount = 65535;

		private string _id;
		private string _title;
		private UnityEngine.Texture2D _image;
		private string _achievedDescription;
		private string _unachievedDescription;
		private bool _hidden;
		private int _points;
		private bool _completed;

		/// <summary>
		/// Initializes a new instance of the <see cref="Jalsato.AchievementDescription"/> class.
		/// </summary>
		private AchievementDescription ()
		{
			_achievedDescription = string.Empty;
			_unachievedDescription = string.Empty;
			_completed = false;
			_hidden = false;
			_id = string.Empty;
			_image = null;
			_points = 0;
			_title = string.Empty;
		}

		#region Public variables
		/// <summary>
		/// Achievement id that you assigned in dashboard - "id platform" - "Achievement".
		/// </summary>
		/// <value>The JALSATO achievement identifier.</value>
		public string id {
			get {
				return _id;
			}
			set {
				GLog.PrintNotSupported ();
			}
		}

		/// <summary>
		/// Gets a soft title that you assigned in dashboard - "id platform" - "Achievement".
		/// </summary>
		/// <value>The title.</value>
		public string title {
			get {
				return _title;
			}
		}

		/// <summary>
		/// Gets the preview image that you uploaded to dashboard - "id platform" - "Achievement".
		/// </summary>
		/// <value>The image.</value>
		public UnityEngine.Texture2D image {
			get {
				return _image;
			} 
		}
		
		/// <summary>
		/// Gets the description that you assigned to base on this.hidden in dashboard - "id platform" - "Achievement".
		/// </summary>
		/// <value>The achieved description.</value>
		public string achievedDescription {
			get {
				return _achievedDescription;
			}
		}
		
		/// <summary>
		/// Gets the description that you assigned to base on this.hidden in dashboard - "id platform" - "Achievement".
		/// </summary>
		/// <value>The unachieved description.</value>
		public string unachievedDescription {
			get {
				return _unachievedDescription;
			}
		}
		
		/// <summary>
		/// Gets a value indicating whether this <see cref="Jalsato.AchievementDescription"/> is hidden.<br/>
		/// </summary>
		/// <value><c>true</c> if hidden; otherwise, <c>false</c>.</value>
		/// <remarks>This property is determined by Dashboard.
		/// If you set "true" for this achievement on Dashboard - "id platform" - "Achievement", did not show this achievement description.</remarks>
		public bool hidden {
			get { 
				return _hidden;
			}
		}
		
		/// <summary>
		/// Gets the point that you assigned in dashboard - "id platform" - "Achievement".
		/// </summary>
		/// <value>The points.</value>
		public int points {
			get {
				return _points;
			}
		}
		#endregion

		/// <summary>
		/// Load achievementDescription's list.
		/// </summary>
		/// <param name="onComplete">On complete.</param>
		public static void LoadAchievementDescriptions (Action<IAchievementDescription[]> onComplete)
		{
			LoadAchievementDescriptions (1, MaxAchievementDescriptionCount, onComplete);
		}

		/// <summary>
		/// Load AchievementDescription's list.
		/// </summary>
		/// <param name="startIndex">Start index.</param>
		/// <param name="pageSize">Page size.</param>
		/// <param name="onComplete">On complete.</param>
		public static void LoadAchievementDescriptions (int startIndex, int pageSize, Action<IAchievementDescription[]> onComplete)
		{
			if (startIndex <= 0) {
				GLog.e ("Invalid argument: startIndex must be larger than 0");
				if (onComplete != null) {
					onComplete (null);
				}
				return;
			}
			
			if (pageSize <= 0) {
				GLog.e ("Invalid argument: count must be larger than 0");
				if (onComplete != null) {
					onComplete (null);
				}
				return;
			}
			
			GLog.d ("Jalsato.AchievementDescription#LoadAchievementDescriptions");
			#if UNITY_ANDROID
			if (UnityEngine.Application.platform == RuntimePlatform.Android) {
				using (AndroidJavaClass cls = new AndroidJavaClass ("net.jalsato.asdk.unity.AchievementPlugin")) {
					using (AndroidJavaObject instance = cls.CallStatic<AndroidJavaObject> ("getInstance")) {
						JalsatoReceiver receiver = JalsatoReceiver.Receiver;
						string identifier = receiver.AddCallback ((string json) => {
							GLog.d ("json = " + json);
							AchievementDescription[] descriptions = DeserializeList (json);
							if (onComplete != null) {
								onComplete (descriptions);
							} else {
								GLog.w ("Callback method is null.");
							}
						}, (string json) => {
							if (onComplete != null) {
								onComplete (null);
							} else {
								GLog.w ("Callback method is null.");
							}
						}, null);
						instance.Call ("loadAchievementDescriptions", receiver.name, identifier, startIndex, pageSize);
					}
				}
			}
			#endif
		}
		
		/// <summary>
		/// Loads the JalsatoAchievement icon.<br/>
		/// Please call this method to acquire _image(Texture2D).
		/// </summary>
		/// <param name="onComplete">On complete.</param>
		public void LoadIcon (Action<bool> onComplete)
		{
			GLog.d ("Jalsato.AchievementDescription#LoadIcon");
			#if UNITY_ANDROID
			if (UnityEngine.Application.platform == RuntimePlatform.Android) {

				using (AndroidJavaClass cls = new AndroidJavaClass ("net.jalsato.asdk.unity.AchievementPlugin")) {
					using (AndroidJavaObject instance = cls.CallStatic<AndroidJavaObject> ("getInstance")) {
						JalsatoReceiver receiver = JalsatoReceiver.Receiver;
						string identifier = receiver.AddCallback ((string json) => {
							string uuid = MiniJSON.JsonDecode (json) as string;
							if (uuid != null) {
								GetIcon (uuid, onComplete);
							} else {
								GLog.e ("uuid is not found.");
							}
						}, (string json) => {
							if (onComplete != null) {
								onComplete (false);
							}
						}, null);
						instance.Call ("loadIcon", receiver.name, identifier, _id, _completed);
					}
				}
			}
			#endif
		}
		
		/// <summary>
		/// Converts to string.
		/// </summary>
		/// <returns>The string.</returns>
		public override string ToString ()
		{
			var sb = new StringBuilder (256);
			sb.AppendFormat ("id= {0}\n", id);
			sb.AppendFormat ("title= {0}\n", title);
			sb.AppendFormat ("achievedDescription= {0}\n", achievedDescription);
			sb.AppendFormat ("unachievedDescription= {0}\n", unachievedDescription);
			sb.AppendFormat ("hidden= {0}\n", hidden);
			sb.AppendFormat ("points= {0}\n", points);
			return sb.ToString ();
		}

		#region Categori private
		/// <summary>
		/// Native
		/// </summary>
		/// <param name="callback">Callback.</param>
		private void GetIcon (string uuid, Action<bool> callback)
		{
			#if UNITY_ANDROID
			using (AndroidJavaClass cls = new AndroidJavaClass ("net.jalsato.asdk.unity.AchievementPlugin")) {
				using (AndroidJavaObject instance = cls.CallStatic<AndroidJavaObject> ("getInstance")) {
					 
					byte[] pngImageWrapper = instance.Call<byte[]> ("getIcon", uuid);
					if (pngImageWrapper != null) {
						UnityEngine.Texture2D texture = new UnityEngine.Texture2D (4, 4);
						if (texture.LoadImage (pngImageWrapper)) {
							_image = texture;
							if (callback != null) {
								callback (true);
							}
						} else {
                            GLog.e("Jalsato.Achievement#GetIcon failed!");
							if (callback != null) {
								callback (false);
							}
						}
					} else {
                        GLog.e("Jalsato.Achievement#GetIcon failed!");
						if (callback != null) {
							callback (false);
						}
					}
				}
			}
			#endif
		}

		/// <summary>
		/// Converts from hashtable.
		/// </summary>
		/// <returns>The from hashtable.</returns>
		/// <param name="table">Table.</param>
		private static AchievementDescription ConvertFromHashtable (Hashtable table)
		{
			AchievementDescription description = new AchievementDescription ();
			if (table.ContainsKey ("id")) {
				description._id = (string)table ["id"];
			}
			if (table.ContainsKey ("title")) {
				description._title = (string)table ["title"];
			}
			description._image = null;
			if (table.ContainsKey ("achievedDescription")) {
				description._achievedDescription = (string)table ["achievedDescription"];
			}
			if (table.ContainsKey ("unachievedDescription")) {
				description._unachievedDescription = (string)table ["unachievedDescription"];
			}
			if (table.ContainsKey ("hidden")) {
				description._hidden = (bool)table ["hidden"];
			}
			if (table.ContainsKey ("points")) {
				description._points = (int)((double)table ["points"]); //convert double -> int
			}
			if (table.ContainsKey ("completed")) {
				description._completed = (bool)table ["completed"];
			}
			return description;
		}
		
		/// <summary>
		/// Deserialize the specified json to AchievementDescription.
		/// </summary>
		/// <param name="json">Json.</param>
		private static AchievementDescription Deserialize (string json)
		{
			Hashtable table = MiniJSON.JsonDecode (json) as Hashtable;
			if (table != null) {
				return ConvertFromHashtable (table);
			}
			return null;
		}
		
		/// <summary>
		/// Deserialize the specified json to AchievementDescription[].
		/// </summary>
		/// <param name="json">Json.</param>
		public static AchievementDescription[] DeserializeList (string json)
		{
			ArrayList arrayList = MiniJSON.JsonDecode (json) as ArrayList;
			AchievementDescription[] achievementDescriptions = new AchievementDescription[arrayList.Count];
			int i = 0;
			foreach (object each in arrayList) {
				Hashtable table = (Hashtable)each;
				if (table != null) {
					achievementDescriptions [i] = ConvertFromHashtable (table);
				} else {
					GLog.e ("Invalid json string.");
					achievementDescriptions [i] = null;
				}
				i++;
			}
			return achievementDescriptions;
		}
		#endregion
	}
} 
