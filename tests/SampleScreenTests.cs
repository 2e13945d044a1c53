/*
 * Drives the sample scenes by scene name and button label, and checks the text each click returns,
 * the log lines and the scene the player ends in. Each test starts a scene and clicks through its
 * buttons in order, and most end with Back to confirm the return to MainScene. Many checks depend
 * on an earlier click in the same test, such as a login, a badge value or a setting, so reordering
 * steps changes what is read back.
 */
using Jalsato;
using UnityEngine;
using Xunit;

public class SampleScreenTests : Fresh
{
    [Fact]
    public void Main_scene_logs_in_loads_the_samples_and_shows_the_request_attribute()
    {
        // Starting MainScene alone leaves the authorizer logged in, as the next assert shows, so
        // later requests in this test run as a signed-in user.
        host.Start("MainScene");
        Assert.True(Authorizer.IsAuthorized());
        string attribute = Click("Load Request Attribute");
        Assert.StartsWith("Request Attribute json=\n{\n", attribute);
        Assert.Contains("\"campaign\":\"spring\"", attribute);
        Assert.Contains("\"referrer\":\"20000002\"", attribute);
        // The attribute text keeps the campaign and referrer entries but must carry neither a url
        // nor a launchedBy key.
        Assert.DoesNotContain("url", attribute);
        Assert.DoesNotContain("launchedBy", attribute);

        // AchievementScene cannot be loaded, so this click leaves the player on MainScene and only
        // logs an error.
        host.Do("click Achievement");
        Assert.Equal("MainScene", Player.scene);
        Assert.Contains("error: Level 'AchievementScene' (-1) couldn't be loaded", Log);
        // Each label names a scene that is the label plus "Scene"; e.g. clicking "User" must reach
        // UserScene, and Back must return to MainScene before the next label is tried.
        foreach (var scene in new[] { "Platform", "Authorizer", "User", "Leaderboard", "NotificationBoard" })
        {
            host.Do("click " + scene);
            Assert.Equal(scene + "Scene", Player.scene);
            host.Do("click Back");
            Assert.Equal("MainScene", Player.scene);
        }
    }

    [Fact]
    public void Platform_scene_shows_the_user_badge_versions_settings_and_signed_requests()
    {
        host.Start("MainScene");
        host.Do("click Platform");
        Assert.Equal("LocalUser : 20000001 asphalt_ace", Click("GetLocalUser"));
        // On this platform PostDeviceToken only logs a warning.
        host.Do("click PostDeviceToken");
        Assert.Contains("warning: This API is only available on iOS.", Log);
        Assert.Equal("Badge Value = 0", Click("Get Badge Values"));
        // Update sets the badge to 3 and the following Get reads the same 3, showing that the
        // value persists between clicks.
        Assert.Equal("Badge Value = 3", Click("Update Badge Values"));
        Assert.Equal("Badge Value = 3", Click("Get Badge Values"));
        Assert.Equal("SDK Version = 3.1.1", Click("SDK Ver."));
        Assert.Equal("SDK Revision = 2", Click("SDK Rev."));
        Assert.Equal("Bundled SDK Version = 3.2.0", Click("Bundled SDK Ver."));
        Assert.Equal("20140610", Click("Bundled SDK Bld."));

        // The digit in each Set label picks the setting: 1 is read back by Notif. Enabled?, 2 by
        // Is Notif. at Bottom? and 3 by Local Notif. Enabled?. The two setting-3 clicks show that
        // the later value replaces the earlier one.
        Assert.Equal("box", Click("Set False 1"));
        Assert.Equal("GetNotificationEnabled = False", Click("Notif. Enabled?"));
        Click("Set True 2");
        Assert.Equal("IsNotificationsAtScreenBottom = True", Click("Is Notif. at Bottom?"));
        Click("Set False 3");
        Assert.Equal("GetLocalNotificationEnabled = False", Click("Local Notif. Enabled?"));
        Click("Set True 3");
        Assert.Equal("GetLocalNotificationEnabled = True", Click("Local Notif. Enabled?"));

        string get = Click("SignRequest(GET)");
        // GET returns the first page of a four-entry friend list: startIndex 1, three items per
        // page.
        Assert.StartsWith("StatusCode: 200\nHeader: Content-Type application/json\nResult: {\"startIndex\":1,\"itemsPerPage\":3,\"totalResults\":4,", get);
        Assert.Contains("{\"nickname\":\"green_flag\",\"id\":\"20000004\"}]}", get);
        // The POST text must equal the GET text with a Success line inserted before StatusCode, so
        // both return the same status, header and body.
        Assert.Equal(get.Replace("StatusCode", "Success\nStatusCode"), Click("SignRequest(POST)"));
        // A 404 reply is reported with a leading Failure line, the plain-text content type and the
        // body.
        Assert.Equal("Failure\nStatusCode: 404\nHeader: Content-Type text/plain\nResult: Not Found", Click("SignRequest(GET:404)"));
        host.Do("click Back");
        Assert.Equal("MainScene", Player.scene);
    }

