using UnityEngine;
using UnityEngine.SocialPlatforms;
using System;
using System.Collections;

namespace Jalsato {

	/// <summary>
	/// A wrapper implemented JALSATO specific features.<br/>
	/// </summary>
	public class SocialPlatform : UnityEngine.SocialPlatforms.ISocialPlatform {

		private SocialPlatform ()
		{
			Social.Active = this;
		}

		private static SocialPlatform _socialPlatform = new SocialPlatform ();

		#region ISocialPlatform
		public UnityEngine.SocialPlatforms.ILocalUser localUser {
			get { return Jalsato.Platform.GetLocalUser (); }
		}
		#endregion

		public static SocialPlatform GetInstance ()
		{
			return _socialPlatform;
		}

		#region implemented abstract members of ISocialPlatform
		public void Authenticate (Action<User> callback)
		{
			Authorizer.Login (callback);
		}

		/// <summary>
		/// Not supported method.
		/// Authenticates the callback.
		/// </summary>
		/// <param name="user">User.</param>
		/// <param name="callback">Callback.</param>
		[Obsolete ("This method is not supported.")]
		public void Authenticate (ILocalUser user, Action<bool> callback)
		{
		}

		/// <summary>
		/// Not supported method<br/>
		/// Loads the users.
		/// </summary>
		/// <param name="userIds">User identifiers.</param>
		/// <param name="callback">Callback.</param>
		[Obsolete ("This method is not supported.")]
		public void LoadUsers (string[] userIds, Action<IUserProfile[]> callback)
		{
		}

		/// <summary>
		/// Loads the user.
		/// </summary>
		/// <param name="userId">The user id.</param>
		/// <param name="onSuccess">A onSuccess.</param>
		/// <param name="onFailure">A onFailure.</param>
		public void LoadUser (string userId, Action<User> onSuccess, Action<string> onFailure)
		{
			User.LoadUser (userId, onSuccess, onFailure);
		}

		/// <summary>
		/// Load user's JALSATO friends
		/// </summary>
		/// <param name="user">User.</param>
		/// <param name="callback">Callback.</param>
		public void LoadFriends (ILocalUser user, Action<bool> callback)
		{
			User manualUser = (User)user;
            if (manualUser != null) {
				manualUser.LoadFriends (callback);
			} else {
				Debug.LogError ("user is null!");
				if (callback != null) {
					callback (false);
				}
			}
		}

		/// <summary>
		/// Reports the progress.
		/// </summary>
		/// <param name="achievementId">Achievement identifier.</param>
		/// <param name="progress">Progress.</param>
		/// <param name="callback">Callback.</param>
		public void ReportProgress (string achievementId, double progress, Action<bool> callback)
		{
			Achievement.LoadAchievements (
				(IAchievement[] achievements) => {
					foreach (Achievement src in achievements) {
						if (src.id == achievementId) {
							src.percentCompleted = progress;
							src.ReportProgress (callback);
							return;
						}
					}
					if (callback != null) {
						callback (false);
					}
				});
		}

		/// <summary>
		/// Report the score.
		/// </summary>
		/// <param name="score">Score.</param>
		/// <param name="leaderboardId">Leaderboard identifier.</param>
		/// <param name="callback">Callback.</param>
		public void ReportScore (long score, string leaderboardId, Action<bool> callback)
		{
			Score value = new Score ();
			value.leaderboardID = leaderboardId;
			value.value = score;
			value.ReportScore (callback);
		}

		/// <summary>
		/// Loads the score.
		/// </summary>
		/// <returns>The score array.</returns>
		/// <param name="leaderboardId">Leaderboard identifier.</param>
		/// <param name="callback">Callback.</param>
		public void LoadScores (string leaderboardId, Action<IScore[]> callback)
		{
			Leaderboard.LoadScores (
				leaderboardId,
				UserScope.Global,
				TimeScope.AllTime,
				-1,
				Score.MaxScoreCount,
				(IScore[] gscores) => {
					if (callback != null) {
						callback (gscores);
					} else {
						Debug.LogWarning (string.Format ("Callback method is null."));
					}
				});
		}

		/// <summary>
		/// Loads the JalsatoScore.
		/// </summary>
		/// <param name="leaderboard">Leaderboard.</param>
		/// <param name="callback">Callback.</param>
		public void LoadScores (ILeaderboard leaderboard, Action<bool> callback)
		{
			if (leaderboard != null) {
				leaderboard.LoadScores (callback);
			} else if (callback != null) {
				callback (false);
			} else {
				Debug.LogWarning (string.Format (string.Empty));
			}
		}

		/// <summary>
		/// Not supported method.<br/>
		/// This method always return <b>null</b><br/>
		/// Creates the achievement.
		/// </summary>
		/// <returns>The achievement.</returns>
		[Obsolete ("This method is not supported.")]
		public IAchievement CreateAchievement ()
		{
			return null;
		}

		/// <summary>
		/// Not supported method.<br/>
		/// This method always return <b>null</b><br/>
		/// Create leaderboard in client.
		/// </summary>
		/// <returns>The JalsatoLeaderboard.</returns>
		[Obsolete ("This method is not supported.")]
		public ILeaderboard CreateLeaderboard ()
		{
			return null;
		}

		/// <summary>
		/// Loads the achievements.
		/// </summary>
		/// <param name="callback">Callback.</param>
		public void LoadAchievements (Action<IAchievement[]> callback)
		{
			Achievement.LoadAchievements (
				(IAchievement[] achievements) => {
					if (callback != null) {
						callback (achievements);
					} else {
						Debug.LogWarning (string.Format ("Callback method is null."));
					}
				});
		}

		/// <summary>
		/// Loads the JalsatoAchievementDescriptions.
		/// </summary>
		/// <param name="callback">Callback.</param>
		public void LoadAchievementDescriptions (Action<IAchievementDescription[]> callback)
		{
			AchievementDescription.LoadAchievementDescriptions (
				(IAchievementDescription[] descriptions) => {
					if (callback != null) {
						callback (descriptions);
					} else {
						Debug.LogWarning (string.Format ("Callback method is null."));
					}
				});
		}

		/// <summary>
		/// Shows the achievements UI.
		/// </summary>
		public void ShowAchievementsUI ()
		{
			Hashtable table = new Hashtable ();
			table.Add ("KeyMode", "4");
			Dashboard.Launch (table);
		}

		/// <summary>
		/// Shows the leaderboard UI.
		/// </summary>
		public void ShowLeaderboardUI ()
		{
			Hashtable table = new Hashtable ();
			table.Add ("KeyMode", "2");
			Dashboard.Launch (table);
		}
		#endregion

		/// <summary>
		/// Gets the scores setting flag.
		/// </summary>
		/// <returns><c>true</c> if this instance is get scores setting flag; otherwise, <c>false</c>.</returns>
		/// <param name="leaderboard">Leaderboard.</param>
		public bool GetLoading (ILeaderboard leaderboard)
		{
			if (leaderboard != null) {
				return leaderboard.loading;
			} else {
				return false;
			}
		}
	}
}
