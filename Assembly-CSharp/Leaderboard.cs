/*
 * Sends the player's race score to a leaderboard and reads back its entries through the Jalsato
 * SDK. Both calls answer in callbacks, which log a status and, for a load, refill fetchedScore
 * with the entries' display strings for other scripts to read.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Jalsato;

public class Leaderboard : MonoBehaviour
{	
	#region Private members
	// 表示用の文字列
	string _result;
	/// <summary>
	/// Holds only the formattedValue strings of the latest load. It is created in Start, so it
	/// stays null until Start has run.
	/// </summary>
	public ArrayList fetchedScore;
    public bool authorized;
	Jalsato.Leaderboard _lb;
	Jalsato.Score _score;
	#endregion
	void Start (){
		
		fetchedScore = new ArrayList();
        // Read once in Start and never refreshed.
        authorized = Authorizer.IsAuthorized();
		
	}

	void Update (){
	}

    public void SendScore(int Lscore)
	{
		Debug.Log("Sending JALSATO SCORE");
		_result = string.Empty;
		Jalsato.Score score = new Jalsato.Score(CONSTANTS.LEADER_BOARD_ID_NUMERICAL_VALUE, Lscore);
		score.ReportScore(delegate (bool success) {
		_result = "SendScore = " + success;
		Debug.Log("Score Posted "+Lscore+" Status "+ _result);
		});
		}

    public void ShowLeaderboardScore()
    {
        Debug.Log("call for SHOW Leaderboard");
        Jalsato.Leaderboard.LoadScores( 
                                CONSTANTS.LEADER_BOARD_ID_NUMERICAL_VALUE, 
                                UserScope.Global,
                                TimeScope.AllTime,
                                1, 5, 
                                delegate (IScore[] scores) {
                                _result = "Counts: " + scores.Length;
                                // Cleared before filling, so entries from an earlier load never
                                // mix with the new ones.
                                fetchedScore.Clear();
                                    foreach( IScore score in scores ){
                                    fetchedScore.Add(score.formattedValue);
                                    }
                                Debug.Log(_result);
                                });
    }

}