    [Fact]
    public void Authorizer_scene_logs_in_and_out_upgrades_and_shows_the_token()
    {
        host.Start("AuthorizerScene");
        Assert.Equal("Not Authorized", Click("Is Authorized?"));
        Assert.Equal("Login OK : User ID = 20000001", Click("Login"));
        Assert.Equal("Auhtorized", Click("Is Authorized?"));
        string token = Click("Get OAuthAccessToken");
        // The token is 32 lowercase hex characters, and the secret must be a different string.
        Assert.Matches("^[0-9a-f]{32}$", token);
        Assert.NotEqual(token, Click("Get OAuthAccessTokenSecret"));
        Assert.Equal("Upgrade OK : result = Upgraded to grade 2", Click("Upgrade to Grade2"));
        Assert.Equal("Logout OK : User ID = 20000001", Click("Logout"));
        // Logging out makes both User and Authorizer log their unauthenticated state before the
        // next check reads Not Authorized.
        Assert.Contains("log: User : Not Authenticated", Log);
        Assert.Contains("log: Authorizer : is not Authorized", Log);
        Assert.Equal("Not Authorized", Click("Is Authorized?"));
        host.Do("click Back");
        Assert.Equal("MainScene", Player.scene);
    }

    [Fact]
    public void User_scene_loads_thumbnails_the_user_friends_and_ignored_users()
    {
        host.Start("MainScene");
        host.Do("click User");
        host.Do("click HUGE");
        // After clicking HUGE, the last drawn controls must include a "grid*" control whose text
        // is HUGE.
        Assert.Contains(Player.lastPass, c => c.kind == "grid*" && c.text == "HUGE");
        host.Do("click Load Image(by ID, size)");
        // The selected size decides the image placed in the second box: HUGE gives 240x240, and
        // after SMALL the image loaded by User is 48x48.
        Assert.Equal("image 240x240", Boxes[1]);
        host.Do("click SMALL");
        host.Do("click LoadImage(by User)");
        Assert.Equal("image 48x48", Boxes[1]);
        string user = Click("Load user(by ID)");
        Assert.StartsWith("Nickname: asphalt_ace\nDisplayName: Asphalt Ace\nUserGrade: 1\nRegion: JP\n", user);
        Assert.EndsWith("Age: 24\nBlood Type: A\nHas this Appliaction: True\nUser Hash: 7f3a9c21\nUser Type: normal", user);
        // Loading friends by ID and by User object both find the same 4 friends, though each
        // button words its text differently.
        Assert.Equal("Friends Num = 4", Click("Load Friends (by ID)"));
        Assert.Equal("Friend Num: 4", Click("Load Friends (by User)"));
        Assert.Equal("20000006", Click("Load IgnoredUserIds(by ID)"));
        Assert.Equal("Ignoring", Click("Is IgnoringUser?(by ID)"));
        host.Do("click Back");
        Assert.Equal("MainScene", Player.scene);
    }

