// Stand-in for the platform's server and the device behind the SDK's Android plugin (stubs/Android): one
// in-memory state seeded from platform.json, and the way results go back to the SDK, as the Java side
// does it: a message to the receiver's GameObject by name.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

namespace net.jalsato.asdk.unity
{
    public static class Server
    {
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        internal static readonly Dictionary<string, object> kept = new Dictionary<string, object>();
        internal static JsonObject data;
        internal static bool authorized;
        internal static string token, secret;
        internal static int badge, lastTextId;

        static Server() => Reset();

        /// <summary>Sets the platform back to its seed: logged out, nothing reported, no codes or texts made.</summary>
        public static void Reset()
        {
            data = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Android", "platform.json"))).AsObject();
            authorized = false;
            token = secret = null;
            badge = lastTextId = 0;
            kept.Clear();
        }

        internal static string LocalUser => (string)data["localUser"];

        internal class Refusal : Exception
        {
            public Refusal(string message) : base(message)
            {
            }
        }

        /// <summary>Does the server's work for a logged-in user and sends its result, or the refusal, to the receiver.</summary>
        internal static void Answer(string receiver, string identifier, Func<JsonNode> work)
        {
            JsonNode result;
            try
            {
                if (!authorized)
                    throw new Refusal("Not authorized");
                result = work();
            }
            catch (Refusal e)
            {
                Reply(receiver, identifier, false, e.Message);
                return;
            }
            Reply(receiver, identifier, true, result);
        }

        internal static void Reply(string receiver, string identifier, bool success, JsonNode result) =>
            GameObject.Find(receiver).SendMessage(success ? "OnSuccess" : "OnFailure", identifier + "|" + Json(result));

        internal static string Json(JsonNode node) => node?.ToJsonString(options) ?? "null";

        internal static JsonObject User(string id)
        {
            var user = data["users"][id]?.DeepClone().AsObject() ?? throw new Refusal("User not found: " + id);
            user["id"] = id;
            return user;
        }

        /// <summary>The list of ids that a table (friends, ignored, codeFriends) holds for a known user, made when missing.</summary>
        internal static JsonArray Ids(string table, string userId)
        {
            User(userId);
            return (data[table][userId] ??= new JsonArray()).AsArray();
        }

        internal static IEnumerable<T> Page<T>(IEnumerable<T> items, int startIndex, int count) => items.Skip(Math.Max(startIndex, 1) - 1).Take(count);

        internal static JsonArray Array(IEnumerable<JsonNode> items) => new JsonArray(items.Select(i => i.DeepClone()).ToArray());

        internal static JsonNode Find(string table, string id) =>
            data[table].AsArray().FirstOrDefault(n => (string)n["id"] == id) ?? throw new Refusal("Not found: " + id);

        /// <summary>Keeps a file's bytes (an icon, a thumbnail) under a new uuid for the SDK to fetch.</summary>
        internal static string Keep(string file)
        {
            string uuid = Guid.NewGuid().ToString();
            kept[uuid] = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Android", file));
            return uuid;
        }

        internal static byte[] Fetch(string uuid) => kept.Remove(uuid, out var bytes) ? (byte[])bytes : null;

        internal static string NewSecret() => Convert.ToHexString(Guid.NewGuid().ToByteArray()).ToLowerInvariant();

        /// <summary>A board's scores, best first by the board's order, each with its rank and formatted value.</summary>
        internal static List<JsonObject> Ranking(string boardId)
        {
            var board = Find("leaderboards", boardId);
            var scores = (data["scores"][boardId] ??= new JsonObject()).AsObject().Select(p => (user: p.Key, value: (long)p.Value));
            scores = (string)board["order"] == "asc" ? scores.OrderBy(s => s.value) : scores.OrderByDescending(s => s.value);
            return scores.Select((s, i) => new JsonObject
            {
                ["leaderboardID"] = boardId,
                ["value"] = s.value,
                ["formattedvalue"] = Format((string)board["format"], s.value),
                ["nickname"] = (string)data["users"][s.user]["nickname"],
                ["rank"] = i + 1,
                ["user"] = s.user,
            }).ToList();
        }

        private static string Format(string format, long value)
        {
            if (format == "number")
                return value.ToString("N0", CultureInfo.InvariantCulture);
            var time = TimeSpan.FromSeconds(value * (format == "hours" ? 3600 : format == "minutes" ? 60 : 1));
            return (int)time.TotalHours + ":" + time.Minutes.ToString("00") + ":" + time.Seconds.ToString("00");
        }
    }
}
