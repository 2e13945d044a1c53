// Stand-in for the Unity engine (UnityEngine.SocialPlatforms): the social API's interfaces, declaring
// only what the project's files call through them, and Social.Active.
using System;

namespace UnityEngine.SocialPlatforms
{
    public enum UserScope { Global }

    public enum TimeScope { AllTime }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
    }

    public interface IUserProfile
    {
    }

    public interface ILocalUser : IUserProfile
    {
    }

    public interface IScore
    {
        string userID { get; }

        long value { get; }

        string formattedValue { get; }
    }

    public interface ILeaderboard
    {
        string id { get; }

        string title { get; }

        bool loading { get; }

        void LoadScores(Action<bool> callback);
    }

    public interface IAchievement
    {
    }

    public interface IAchievementDescription
    {
    }
}

namespace UnityEngine
{
    public static class Social
    {
        public static SocialPlatforms.ISocialPlatform Active { get; set; }
    }
}
