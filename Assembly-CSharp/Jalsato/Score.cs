/*
 * Represents one leaderboard score as a plain data object implementing Unity's IScore, and sends
 * it to the server through an Android leaderboard plugin. Callers build a score with a leaderboard
 * id and value and call ReportScore, which returns at once. The result comes later as a boolean
 * callback registered on the shared receiver. Scores read back from the server come from
 * DeserializeList, which decodes a JSON array and builds a Score from each object through
 * ConvertFromHashtable. That step fills the read-only formatted value, user id and rank.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System;
using System.Text;
using System.Collections;

namespace Jalsato
{
    /// <summary>
    /// (支援端末：Android) 最新ゲームランキング登録にあたって必要となるスコア情報を提供するクラスです。
    /// </summary>
    public class Score: IScore
    {
        /// <summary>
        /// ゲームランキングに設定できるスコアの最大値です。
        /// </summary>
        public const int MaxScoreCount = 65535;

        private string _leaderboardID;
        private long _value;
        private DateTime _date;
        private string _formattedValue;
        private string _userID;
        private int _rank;

        /// <summary>
        /// スコアクラスのコンストラクタです。
        /// </summary>
        public Score()
        {
            this._leaderboardID = string.Empty;
            this._value = 0;
            this._formattedValue = null;
            this._userID = null;
            this._rank = 0;
            // The timestamp is the UTC construction time and is never updated. Parsed scores also
            // carry their creation time, because ConvertFromHashtable does not set it.
            this._date = DateTime.UtcNow;
        }

        /// <summary>
        /// スコアクラスのコンストラクタです。
        /// </summary>
        /// <param name="leaderboardId">リーダーボードID</param>
        /// <param name="value">ゲームランキングに登録するスコア</param>
        public Score(string leaderboardId, long value)
        {
            this._leaderboardID = leaderboardId;
            this._value = value;
            this._formattedValue = null;
            this._userID = null;
            this._rank = 0;
            this._date = DateTime.UtcNow;
        }

        /// <summary>
        /// (支援端末:Android)リーダーボードのIDを設定または取得します。
        /// </summary>
        public string leaderboardID
        {
            get { return this._leaderboardID; }
            set { this._leaderboardID = value; }
        }
        /// <summary>
        /// (支援端末:Android)スコアを設定または取得します。
        /// </summary>
        public long value
        {
            get { return this._value; }
            set { this._value = value; }
        }
        /// <summary>
        /// Returns the construction time set in the constructor; nothing else writes it.
        /// </summary>
        [Obsolete]
        public DateTime date
        {
            get { return this._date; }
        }
        /// <summary>
        /// (支援端末:Android)フォーマットされたスコアを取得します。
        /// </summary>
        public string formattedValue
        {
            get { return this._formattedValue; }
        }
        /// <summary>
        /// (支援端末:Android)ユーザーIDを取得します。
        /// </summary>
        public string userID
        {
            get { return this._userID; }
        }
        /// <summary>
        /// (支援端末:Android)ランクを取得します。
        /// </summary>
        public int rank
        {
            get { return this._rank; }
        }

        /// <summary>
        /// スコアクラスのデストラクタです。
        /// </summary>
        ~Score()
        {
        }

        /// <summary>
        /// オブジェクトの状態を表す文字列を返します。
        /// </summary>
        /// <returns>オブジェクトの状態を表す文字列</returns>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder(256);
            builder.AppendFormat("leaderboardID={0}\n", this.leaderboardID);
            builder.AppendFormat("value={0}\n", this.value);
            builder.AppendFormat("formattedValue={0}\n", this.formattedValue);
            builder.AppendFormat("userID={0}\n", this.userID);
            builder.AppendFormat("rank={0}\n", this.rank);

            return builder.ToString();
        }

        /// <summary>
        /// (支援端末:Android) スコアをサーバーに送信します。
        /// <code>
        /// // スコア送信
        /// var score = new Score(leaderboardId, 100);
        /// score.ReportScore((success) => {
        ///     if (success) {
        ///         Debug.Log("ReportScore Success");
        ///     } else {
        ///         Debug.Log("ReportScore Failure");
        ///     }
        /// });
        /// </code>
        /// </summary>
        /// <param name="onComplete">当メソッドの終了後に呼び出されるコールバック関数</param>
        public void ReportScore(Action<bool> onComplete)
        {
            GLog.d("Jalsato.Score#ReportScore");
            if (Application.platform == RuntimePlatform.Android)
            {
                using (var jc = new AndroidJavaClass("net.jalsato.asdk.unity.LeaderboardPlugin"))
                using (var idpjo = jc.CallStatic<AndroidJavaObject>("getInstance"))
                {
                    var receiver = JalsatoReceiver.Receiver;
                    // The success payload is ignored. Only the failure path decodes its payload,
                    // as a JSON string, before calling onComplete(false).
                    var callback = receiver.AddCallback((result) => {
                        if (onComplete != null) {
                            onComplete(true);
                        }
                    }, (json) => {
                        string error = MiniJSON.JsonDecode(json) as string;
                        GLog.w(error);
                        if (onComplete != null) {
                            onComplete(false);
                        }
                    });
                    // Sends the current leaderboardID and value, so changes made through the
                    // setters before this call change what is reported. No check against
                    // MaxScoreCount happens here.
                    idpjo.Call("createScore", receiver.name, callback, this.leaderboardID, this.value);
                }
            }
        }
        
        /// <summary>
        /// 与えられたjsonをパースし、Scoreクラスのリストを生成します。
        /// </summary>
        /// <param name="json">パースするjson</param>
        /// <returns>スコアリスト</returns>
        public static Score[] DeserializeList(string json)
        {
            // A payload that is not a JSON array returns null. An element that is not an object
            // becomes a null entry, so [{"rank":1}, 5] gives a two-element array whose second
            // entry is null.
            var list = MiniJSON.JsonDecode(json) as ArrayList;
            if (list != null) {
                // Hashtable配列をScore配列に変換する。
                var scores = new Score[list.Count];
                int i = 0;
                foreach (var some in list) {
                    var table = some as Hashtable;
                    if (table != null) {
                        scores[i] = ConvertFromHashtable(table);
                    } else {
                        GLog.e("Invalid json string.");
                        scores[i] = null;
                    }
                    ++i;
                }
                return scores;
            } else {
                GLog.e("Invalid json string.");
                return null;
            }
        }

        /// <summary>
        /// Hashtableの内容からScoreオブジェクトを生成します。
        /// </summary>
        /// <param name="table">変換元のHashtable</param>
        /// <returns>生成したScoreオブジェクト</returns>
        private static Score ConvertFromHashtable(Hashtable table)
        {
            // Starts from the default constructor, so missing keys leave an empty leaderboard id,
            // a value of 0, a null formatted value and user id, and a rank of 0.
            var score = new Score();
            if (table.ContainsKey("leaderboardID")) {
                score._leaderboardID = (string)table["leaderboardID"];
            }

            if (table.ContainsKey("value")) {
                // Numbers arrive as double and are truncated to long; 1234.0 becomes 1234.
                score._value = (long)(double)table["value"];
            }

            // The key is all lowercase, unlike the property name. The next step fills userID from
            // the nickname key, so userID holds whatever the server sends as nickname.
            if (table.ContainsKey("formattedvalue")) {
                score._formattedValue = (string)table["formattedvalue"];
            }

            if (table.ContainsKey("nickname")) {
                score._userID = (string)table["nickname"];
            }

            if (table.ContainsKey("rank")) {
                // The rank is truncated from double to int in the same way, so 3.0 becomes 3.
                score._rank = (int)(double)table["rank"];
            }

            return score;
        }
    }
}
