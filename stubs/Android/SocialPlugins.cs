// Stand-in for the SDK's Android plugin (stubs/Android): the social features' Java classes, as .NET
// classes under the same names, working on the platform stand-in's state (Server).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;

namespace net.jalsato.asdk.unity
{
    public class LeaderboardPlugin
    {
        public static LeaderboardPlugin getInstance() => new LeaderboardPlugin();

        public void loadLeaderboards(string receiver, string identifier, int startIndex, int count) =>
            Server.Answer(receiver, identifier, () => new JsonArray(Server.Page(Server.data["leaderboards"].AsArray(), startIndex, count)
                .Select(b => (JsonNode)new JsonObject { ["id"] = (string)b["id"], ["title"] = (string)b["title"] }).ToArray()));

        public void loadScores(string receiver, string identifier, string leaderboardId, int userScope, int timeScope, int startIndex, int count) =>
            Server.Answer(receiver, identifier, () => new JsonArray(Server.Page(Server.Ranking(leaderboardId), startIndex, count).ToArray()));

        public void loadLocalUserScore(string receiver, string identifier, string leaderboardId) =>
            Server.Answer(receiver, identifier, () => new JsonArray(Server.Ranking(leaderboardId).Where(s => (string)s["user"] == Server.LocalUser).ToArray()));

        /// <summary>Keeps the reported value as the local user's score when it beats the best so far by the board's order.</summary>
        public void createScore(string receiver, string identifier, string leaderboardId, long value) => Server.Answer(receiver, identifier, () =>
        {
            bool ascending = (string)Server.Find("leaderboards", leaderboardId)["order"] == "asc";
            var scores = (Server.data["scores"][leaderboardId] ??= new JsonObject()).AsObject();
            var best = scores[Server.LocalUser];
            if (best == null || (ascending ? value < (long)best : value > (long)best))
                scores[Server.LocalUser] = value;
            return value;
        });

        public void deleteScore(string receiver, string identifier, string leaderboardId) => Server.Answer(receiver, identifier, () =>
        {
            Server.Find("leaderboards", leaderboardId);
            return Server.data["scores"][leaderboardId]?.AsObject().Remove(Server.LocalUser) == true
                ? true : throw new Server.Refusal("The user has no score on " + leaderboardId);
        });

        public void loadIcon(string receiver, string identifier, string leaderboardId) =>
            Server.Answer(receiver, identifier, () =>
            {
                Server.Find("leaderboards", leaderboardId);
                return Server.Keep("icon.png");
            });

        public byte[] getIcon(string uuid) => Server.Fetch(uuid);
    }

    public class AchievementPlugin
    {
        public static AchievementPlugin getInstance() => new AchievementPlugin();

        public void loadAchievements(string receiver, string identifier, int startIndex, int count) =>
            Server.Answer(receiver, identifier, () => Achievements(startIndex, count));

        public void loadAchievementDescriptions(string receiver, string identifier, int startIndex, int count) =>
            Server.Answer(receiver, identifier, () => Achievements(startIndex, count));

        public void unlock(string receiver, string identifier, string achievementId) =>
            Server.Answer(receiver, identifier, () => Server.Find("achievements", achievementId)["completed"] = true);

        public void @lock(string receiver, string identifier, string achievementId) =>
            Server.Answer(receiver, identifier, () => Server.Find("achievements", achievementId)["completed"] = false);

        public void loadIcon(string receiver, string identifier, string achievementId, bool completed) =>
            Server.Answer(receiver, identifier, () =>
            {
                Server.Find("achievements", achievementId);
                return Server.Keep("icon.png");
            });

        public byte[] getIcon(string uuid) => Server.Fetch(uuid);

        private static JsonArray Achievements(int startIndex, int count) =>
            new JsonArray(Server.Page(Server.data["achievements"].AsArray(), startIndex, count).Select(a =>
            {
                var achievement = a.DeepClone();
                achievement["percentCompleted"] = (bool)a["completed"] ? 100.0 : 0.0;
                return achievement;
            }).ToArray());
    }

    public class FriendCodePlugin
    {
        private static readonly Dictionary<string, Func<DateTime, int, DateTime>> units = new Dictionary<string, Func<DateTime, int, DateTime>>
        {
            ["sec"] = (t, n) => t.AddSeconds(n),
            ["min"] = (t, n) => t.AddMinutes(n),
            ["hour"] = (t, n) => t.AddHours(n),
            ["day"] = (t, n) => t.AddDays(n),
            ["week"] = (t, n) => t.AddDays(7 * n),
            ["month"] = (t, n) => t.AddMonths(n),
            ["year"] = (t, n) => t.AddYears(n),
        };

