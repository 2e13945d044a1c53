/*
 * Calls the Jalsato SDK's static APIs and its social-platform adapter directly, without scenes,
 * and checks what each call passes to its callbacks. The constructor logs in before every test, so
 * calls run as user 20000001 unless a test logs out. Most tests gather callback output in a list
 * and compare the whole sequence. The asserts right after each call rely on its callback having
 * already run, so a callback that runs later would leave values null or lists short.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Jalsato;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

public class SdkTests : Fresh
{
    /// <summary>
    /// Logging in before each test gives calls an authorized user; the failure test logs out
    /// partway to reach the unauthorized paths.
    /// </summary>
    public SdkTests() => Authorizer.Login(null);

    /// <summary>
    /// Returns whatever the load callback stored, so the result is null if the callback has not run
    /// by the time the method returns.
    /// </summary>
    private static Achievement[] Achievements()
    {
        Achievement[] loaded = null;
        Achievement.LoadAchievements(all => loaded = all.Cast<Achievement>().ToArray());
        return loaded;
    }

    [Fact]
    public void Achievements_load_report_progress_describe_and_load_icons()
    {
        var podium = Achievements().Single(a => a.id == "5002");
        Assert.Equal("Podium", podium.achievementDescription.title);
        Assert.False(podium.completed);

        var reported = new List<bool>();
        // Reporting 100 percent marks the stored achievement completed, as a fresh load confirms.
        podium.percentCompleted = 100;
        podium.ReportProgress(reported.Add);
        Assert.True(Achievements().Single(a => a.id == "5002").completed);
        // Lowering to 40 is still acknowledged with true, yet the local object is no longer
        // completed and a fresh load shows 0 percent.
        podium.percentCompleted = 40;
        podium.ReportProgress(reported.Add);
        Assert.Equal(new[] { true, true }, reported);
        Assert.False(podium.completed);
        Assert.Equal(0, Achievements().Single(a => a.id == "5002").percentCompleted);

        AchievementDescription first = null;
        AchievementDescription.LoadAchievementDescriptions(all => first = (AchievementDescription)all[0]);
        // The first description loaded is 5001, worth 10 points.
        Assert.Equal(("5001", "You finished a race.", 10), (first.id, first.achievedDescription, first.points));
        bool? icon = null;
        first.LoadIcon(ok => icon = ok);
        Assert.True(icon);
        Assert.Equal(64, first.image.width);
    }

    [Fact]
    public void Friend_codes_are_requested_verified_and_deleted()
    {
        Code made = null, loaded = null;
        // The code made with the "day 3" expiry must match the one loaded afterwards, and its
        // expiry must not be "unlimited".
        FriendCode.RequestCode("day 3", code => made = code, null);
        FriendCode.LoadCode(code => loaded = code, null);
        Assert.Equal(made.code, loaded.code);
        Assert.NotEqual("unlimited", made.expireTime);

        var results = new List<string>();
        FriendCode.VerifyCode("QX7K2M9P", ok => results.Add("verified " + ok), results.Add);
        FriendCode.LoadFriends(1, FriendCode.MaxFriendCount, ids => results.Add("friends " + string.Join(",", ids)), results.Add);
        FriendCode.LoadOwner(owner => results.Add("owner " + owner), results.Add);
        FriendCode.DeleteCode(ok => results.Add("deleted " + ok), results.Add);
        FriendCode.LoadCode(code => results.Add("code " + code.code), results.Add);
        // After DeleteCode, LoadCode reaches its failure callback with "The user has no friend
        // code" instead of a code.
        Assert.Equal(new[] { "verified True", "friends 20000005", "owner 20000002", "deleted True", "The user has no friend code" }, results);
    }

    [Fact]
    public void Moderated_texts_are_created_loaded_updated_and_deleted()
    {
        ModeratedText text = null;
        ModeratedText.Create("Fastest lap!", created => text = created, null);
        // A new text takes the logged-in user as author and starts with status None.
        Assert.Equal(("20000001", "Fastest lap!", ModerationStatus.None), (text.authorId, text.content, text.status));

        var results = new List<string>();
        text.Update("Fastest lap on every track!", ok => results.Add("updated " + ok), results.Add);
        ModeratedText.Load(new[] { text.textId }, texts => results.Add(texts[0].content), results.Add);
        text.Delete(ok => results.Add("deleted " + ok), results.Add);
        ModeratedText.Load(new[] { text.textId }, texts => results.Add(texts[0].content), results.Add);
        // After Delete, the same ID no longer loads, and the failure message names it.
        Assert.Equal(new[] { "updated True", "Fastest lap on every track!", "deleted True", "Text not found: " + text.textId }, results);
    }

    [Fact]
    public void A_local_notification_fires_after_its_interval_unless_cancelled()
    {
        var fired = new List<string>();
        // Builds a notification table: the given ID, a 2-second interval and "reminder" plus the
        // ID as the parameter handed to the callback.
        Hashtable Notification(int id) => new Hashtable { ["notifyId"] = id, ["title"] = "Race", ["interval"] = 2, ["callbackParam"] = "reminder" + id };
        Assert.True(LocalNotification.Set(Notification(1), param => fired.Add(param + " at " + Time.time.ToString("0.0"))));
        Assert.True(LocalNotification.Set(Notification(2), fired.Add));
        // The first cancel removes notification 2; the second finds nothing and returns false.
        Assert.True(LocalNotification.Cancel(2));
        Assert.False(LocalNotification.Cancel(2));

        // Frames are stepped until just before 1.9 s to show that nothing fires early, then to 3
        // s. Only notification 1 fires, at Time.time 2.0, matching its interval.
        while (Time.time < 1.9f)
            Player.Frame();
        Assert.Empty(fired);
        while (Time.time < 3)
            Player.Frame();
        Assert.Equal(new[] { "reminder1 at 2.0" }, fired);
    }

    [Fact]
    public void A_payment_item_sets_its_java_object()
    {
        var item = new PaymentItem("boost", "Turbo boost", 120, 2, "http://shop.example/boost.png", "Doubles the top speed");
        // The C# ToString includes the unit price, while the Java object's toString is checked
        // separately.
        Assert.Contains("unitPrice=120", item.ToString());
        Assert.Equal("PaymentItem[boost Turbo boost 120 x 2 imageUrl=http://shop.example/boost.png description=Doubles the top speed]", item.jo.Call<string>("toString"));
        item.description = null;
        // Clearing the description on the C# side changes the Java object's text, leaving an empty
        // description.
        Assert.EndsWith("description=]", item.jo.Call<string>("toString"));
    }

    [Fact]
    public void The_social_platform_works_through_the_sdk()
    {
        var platform = SocialPlatform.GetInstance();
        // GetInstance also installs the platform as Social.Active.
        Assert.Same(platform, Social.Active);
        User authenticated = null;
        platform.Authenticate(user => authenticated = user);
        Assert.True(authenticated.authenticated);
        var me = (User)platform.localUser;
        Assert.Equal("asphalt_ace", me.nickname);

        var results = new List<string>();
        platform.LoadUser("20000002", user => results.Add(user.nickname), results.Add);
        platform.LoadFriends(me, ok => results.Add("friends " + me.friends.Length));
        platform.ReportScore(26000, "10001499", ok => results.Add("reported " + ok));
        // The reported 26000 lands second, behind drift_queen's 31,250, in the first two formatted
        // scores.
        platform.LoadScores("10001499", scores => results.Add(string.Join(",", scores.Take(2).Select(s => s.userID + " " + s.formattedValue))));
        platform.ReportProgress("5003", 100, ok => results.Add("progress " + ok));
        // Progress on an unknown ID such as 9999 reports false, while 5003 succeeds and raises the
        // completed count to 2.
        platform.ReportProgress("9999", 100, ok => results.Add("progress " + ok));
        platform.LoadAchievements(all => results.Add(all.Cast<Achievement>().Count(a => a.completed) + " completed"));
        platform.LoadAchievementDescriptions(all => results.Add(all.Length + " descriptions"));
        Assert.Equal(new[] { "drift_queen", "friends 4", "reported True", "drift_queen 31,250,asphalt_ace 26,000", "progress True", "progress False", "2 completed", "3 descriptions" }, results);

        ILeaderboard board = null;
        // Loads one board starting at index 1, and the scores below are loaded through it.
        Jalsato.Leaderboard.LoadLeaderboards(1, 1, boards => board = boards[0]);
        bool? loaded = null;
        platform.LoadScores(board, ok => loaded = ok);
        Assert.True(loaded);
        // Loading is over once the callback has run, and the local user's 26000 score ranks 2nd on
        // that board.
        Assert.False(platform.GetLoading(board));
        Assert.Equal(2, ((Score)((Jalsato.Leaderboard)board).localUserScore).rank);

        platform.ShowAchievementsUI();
        platform.ShowLeaderboardUI();
        // The achievements UI opens the dashboard with KeyMode 4 and the leaderboard UI with
        // KeyMode 2.
        Assert.Contains("dashboard shown: {\"KeyMode\":\"4\"}", Log);
        Assert.Contains("dashboard shown: {\"KeyMode\":\"2\"}", Log);
    }

    [Fact]
    public void Bad_start_index_or_count_is_refused_before_the_plugin_is_called()
    {
        var results = new List<object>();
        // A start index or count of 0 is refused before the plugin call, as the log check shows:
        // achievement loads return null, and friend loads reach their failure callbacks with the
        // argument named.
        Achievement.LoadAchievements(0, 10, results.Add);
        Achievement.LoadAchievements(1, 0, results.Add);
        AchievementDescription.LoadAchievementDescriptions(1, 0, results.Add);
        FriendCode.LoadFriends(0, 10, null, results.Add);
        FriendCode.LoadFriends(1, 0, null, results.Add);
        Assert.Equal(new object[] { null, null, null, "Invalid argument: startIndex must be larger than 0", "Invalid argument: pageSize must be larger than 0" }, results);
        Assert.DoesNotContain("LoadAchievements", Log);
    }

    [Fact]
    public void Failures_reach_the_failure_callbacks_with_the_message()
    {
        var results = new List<string>();
        FriendCode.VerifyCode("OLD4CODE", null, results.Add);
        FriendCode.VerifyCode("NOSUCH", null, results.Add);
        FriendCode.RequestCode("fortnight 2", null, results.Add);
        Authorizer.Upgrade(User.UserGrade.G2, null, results.Add);
        // The first upgrade has no success callback and the second fails because the user is
        // already grade 2, so only one upgrade message is expected.
        Authorizer.Upgrade(User.UserGrade.G2, null, results.Add);
        User.LoadUser("404", null, results.Add);
        // Scores for an unknown board ID come back as null rather than as an empty list.
        Jalsato.Leaderboard.LoadScores("404", UserScope.Global, TimeScope.AllTime, 1, 5, scores => results.Add(scores == null ? "no scores" : "scores"));
        // After logout, reporting a score yields false, loading friends fails with "Not
        // authorized", and no access token remains.
        Authorizer.Logout(null);
        new Score("10001499", 100).ReportScore(ok => results.Add("reported " + ok));
        User.LoadFriends("20000001", 1, 10, null, results.Add);
        Assert.Equal(new[] { "Expired code: OLD4CODE", "Invalid code: NOSUCH", "Invalid expire time: fortnight 2", "The user is already grade 2",
            "User not found: 404", "no scores", "reported False", "Not authorized" }, results);
        Assert.Null(Authorizer.GetOAuthAccessToken());
    }

    [Fact]
    public void Json_decodes_to_the_shapes_the_sdk_casts_to_and_encodes_back()
    {
        // Objects decode to Hashtable, arrays to ArrayList, numbers to double such as 1.5, and
        // JSON null to null.
        var table = (Hashtable)MiniJSON.JsonDecode("{\"a\":[1.5,\"x\",true,null,{}],\"b\":\"日本\"}");
        Assert.Equal(new object[] { 1.5, "x", true, null }, ((ArrayList)table["a"]).ToArray().Take(4));
        Assert.IsType<Hashtable>(((ArrayList)table["a"])[4]);
        // Encoding and decoding again keeps the non-ASCII string and all 5 array elements.
        var again = (Hashtable)MiniJSON.JsonDecode(MiniJSON.JsonEncode(table));
        Assert.Equal(("日本", 5), (again["b"], ((ArrayList)again["a"]).Count));
        Assert.Equal("[3,\"日本\",false,null]", MiniJSON.JsonEncode(new ArrayList { 3, "日本", false, null }));
        // Malformed or null input decodes to null rather than throwing.
        Assert.Null(MiniJSON.JsonDecode("{broken"));
        Assert.Null(MiniJSON.JsonDecode(null));

        // DeserializeList needs a top-level array. Each object element becomes a Score, with
        // nickname read into userID and value as a long, and a non-object element such as 3
        // becomes null.
        Assert.Null(Score.DeserializeList("{\"value\":1}"));
        var scores = Score.DeserializeList("[{\"value\":7,\"nickname\":\"n\",\"rank\":2},3]");
        Assert.Equal((7L, "n", 2), (scores[0].value, scores[0].userID, scores[0].rank));
        Assert.Null(scores[1]);
        Assert.Null(User.Deserialize("[]"));
    }

    [Fact]
    public void Signed_requests_send_get_parameters_in_the_url_and_post_ones_as_name_values()
    {
        var results = new List<string>();
        // Both GET and the lowercase post, given startIndex 2 and count 2, return the same second
        // page, so the method's case does not change the result.
        var parameters = new Dictionary<string, string> { ["note"] = "R&D #1", ["startIndex"] = "2", ["count"] = "2", ["fields"] = "nickname" };
        foreach (var method in new[] { "GET", "post" })
            Platform.SignRequest("http://platform.example/api/rest/people/20000001/@friends", method, parameters,
                (code, headers, body) => results.Add(code + " " + body), (code, headers, body) => results.Add("failed " + code));
        // Without parameters, the default page is returned, and the callback sums the key counts
        // of every entry into the expected total.
        Platform.SignRequest("http://platform.example/api/rest/people/20000001/@friends", "GET", null,
            (code, headers, body) => results.Add(code + " " + ((ArrayList)((Hashtable)MiniJSON.JsonDecode(body))["entry"]).Cast<Hashtable>().Sum(e => e.Count)), null);
        // A non-API URL comes back as a 404 through the failure callback, along with its headers
        // and body.
        Platform.SignRequest("http://platform.example/hoge.png", "GET", null, null, (code, headers, body) => results.Add(code + " " + headers["Content-Type"] + " " + body));
        string page = "{\"startIndex\":2,\"itemsPerPage\":2,\"totalResults\":4,\"entry\":[{\"nickname\":\"pit_stop\"},{\"nickname\":\"green_flag\"}]}";
        Assert.Equal(new[] { "200 " + page, "200 " + page, "200 68", "404 text/plain Not Found" }, results);
    }
}
