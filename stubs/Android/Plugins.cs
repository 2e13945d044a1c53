// Stand-in for the SDK's Android plugin (stubs/Android): the Java classes that the SDK calls, as .NET
// classes under the same names, with only the methods it calls. Each does its work on the platform
// stand-in's state (Server); what the device would show is logged.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using UnityEngine;

namespace net.jalsato.asdk.unity
{
    public class JalsatoPlatformPlugin
    {
        public static JalsatoPlatformPlugin getInstance() => new JalsatoPlatformPlugin();

        public string getSdkVersion() => (string)Server.data["sdkVersion"];

        public string getSdkBuild() => (string)Server.data["sdkBuild"];

        public string getLocalUser() => Server.Json(LocalUser());

        internal static JsonObject LocalUser()
        {
            var user = Server.User(Server.LocalUser);
            user["authenticated"] = Server.authorized;
            return user;
        }

        public string getPlatformArgs() => Server.Json(Server.data["args"]);

        public int getBadgeValue() => Server.badge;

        /// <summary>Fetches the badge value from the server and hands it to the SDK's receiver.</summary>
        public void updateBadgeValue()
        {
            Server.badge = (int)Server.data["badge"];
            GameObject.Find("JalsatoReceiver").SendMessage("OnBadgeCount", Server.badge.ToString());
        }

        /// <summary>Answers a signed request: the people/{id}/@friends path from the platform's data, anything else 404.</summary>
        public void signRequest(string receiver, string identifier, string url, string method, string nameValuesJson)
        {
            var uri = new Uri(url);
            var parameters = method.ToUpper() == "GET"
                ? uri.Query.TrimStart('?').Split('&', StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split('=', 2))
                    .ToDictionary(p => Uri.UnescapeDataString(p[0]), p => Uri.UnescapeDataString(p.Length > 1 ? p[1] : ""))
                : JsonNode.Parse(nameValuesJson).AsObject().ToDictionary(p => p.Key, p => (string)p.Value);
            var path = Regex.Match(uri.AbsolutePath, "^/api/rest/people/([^/]+)/@friends$");
            int code = 404;
            string body = "Not Found";
            if (!Server.authorized)
            {
                code = 401;
                body = "Unauthorized";
            }
            else if (path.Success && Server.data["users"][path.Groups[1].Value] != null)
            {
                var friends = Server.Ids("friends", path.Groups[1].Value);
                int startIndex = parameters.TryGetValue("startIndex", out var s) ? int.Parse(s) : 1;
                int count = parameters.TryGetValue("count", out var c) ? int.Parse(c) : friends.Count;
                var fields = parameters.TryGetValue("fields", out var f) ? f.Split(',') : null;
                var entry = Server.Page(friends, startIndex, count).Select(id => Server.User((string)id))
                    .Select(u => new JsonObject(u.Where(p => fields == null || fields.Contains(p.Key)).Select(p => KeyValuePair.Create(p.Key, p.Value.DeepClone()))));
                code = 200;
                body = Server.Json(new JsonObject
                {
                    ["startIndex"] = startIndex,
                    ["itemsPerPage"] = count,
                    ["totalResults"] = friends.Count,
                    ["entry"] = new JsonArray(entry.ToArray()),
                });
            }
            string guid = Guid.NewGuid().ToString();
            Server.kept[guid] = body;
            var result = new JsonObject
            {
                ["responseCode"] = code,
                ["headers"] = new JsonObject { ["Content-Type"] = code == 200 ? "application/json" : "text/plain" },
                ["guid"] = guid,
            };
            Server.Reply(receiver, identifier, code == 200, Server.Json(result));
        }

        public string getResponse(string guid) => Server.kept.Remove(guid, out var body) ? (string)body : null;
    }

    public class JalsatoPlatformSettingsPlugin
    {
        public static JalsatoPlatformSettingsPlugin getInstance() => new JalsatoPlatformSettingsPlugin();

        private static JsonNode settings => Server.data["settings"];

        public bool getNotificationEnabled() => (bool)settings["notification"];

        public void setNotificationEnabled(bool isEnabled) => settings["notification"] = isEnabled;

        public bool getLocalNotificationEnabled() => (bool)settings["localNotification"];

        public void setLocalNotificationEnabled(bool isEnabled) => settings["localNotification"] = isEnabled;

        public bool isNotificationsAtScreenBottom() => (bool)settings["screenBottom"];

        public void setNotificationsAtScreenBottom(bool isEnabled) => settings["screenBottom"] = isEnabled;
    }

    public class AuthorizerPlugin
    {
        public static AuthorizerPlugin getInstance() => new AuthorizerPlugin();

