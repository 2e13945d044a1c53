// The SDK as a library: achievements, friend codes, moderated texts, local notifications, a payment
// item and the SocialPlatform, each called in turn on the platform stand-in, printing what comes back.
using System;
using System.Collections;
using System.Linq;
using Jalsato;
using UnityEngine;

// Prints what the device showed and what the SDK warned of since the last call.
void Device()
{
    // Entries beginning "log: " print only when they carry the [device] tag; all other entries
    // print. Newlines are flattened so each entry takes one indented line.
    foreach (var line in Player.log.Where(l => !l.StartsWith("log: ") || l.Contains("[device]")))
        Console.WriteLine("  " + line.Replace("\n", " "));
    // Clearing the log means the next call shows only what happened after this one.
    Player.log.Clear();
}

Authorizer.Login(user => Console.WriteLine("Logged in as " + user.nickname));

Console.WriteLine("== Achievements ==");
Achievement.LoadAchievements(achievements =>
{
    foreach (Achievement achievement in achievements)
        Console.WriteLine($"{achievement.id} {achievement.achievementDescription.title}: {achievement.percentCompleted}%, completed {achievement.completed}");
    // The second achievement is used, so the load must return at least two.
    var podium = (Achievement)achievements[1];
    podium.percentCompleted = 100;
    podium.ReportProgress(ok => Console.WriteLine($"Progress 100 on {podium.id}: {ok}, completed {podium.completed}"));
    // Reporting 40 after 100 prints completed again, showing whether a lower report undoes
    // completion.
    podium.percentCompleted = 40;
    podium.ReportProgress(ok => Console.WriteLine($"Progress 40 on {podium.id}: {ok}, completed {podium.completed}"));
});
AchievementDescription.LoadAchievementDescriptions(descriptions =>
{
    var first = (AchievementDescription)descriptions[0];
    Console.Write(first);
    // The image size is read in the callback, after the icon has loaded.
    first.LoadIcon(ok => Console.WriteLine($"Icon loaded: {ok}, {first.image.width}x{first.image.height}"));
});
Device();

Console.WriteLine("== Friend codes ==");
// Console.WriteLine as a method group serves as the error callback and prints the error unchanged.
FriendCode.RequestCode("day 7", code => Console.WriteLine($"New code {code.code}, expires {code.expireTime}"), Console.WriteLine);
FriendCode.LoadCode(code => Console.WriteLine("My code: " + code.code), Console.WriteLine);
FriendCode.VerifyCode("QX7K2M9P", ok => Console.WriteLine("Verified QX7K2M9P: " + ok), Console.WriteLine);
// Unlike the calls above, this one labels its error callback, so a refusal of this code prints
// with its name.
FriendCode.VerifyCode("OLD4CODE", ok => Console.WriteLine("Verified OLD4CODE: " + ok), error => Console.WriteLine("OLD4CODE refused: " + error));
// Pages from index 1, with the count set to FriendCode.MaxFriendCount.
FriendCode.LoadFriends(1, FriendCode.MaxFriendCount, ids => Console.WriteLine("Friends by my code: " + string.Join(", ", ids)), Console.WriteLine);
FriendCode.LoadOwner(owner => Console.WriteLine("Owner of the code I verified: " + owner), Console.WriteLine);
FriendCode.DeleteCode(ok => Console.WriteLine("Deleted my code: " + ok), Console.WriteLine);
// The same load as before, now after DeleteCode, with its error labelled.
FriendCode.LoadCode(code => Console.WriteLine("My code: " + code.code), error => Console.WriteLine("After deleting: " + error));
Device();

Console.WriteLine("== Moderated texts ==");
ModeratedText.Create("Fastest lap on the India track!", text =>
{
    Console.Write(text);
    text.Update("Fastest lap on every track!", ok => Console.WriteLine("Updated: " + ok), Console.WriteLine);
    // Update, Load, Delete and the second Load all run inside Create's callback, so they act on
    // the text just created.
    ModeratedText.Load(new[] { text.textId }, texts => Console.Write(texts[0]), Console.WriteLine);
    text.Delete(ok => Console.WriteLine("Deleted: " + ok), Console.WriteLine);
    ModeratedText.Load(new[] { text.textId }, texts => Console.Write(texts[0]), error => Console.WriteLine("Loading it again: " + error));
}, Console.WriteLine);
Device();

