using System;
using System.Text;
using System.Collections;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Jalsato {
	/// <summary>
	/// Manage achievement<br/>
	/// </summary>
	public class Achievement : UnityEngine.SocialPlatforms.IAchievement {
		/// <summary>
		/// Maximum number of achivement which can register a LocalUser vertically.
		/// </summary>
		public const int MaxAchievementCount = 65535;

		private double _percentCompleted;
		private DateTime _lastReportedDate;
		private AchievementDescription _achievementDescription;
		private bool _hidden;
		private bool _completed;
		private string _id;

		/// <summary>
		/// Initializes a new instance of the <see cref="Jalsato.Achievement"/> class.
		/// </summary>
		private Achievement ()
		{
			_id = string.Empty;
			_completed = false;
			_hidden = false;
			_percentCompleted = 0;
			_achievementDescription = null;
			_lastReportedDate = DateTime.UtcNow;
		}

		#region IAchievement
		/// <summary>
		/// ID that you assigned in dashboard.
		/// </summary>
		/// <value>The achievement ID.</value>
		public string id {
			get {
				return _id;
			}
			set {
				GLog.PrintNotSupported ();
			}
		}

		/// <summary>
		/// Gets value number from 0.0 to 100.0.<br/>
		/// This property is determined by ReportProgress().<br/>
		/// </summary>
		/// <value>The percent completed.</value>
		/// <remarks>The achievement is unlock if this value is 100.0.</remarks>
		public double percentCompleted {
			get {
				return _percentCompleted;
			}
			set {
				_percentCompleted = value;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this <see cref="Jalsato.Achievement"/> is completed.
		/// </summary>
		/// <value><c>true</c> if completed; otherwise, <c>false</c>.</value>
		public bool completed {
			get {
				return _completed;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this <see cref="Jalsato.Achievement"/> is hidden.
		/// </summary>
		/// <value><c>true</c> if hidden; otherwise, <c>false</c>.</value>
		///	<remarks>If you set "true" on Dashboard - "id platform" - "Achievement", did not show this achievement description.</remarks>
		public bool hidden {
			get { 
				return _hidden;
			}
		}

		/// <summary>
		/// Gets the reported date.
		/// </summary>
		/// <value>The reported date.</value>
		[Obsolete ("This property is deprecated and not used")]
		public DateTime lastReportedDate {
			get {
				GLog.PrintNotSupported ();
				return _lastReportedDate;
			}
		}
		#endregion

		public AchievementDescription achievementDescription {
			get { 
				return _achievementDescription;
			}
		}

		/// <summary>
		/// Not supported method.
		/// Creates the achievement.
		/// </summary>
		/// <returns>The achievement.</returns>
		[Obsolete ("This property is not supported and return null.")]
		public static Achievement CreateAchievement ()
		{
			GLog.PrintNotSupported ();
			return null;
		}

		/// <summary>
		/// Load achievement list.
		/// </summary>
		/// <param name="onComplete">On complete.</param>
		public static void LoadAchievements (Action<IAchievement[]> onComplete)
		{
			LoadAchievements (1, MaxAchievementCount, onComplete);
		}

		/// <summary>
		/// Load achievement list.
		/// </summary>
		/// <param name="startIndex">The First index of a list you want to acquire.This number start from 1</param>
		/// <param name="count">The number of achivement wants to acquire from start index to end of pegesize.</param>
		/// <param name="onComplete">On complete.</param>
		public static void LoadAchievements (int startIndex, int count, Action<IAchievement[]> onComplete)
		{
			if (startIndex <= 0) {
				GLog.e ("Invalid argument: startIndex must be larger than 0");
				if (onComplete != null) {
					onComplete (null);
				}
				return;
			}
			
			if (count <= 0) {
				GLog.e ("Invalid argument: count must be larger than 0");
				if (onComplete != null) {
					onComplete (null);
				}
				return;
			}

			GLog.d ("Achievement#LoadAchievements");
			#if UNITY_ANDROID
			if (Application.platform == RuntimePlatform.Android) {

				using (AndroidJavaClass cls = new AndroidJavaClass ("net.jalsato.asdk.unity.AchievementPlugin")) {
					using (AndroidJavaObject instance = cls.CallStatic<AndroidJavaObject> ("getInstance")) {
						JalsatoReceiver receiver = JalsatoReceiver.Receiver;
						string identifier = receiver.AddCallback ((string json) => {
							GLog.d ("json = " + json);
							Achievement[] achievements = DeserializeList (json);
							AchievementDescription[] achievementDescriptions = AchievementDescription.DeserializeList (json);
							for (int i = 0; i < achievements.Length; i++) {
								achievements [i]._achievementDescription = achievementDescriptions [i];
							}
							if (onComplete != null) {
								onComplete (achievements);
							}
						}, (string json) => {
							if (onComplete != null) {
								onComplete (null);
							}
						}, (string json) => {
							if (onComplete != null) {
								onComplete (null);
							}
						});
						instance.Call ("loadAchievements", receiver.name, identifier, startIndex, count);
					}
				}
			}
			#endif
		}

		/// <summary>
		/// Unlock or Lock the achievement.
		/// </summary>
		/// <param name="onComplete">On complete.</param>
		public void ReportProgress (Action<bool> onComplete)
		{
			GLog.d ("Jalsato.Achievement#ReportProgress");
			#if UNITY_ANDROID
			if (Application.platform == RuntimePlatform.Android) {
				if (percentCompleted >= 100d) {
					_Unlock (onComplete);
				} else {
					_Relock (onComplete);
				}
			}
			#endif
			_lastReportedDate = DateTime.UtcNow;
		}

		/// <summary>
		/// Converts to string.
		/// </summary>
		/// <returns>The string.</returns>
		public override string ToString ()
		{
			var sb = new StringBuilder (256);
			sb.AppendFormat ("id: {0}\n", id);
			sb.AppendFormat ("percentCompleted: {0}\n", percentCompleted);
			sb.AppendFormat ("completed: {0}\n", completed);
			sb.AppendFormat ("hidden: {0}\n", hidden);
			sb.AppendLine();
			return sb.ToString ();
		}

		#region Native functions
		/// <summary>
		/// Sets the compleated true flag for JALSATO server.
		/// Unlock the achievement specified by achievementId.
		/// </summary>
		/// <param name="callback">Callback.</param>
		private void _Unlock (Action<bool> callback)
		{
			#if UNITY_ANDROID
			using (AndroidJavaClass cls = new AndroidJavaClass ("net.jalsato.asdk.unity.AchievementPlugin")) {
				using (AndroidJavaObject instance = cls.CallStatic<AndroidJavaObject> ("getInstance")) {
					JalsatoReceiver receiver = JalsatoReceiver.Receiver;
					string identifier = receiver.AddCallback ((string data) => {
						_completed = true;
						if (callback != null) {
							callback (true);
						}
					}, (string data) => {
						if (callback != null) {
							callback (false);
						}
					}, null);
					instance.Call ("unlock", receiver.name, identifier, id);
				}
			}
			#endif
		}

		/// <summary>
		/// Sets the compleated false flag for JALSATO server.
		/// Lock the achievement specified by achievementId.
		/// </summary>
		/// <param name="callback">Callback.</param>
		[Obsolete ("This method is deprecated and not used.")]
		private void _Relock (Action<bool> callback)
		{
			#if UNITY_ANDROID
			using (AndroidJavaClass cls = new AndroidJavaClass ("net.jalsato.asdk.unity.AchievementPlugin")) {
				using (AndroidJavaObject instance = cls.CallStatic<AndroidJavaObject> ("getInstance")) {
					JalsatoReceiver receiver = JalsatoReceiver.Receiver;
					string identifier = receiver.AddCallback ((string data) => {
						_completed = false;
						if (callback != null) {
							callback (true);
						}
					}, (string data) => {
						if (callback != null) {
							callback (false);
						}
					}, null);
					instance.Call ("lock", receiver.name, identifier, id);
				}
			}
			#endif
		}
		#endregion

		#region Categori private
		/// <summary>
		/// Converts from hashtable.
		/// </summary>
		/// <returns>The from hashtable.</returns>
		/// <param name="table">Table.</param>
		private static Achievement ConvertFromHashtable (Hashtable table)
		{
			Achievement achievement = new Achievement ();
			if (table.ContainsKey ("hidden")) {
				achievement._hidden = (bool)table ["hidden"];
			}
			if (table.ContainsKey ("completed")) {
				achievement._completed = (bool)table ["completed"];
			}
			if (table.ContainsKey ("percentCompleted")) {
				achievement._percentCompleted = (double)table ["percentCompleted"];
			}
			if (table.ContainsKey ("id")) {
				achievement._id = (string)table ["id"];
			}

			return achievement;
		}

		/// <summary>
		/// Deserialize the specified json.
		/// </summary>
		/// <param name="json">Json.</param>
		private static Achievement Deserialize (string json)
		{
			Hashtable table = MiniJSON.JsonDecode (json) as Hashtable;
			if (table != null) {
				return ConvertFromHashtable (table);
			}
			return null;
		}

		/// <summary>
		/// Deserialize to list.
		/// </summary>
		/// <returns>The list.</returns>
		/// <param name="json">Json.</param>
		private static Achievement[] DeserializeList (string json)
		{
			ArrayList arrayList = MiniJSON.JsonDecode (json) as ArrayList;
			Achievement[] achievements = new Achievement[arrayList.Count];
			int i = 0;
			foreach (object achievement in arrayList) {
				Hashtable table = (Hashtable)achievement;
				achievements [i] = ConvertFromHashtable (table);
				i++;
			}
			return achievements;
		}
		#endregion
	}
}