        public bool isAuthorized() => Server.authorized;

        /// <summary>Logs the local user in with a fresh OAuth token and secret.</summary>
        public void login(string receiver, string identifier)
        {
            Server.authorized = true;
            Server.token = Server.NewSecret();
            Server.secret = Server.NewSecret();
            Server.Reply(receiver, identifier, true, JalsatoPlatformPlugin.LocalUser());
        }

        public void logout(string receiver, string identifier)
        {
            Server.authorized = false;
            Server.token = Server.secret = null;
            Server.Reply(receiver, identifier, true, JalsatoPlatformPlugin.LocalUser());
        }

        public void upgrade(string receiver, string identifier, int grade) => Server.Answer(receiver, identifier, () =>
        {
            var user = Server.data["users"][Server.LocalUser];
            if ((int)user["userGrade"] >= grade)
                throw new Server.Refusal("The user is already grade " + (int)user["userGrade"]);
            user["userGrade"] = grade;
            return "Upgraded to grade " + grade;
        });

        public string getOAuthAccessToken() => Server.token;

        public string getOAuthAccessTokenSecret() => Server.secret;
    }

    public class UserPlugin
    {
        private static readonly string[] sizes = { "small", "standard", "large", "huge" };

        public static UserPlugin getInstance() => new UserPlugin();

        public void loadUser(string receiver, string identifier, string userId) =>
            Server.Answer(receiver, identifier, () => Server.User(userId));

        public void loadFriends(string receiver, string identifier, string userId, int startIndex, int count) =>
            Server.Answer(receiver, identifier, () => new JsonArray(Server.Page(Server.Ids("friends", userId), startIndex, count)
                .Select(id => (JsonNode)Server.User((string)id)).ToArray()));

        public void loadThumbnail(string receiver, string identifier, string userId, int size) =>
            Server.Answer(receiver, identifier, () =>
            {
                Server.User(userId);
                return size >= 0 && size < sizes.Length ? Server.Keep("thumbnail_" + sizes[size] + ".png") : throw new Server.Refusal("Invalid image size: " + size);
            });

        public byte[] getThumbnail(string uuid) => Server.Fetch(uuid);

        public void loadIgnoredUserIds(string receiver, string identifier, string userId) =>
            Server.Answer(receiver, identifier, () => Server.Array(Server.Ids("ignored", userId)));

        public void isIgnoringUser(string receiver, string identifier, string userId, string targetUserId) =>
            Server.Answer(receiver, identifier, () => Server.Ids("ignored", userId).Any(id => (string)id == targetUserId));
    }

    public class DashboardPlugin
    {
        public static DashboardPlugin getInstance() => new DashboardPlugin();

        public void launch(string parameters) => Debug.Log("[device] dashboard shown: " + parameters);
    }

    public class NotificationBoardPlugin
    {
        public static NotificationBoardPlugin getInstance() => new NotificationBoardPlugin();

        public void launchAppList() => Debug.Log("[device] game notification board shown");

        public void launchSnsList() => Debug.Log("[device] SNS notification board shown");
    }

    public class LocalNotificationPlugin
    {
        private static Alarm alarm;

        public static LocalNotificationPlugin getInstance() => new LocalNotificationPlugin();

        /// <summary>Sets a notification that fires once interval seconds of the engine's clock have passed.</summary>
        public bool set(string receiver, string identifier, int notifyId, string title, string message, string barTitle, int interval, string callbackParam)
        {
            if (alarm == null)
            {
                var go = new GameObject("LocalNotificationAlarm");
                UnityEngine.Object.DontDestroyOnLoad(go);
                alarm = go.AddComponent<Alarm>();
            }
            alarm.pending[notifyId] = (Time.time + interval, receiver, identifier, title + ": " + message, callbackParam);
            return true;
        }

        public bool cancel(int notifyId) => alarm != null && alarm.pending.Remove(notifyId);

        /// <summary>The device's alarm: shows each due notification and hands its callback parameter to the SDK.</summary>
        public class Alarm : MonoBehaviour
        {
            internal readonly Dictionary<int, (float at, string receiver, string identifier, string text, string callbackParam)> pending =
                new Dictionary<int, (float, string, string, string, string)>();

            private void Update()
            {
                foreach (var (id, n) in pending.Where(p => Time.time >= p.Value.at).ToList())
                {
                    pending.Remove(id);
                    Debug.Log("[device] notification " + id + " shown: " + n.text);
                    Server.Reply(n.receiver, n.identifier, true, n.callbackParam);
                }
            }
        }
    }
}