Console.WriteLine("== Local notifications ==");
// Builds the Hashtable keyed by the SDK's constants. The callback parameter "reminder" plus id is
// what the handler receives.
Hashtable Notification(int id, int interval) => new Hashtable
{
    [LocalNotification.KeyNotifyId] = id,
    [LocalNotification.KeyTitle] = "Ultimate Race",
    [LocalNotification.KeyMessage] = "Your rivals are on the track",
    [LocalNotification.KeyBarTitle] = "Race " + id,
    [LocalNotification.KeyInterval] = interval,
    [LocalNotification.KeyCallbackParam] = "reminder" + id,
};
Console.WriteLine("Set 1 in 3 s: " + LocalNotification.Set(Notification(1, 3), param => Console.WriteLine($"Notified at {Time.time:0.0} s with {param}")));
Console.WriteLine("Set 2 in 5 s: " + LocalNotification.Set(Notification(2, 5), param => Console.WriteLine($"Notified at {Time.time:0.0} s with {param}")));
// Notification 2 is cancelled before the clock reaches its 5 seconds.
Console.WriteLine("Cancel 2: " + LocalNotification.Cancel(2));
// Frames run until the engine clock passes 6 s, beyond both intervals, so any due notification has
// had its Update.
while (Time.time < 6)
    Player.Frame();
Device();

Console.WriteLine("== Payment item ==");
var item = new PaymentItem("boost_01", "Turbo boost", 120, 2, "http://shop.example/boost.png", "Doubles your top speed for a lap");
Console.Write(item);
// Calls toString on the Java-side item, showing which fields the SDK set on it.
Console.WriteLine("Java object: " + item.jo.Call<string>("toString"));

Console.WriteLine("== SocialPlatform ==");
var platform = SocialPlatform.GetInstance();
Console.WriteLine("Social.Active is it: " + (Social.Active == platform));
platform.Authenticate(user => Console.WriteLine("Authenticated " + user.id));
// Cast to User to read nickname, which the ISocial local user lacks.
var me = (User)platform.localUser;
Console.WriteLine("Local user: " + me.nickname);
platform.LoadUser(CONSTANTS.FRIEND1_ID, user => Console.WriteLine("Loaded user " + user.nickname), Console.WriteLine);
platform.LoadFriends(me, ok => Console.WriteLine($"Friends loaded: {ok}, {string.Join(", ", me.friends.Select(f => f.nickname))}"));
platform.ReportScore(26000, CONSTANTS.LEADER_BOARD_ID_NUMERICAL_VALUE, ok => Console.WriteLine("Score reported: " + ok));
platform.LoadScores(CONSTANTS.LEADER_BOARD_ID_NUMERICAL_VALUE, scores => Console.WriteLine("Scores: " + string.Join(", ", scores.Select(s => s.userID + " " + s.formattedValue))));
Jalsato.Leaderboard.LoadLeaderboards(1, 1, boards =>
{
    // Loading a board's scores fills its localUserScore, which the callback then prints.
    platform.LoadScores(boards[0], ok => Console.Write($"My score on {boards[0].title}: {ok}\n{((Jalsato.Leaderboard)boards[0]).localUserScore}"));
    // Called right after LoadScores, inside the leaderboards callback.
    Console.WriteLine("GetLoading: " + platform.GetLoading(boards[0]));
});
platform.ReportProgress("5003", 100, ok => Console.WriteLine("Progress on 5003: " + ok));
// Counts completed achievements against the total returned.
platform.LoadAchievements(achievements => Console.WriteLine("Achievements completed: " + achievements.Cast<Achievement>().Count(a => a.completed) + " of " + achievements.Length));
platform.LoadAchievementDescriptions(descriptions => Console.WriteLine("Descriptions: " + string.Join(", ", descriptions.Cast<AchievementDescription>().Select(d => d.title))));
platform.ShowAchievementsUI();
platform.ShowLeaderboardUI();
Device();