        public static FriendCodePlugin getInstance() => new FriendCodePlugin();

        private static JsonArray codes => Server.data["codes"].AsArray();

        private static JsonNode myCode => codes.FirstOrDefault(c => (string)c["owner"] == Server.LocalUser);

        /// <summary>Makes a new code for the local user, in place of any earlier one: "unlimited", or a unit and a value ("day 3").</summary>
        public void requestCode(string receiver, string identifier, string expireTime) => Server.Answer(receiver, identifier, () =>
        {
            string expires = "unlimited";
            if (expireTime != "unlimited")
            {
                var parts = expireTime.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length != 2 || !units.ContainsKey(parts[0]) || !int.TryParse(parts[1], out int value))
                    throw new Server.Refusal("Invalid expire time: " + expireTime);
                expires = units[parts[0]](DateTime.UtcNow, value).ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture);
            }
            codes.Remove(myCode);
            var code = new JsonObject { ["code"] = Server.NewSecret().Substring(0, 8).ToUpperInvariant(), ["expireTime"] = expires, ["owner"] = Server.LocalUser };
            codes.Add(code);
            return code.DeepClone();
        });

        public void loadCode(string receiver, string identifier) =>
            Server.Answer(receiver, identifier, () => myCode?.DeepClone() ?? throw new Server.Refusal("The user has no friend code"));

        /// <summary>Makes the local user a friend of the code's owner, unless the code is unknown or expired.</summary>
        public void verifyCode(string receiver, string identifier, string code) => Server.Answer(receiver, identifier, () =>
        {
            var found = codes.FirstOrDefault(c => (string)c["code"] == code) ?? throw new Server.Refusal("Invalid code: " + code);
            string expires = (string)found["expireTime"];
            if (expires != "unlimited" && DateTime.Parse(expires, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal) < DateTime.UtcNow)
                throw new Server.Refusal("Expired code: " + code);
            var friends = Server.Ids("codeFriends", (string)found["owner"]);
            if (!friends.Any(f => (string)f == Server.LocalUser))
                friends.Add(Server.LocalUser);
            Server.data["codeOwners"][Server.LocalUser] = (string)found["owner"];
            return true;
        });

        public void loadFriends(string receiver, string identifier, int startIndex, int pageSize) =>
            Server.Answer(receiver, identifier, () => Server.Array(Server.Page(Server.Ids("codeFriends", Server.LocalUser), startIndex, pageSize)));

        public void loadOwner(string receiver, string identifier) =>
            Server.Answer(receiver, identifier, () => (string)Server.data["codeOwners"][Server.LocalUser] ?? throw new Server.Refusal("The user has verified no friend code"));

        public void deleteCode(string receiver, string identifier) =>
            Server.Answer(receiver, identifier, () => codes.Remove(myCode) ? true : throw new Server.Refusal("The user has no friend code"));
    }

    public class ModeratedTextPlugin
    {
        public static ModeratedTextPlugin getInstance() => new ModeratedTextPlugin();

        private static JsonObject texts => Server.data["texts"].AsObject();

        private static JsonNode Text(string textId)
        {
            var text = texts[textId]?.DeepClone() ?? throw new Server.Refusal("Text not found: " + textId);
            text["textId"] = textId;
            return text;
        }

        public void create(string receiver, string identifier, string text) => Server.Answer(receiver, identifier, () =>
        {
            string textId = (++Server.lastTextId).ToString();
            texts[textId] = new JsonObject { ["appId"] = (string)Server.data["appId"], ["authorId"] = Server.LocalUser, ["content"] = text, ["status"] = 0 };
            return new JsonArray(Text(textId));
        });

        public void load(string receiver, string identifier, string[] ids) =>
            Server.Answer(receiver, identifier, () => new JsonArray(ids.Select(Text).ToArray()));

        public void update(string receiver, string identifier, string textId, string text) =>
            Server.Answer(receiver, identifier, () =>
            {
                Text(textId);
                return texts[textId]["content"] = text;
            });

        public void delete(string receiver, string identifier, string textId) =>
            Server.Answer(receiver, identifier, () => texts.Remove(textId) ? true : throw new Server.Refusal("Text not found: " + textId));
    }
}
