/*
 * Test panel for Jalsato leaderboards. It lists leaderboards and loads an icon. It loads and
 * reports scores on four leaderboards whose IDs come from CONSTANTS. It can also delete and show
 * the local user's score. The first leaderboard from a list call is cached in _lb, and Load Icon
 * and Delete My Score need that cache. Most buttons write their outcome into _result from
 * asynchronous callbacks, and every OnGUI pass redraws the text box from it. Below the box, the
 * cached leaderboard's image is shown once it is non-null.
 */
using Jalsato;
using UnityEngine;
using UnityEngine.SocialPlatforms;

[ExecuteInEditMode]
public class LeaderboardScene: MonoBehaviour {
    /// <summary>
    /// Callbacks build this text by appending, so each button clears it first to give one report
    /// per click.
    /// </summary>
    string _result;
    /// <summary>
    /// First leaderboard from the latest Load Leaderboards click; null until then.
    /// </summary>
    Jalsato.Leaderboard _lb;
    Jalsato.Score _score;
    
    public LeaderboardScene() {

    }
        
    void Start () {
        
    }
        
    void Update () {
        
    }
        
    void OnGUI() {
        float x = 50.0f,x0 = x;
        float y = 50.0f;
        float gap = 10.0f;
        float height = 75.0f;
        
        // Two columns per row: (Screen.width - 100 - 10) / 2, for example 457 pixels on a
        // 1024-wide screen.
        float width = (Screen.width - x*2 - gap) / 2;
        if (GUI.Button(new Rect(x0, y, width, height), "Load Leaderboards")) {
            _result = string.Empty;
            Jalsato.Leaderboard.LoadLeaderboards(
                1,
                0xFFFF,
                delegate (ILeaderboard[] lbs) {
                    // Only the first element is cached. The loop then lists every leaderboard, one
                    // "ID : ... Title : ..." line each.
                    _lb = (Jalsato.Leaderboard)lbs[0];
                    Debug.Log("ToString : " + _lb.ToString());
                    foreach (ILeaderboard lb in lbs) {
                        _result += "ID : " + lb.id + " Title : " + lb.title + "\n";
                    }
                }
            );
        }
        x0 += width + gap;
        // GUI.Button runs before the null check, so the button is always drawn. A click before a
        // leaderboard is cached starts nothing and leaves _result unchanged.
        if (GUI.Button(new Rect(x0, y, width, height), "Load Icon") && _lb != null) {
            _lb.LoadIcon( delegate (bool success) {
                _result = "LoadIcon = " + success;
            });
        }
        
        x0 = x;
        y += height + gap;
        if (GUI.Button(new Rect(x0, y, width, height), "Load Scores(point):" + CONSTANTS.LEADER_BOARD_ID_NUMERICAL_VALUE)) {
            _result = string.Empty;
            // Loads with global user scope and the all-time range from the Unity SocialPlatforms
            // enums; 1 and 5 are passed as they stand.
            Jalsato.Leaderboard.LoadScores(/* JalsatoLeaderboardID */ CONSTANTS.LEADER_BOARD_ID_NUMERICAL_VALUE,
                UserScope.Global,
                TimeScope.AllTime,
                1, 5,
                delegate (IScore[] scores) {
                    // The same array is walked twice, first with raw values, then with formatted
                    // values. Scores by users A and B worth 10 and 7 give "Counts: 2", then
                    // "Scores(point): A:10 B:7 ", then the same pairs with formattedValue.
                    _result = "Counts: " + scores.Length;
                    _result += "\nScores(point): ";
                    foreach (IScore score in scores) {
                        _result += score.userID + ":" + score.value + " ";
                    }
                    _result += "\nFormatted Scores(point): ";
                    foreach (IScore score in scores) {
                        _result += score.userID + ":" + score.formattedValue + " ";
                    }
                    // The whole report is also written to the log.
                    Debug.Log(_result);
                    
                }
            );
        }
        x0 += width + gap;
        if (GUI.Button(new Rect(x0, y, width, height), "Report Score(point:100):" + CONSTANTS.LEADER_BOARD_ID_NUMERICAL_VALUE)) {
            _result = string.Empty;
            // A score is built from the leaderboard ID and a fixed value of 100, then reported;
            // the callback's flag only tells whether reporting succeeded.
            Jalsato.Score score = new Jalsato.Score(CONSTANTS.LEADER_BOARD_ID_NUMERICAL_VALUE, 100);
            score.ReportScore(delegate (bool success) {
                _result = "ReportScore(point) = " + success;
            });
        }
        
        x0 = x;
        y += height + gap;
        if (GUI.Button(new Rect(x0, y, width, height), "Load Scores(seconds):" + CONSTANTS.LEADER_BOARD_ID_TIME_SECONDS)) {
            _result = string.Empty;
            // Same load-and-format flow as the point leaderboard, with the seconds leaderboard ID.
            Jalsato.Leaderboard.LoadScores(CONSTANTS.LEADER_BOARD_ID_TIME_SECONDS,
                UserScope.Global,
                TimeScope.AllTime,
                1, 5,
                delegate (IScore[] scores) {
                    _result = "Counts: " + scores.Length;
                    _result += "\nScores(seconds): ";
                    foreach (IScore score in scores) {
                        _result += score.userID + ":" + score.value + " ";
                    }
                    _result += "\nFormatted Scores(seconds): ";
                    foreach (IScore score in scores) {
                        _result += score.userID + ":" + score.formattedValue + " ";
                    }
                    Debug.Log(_result);
                }
            );
        }
        x0 += width + gap;
        if (GUI.Button(new Rect(x0, y, width, height), "Report Score(seconds:350)" + CONSTANTS.LEADER_BOARD_ID_TIME_SECONDS)) {
            _result = string.Empty;
            // Fixed value 350 reported to the seconds leaderboard.
            Jalsato.Score score = new Jalsato.Score(CONSTANTS.LEADER_BOARD_ID_TIME_SECONDS, 350);
            score.ReportScore(delegate (bool success) {
                _result = "ReportScore(seconds) = " + success;
            });
        }
        
        x0 = x;
        y += height + gap;
        if (GUI.Button(new Rect(x0, y, width, height), "Load Scores(minutes):" + CONSTANTS.LEADER_BOARD_ID_TIME_MINUTES)) {
            _result = string.Empty;
            Jalsato.Leaderboard.LoadScores(CONSTANTS.LEADER_BOARD_ID_TIME_MINUTES,
                UserScope.Global,
                TimeScope.AllTime,
                1, 5,
                delegate (IScore[] scores) {
                    // A null array gets its own message instead of counts, and that message is
                    // still logged below.
                    if (scores == null) {
                        _result = "Scores is null.";
                    } else {
                        _result = "Counts: " + scores.Length;
                        _result += "\nScores(minutes): ";
                        foreach (IScore score in scores) {
                            _result += score.userID + ":" + score.value + " ";
                        }
                        _result += "\nFormatted Scores(minutes): ";
                        foreach (IScore score in scores) {
                            _result += score.userID + ":" + score.formattedValue + " ";
                        }
                    }
                    Debug.Log(_result);
                }
            );
        }
        x0 += width + gap;
        if (GUI.Button(new Rect(x0, y, width, height), "Report Score(minutes:450)" + CONSTANTS.LEADER_BOARD_ID_TIME_MINUTES)) {
            _result = string.Empty;
            // Fixed value 450 reported to the minutes leaderboard.
            Jalsato.Score score = new Jalsato.Score(CONSTANTS.LEADER_BOARD_ID_TIME_MINUTES, 450);
            score.ReportScore(delegate (bool success) {
                _result = "ReportScore(minutes) = " + success;
            });
        }
        
        x0 = x;
        y += height + gap;
        if (GUI.Button(new Rect(x0, y, width, height), "Load Scores(hours):" + CONSTANTS.LEADER_BOARD_ID_TIME_HOURS)) {
            _result = string.Empty;
            Jalsato.Leaderboard.LoadScores(CONSTANTS.LEADER_BOARD_ID_TIME_HOURS,
                UserScope.Global,
                TimeScope.AllTime,
                1, 5,
                delegate (IScore[] scores) {
                    _result = "Counts: " + scores.Length;
                    _result += "\nScores(hours): ";
                    foreach (IScore score in scores) {
                        _result += score.userID + ":" + score.value + " ";
                    }
                    _result += "\nFormatted Scores(hours): ";
                    foreach (IScore score in scores) {
                        _result += score.userID + ":" + score.formattedValue + " ";
                    }
                    Debug.Log(_result);
                }
            );
        }
        x0 += width + gap;
        if (GUI.Button(new Rect(x0, y, width, height), "Report Score(hours:150)" + CONSTANTS.LEADER_BOARD_ID_TIME_HOURS)) {
            _result = string.Empty;
            // Fixed value 150 reported to the hours leaderboard.
            Jalsato.Score score = new Jalsato.Score(CONSTANTS.LEADER_BOARD_ID_TIME_HOURS, 150);
            score.ReportScore(delegate (bool success) {
                _result = "ReportScore(hours) = " + success;
            });
        }
        x0 = x;
        y += height + gap;
        // Gated like Load Icon: always drawn, acting only once _lb is set. The delete runs on the
        // cached leaderboard.
        if (GUI.Button(new Rect(x0, y, width, height), "Delete My Score") && _lb != null) {
            _result = string.Empty;
            _lb.DeleteScore( delegate (bool success) {
                _result = "DeleteScore: " + success;
            });
        }
        x0 += width + gap;
        if (GUI.Button(new Rect(x0, y, width, height), "Show My Score" + CONSTANTS.LEADER_BOARD_ID_TIME_HOURS)) {
            _result = string.Empty;
            // Fetches the leaderboard list again instead of using _lb, and takes its first element
            // rather than looking up the ID shown in the label.
            Jalsato.Leaderboard.LoadLeaderboards(
                1,
                0xFFFF,
                delegate (ILeaderboard[] lbs) {
                    Jalsato.Leaderboard lb = lbs[0] as Jalsato.Leaderboard;
                    // The instance LoadScores loads into lb itself, and localUserScore is read
                    // only after it reports success.
                    lb.LoadScores(delegate(bool success) {
                        if(success){
                            Jalsato.Score score = lb.localUserScore as Jalsato.Score;
                            // If loading fails, or the local score is not a Jalsato.Score, _result
                            // stays empty as cleared above.
                            if( score != null){
                            	Debug.Log(score.ToString());
                            	_result = score.ToString();
                            }
                        }
                    });
                }
            );
        }
        x0 = x;
        y += height + gap;
        if (GUI.Button(new Rect(x0, y, width, height), "Back")) {
            UnityEngine.Application.LoadLevel("MainScene");
        }
        y += height + gap;
        // Result box two columns wide, less one gap, and three rows tall.
        UnityEngine.GUI.Box(new UnityEngine.Rect(x0, y, width*2, height*3), _result);
        // Moves below the result box so the image is drawn directly under it.
        y += height * 3;
        // The image box appears only when a leaderboard is cached and its image is non-null.
        if (_lb != null && _lb.image != null)
        {
            UnityEngine.GUI.Box(new UnityEngine.Rect(x0, y, width*2, height*3), _lb.image);    
        }
        
    }
}