    [Fact]
    public void Leaderboard_scene_loads_boards_icons_and_scores_and_reports_and_deletes()
    {
        host.Start("MainScene");
        host.Do("click Leaderboard");
        // Loading lists four boards, IDs 10001499 to 10001502, one per line.
        Assert.Equal("ID : 10001499 Title : Race score\nID : 10001500 Title : Best lap\nID : 10001501 Title : Championship time\nID : 10001502 Title : Total driving time\n",
            Click("Load Leaderboards"));
        Assert.Equal("LoadIcon = True", Click("Load Icon"));
        Assert.Equal("image 64x64", Boxes[1]);
        // Each score appears raw and then formatted with thousands separators, e.g. 31250 becomes
        // 31,250.
        Assert.Equal("Counts: 5\nScores(point): drift_queen:31250 pit_stop:24800 slipstream:20130 green_flag:12600 horn_blaster:9700 \n" +
            "Formatted Scores(point): drift_queen:31,250 pit_stop:24,800 slipstream:20,130 green_flag:12,600 horn_blaster:9,700 ", Click("Load Scores(point):10001499"));

        Assert.Equal("ReportScore(point) = True", Click("Report Score(point:100):10001499"));
        Assert.Equal("ReportScore(seconds) = True", Click("Report Score(seconds:350)10001500"));
        // Second-based scores are formatted as h:mm:ss, so the reported 350 seconds shows as
        // 0:05:50 for asphalt_ace.
        Assert.EndsWith("slipstream:0:05:40 asphalt_ace:0:05:50 ", Click("Load Scores(seconds):10001500"));
        Assert.Equal("ReportScore(minutes) = True", Click("Report Score(minutes:450)10001501"));
        // 450 minutes is 7.5 hours, shown as 7:30:00 and ranked between the 8-hour and lower
        // entries.
        Assert.EndsWith("asphalt_ace:7:30:00 drift_queen:8:00:00 green_flag:8:35:00 ", Click("Load Scores(minutes):10001501"));
        Assert.Equal("ReportScore(hours) = True", Click("Report Score(hours:150)10001502"));
        // Hour scores are not wrapped into days, so 150 hours shows as 150:00:00.
        Assert.EndsWith("pit_stop:210:00:00 asphalt_ace:150:00:00 slipstream:95:00:00 ", Click("Load Scores(hours):10001502"));
        // The text shows the point score reported earlier on board 10001499: value 100, which
        // ranks 6th, below the five loaded scores.
        Assert.Equal("leaderboardID=10001499\nvalue=100\nformattedValue=100\nuserID=asphalt_ace\nrank=6\n", Click("Show My Score10001502"));

        Assert.Equal("DeleteScore: True", Click("Delete My Score"));
        // The first delete removes the score, so a second delete has nothing to remove and reports
        // False.
        Assert.Equal("DeleteScore: False", Click("Delete My Score"));
        host.Do("click Back");
        Assert.Equal("MainScene", Player.scene);
    }

    [Fact]
    public void Leaderboard_buttons_used_before_loading_the_boards_do_nothing_and_the_screen_goes_on()
    {
        host.Start("MainScene");
        host.Do("click Leaderboard");
        host.Do("click Load Icon");
        host.Do("click Delete My Score");
        Assert.DoesNotContain(Player.log, l => l.StartsWith("error:"));
        Assert.Contains("Back", Controls);
        Assert.Equal("ReportScore(point) = True", Click("Report Score(point:100):10001499"));
    }

    [Fact]
    public void Notification_board_scene_opens_both_boards()
    {
        host.Start("NotificationBoardScene");
        host.Do("click SNS");
        host.Do("click Game");
        // The SNS board and then the game board must log these three lines as one contiguous block
        // in this order.
        Assert.Contains("log: [device] SNS notification board shown\nlog: Jalsato.NotificationBoard#LaunchGame\nlog: [device] game notification board shown", Log);
        host.Do("click Back");
        Assert.Equal("MainScene", Player.scene);
    }
}
