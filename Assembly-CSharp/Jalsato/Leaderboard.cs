/*
 * Exposes leaderboards from the Android plugin through Unity's ILeaderboard. Instances come only
 * from LoadLeaderboards, which fills in id and title. The instance methods pass that id to the
 * plugin and store the results in the object's fields when the asynchronous callback arrives.
 * Static LoadScores returns score lists without touching any instance. Each method turns a plugin
 * failure into a logged warning plus a null or false result.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System;
using System.Text;
using System.Collections;

namespace Jalsato
{
    /// <summary>
    /// (支援端末：Android) ゲームランキングのリーダーボード情報を提供するクラスです。
    /// </summary>
    public class Leaderboard : ILeaderboard
    {
        /// <summary>
        /// Empty rather than null until LoadLeaderboards sets it; the instance methods send it as
        /// the leaderboard to act on.
        /// </summary>
        private string _id;
        private string _title;
        /// <summary>
        /// True from the start of the local-user LoadScores until its callback runs, on success or
        /// failure.
        /// </summary>
        private bool _loading;
        private Texture2D _image;
        private IScore _localUserScore;

        /// <summary>
        /// Private so that leaderboards are built only from plugin data by LoadLeaderboards.
        /// </summary>
        private Leaderboard()
        {
            this._id = string.Empty;
            this._title = string.Empty;
        }

        /// <summary>
        /// リーダーボードIDを取得します。
        /// </summary>
        public string id
        {
            get { return this._id; }
        }
        /// <summary>
        /// タイトルを取得します。
        /// </summary>
        public string title
        {
            get { return this._title; }
        }
        /// <summary>
        /// LoadScoresで読み込み中かどうかを取得します。
        /// </summary>
        public bool loading
        {
            get { return this._loading; }
        }
        /// <summary>
        /// LoadIconで読み込んだアイコンを取得します。
        /// </summary>
        public Texture2D image
        {
            get { return this._image; }
        }
        /// <summary>
        /// LoadScoresで読み込んだローカルユーザーのスコアを取得します。
        /// </summary>
        public IScore localUserScore
        {
            get { return this._localUserScore; }
        }

        /// <summary>
        /// オブジェクトの状態を表す文字列を返します。
        /// </summary>
        /// <returns>オブジェクトの状態を表す文字列</returns>
        public override string ToString()
        {
            // Only id and title are written, each followed by a newline, for example
            // "id=7\ntitle=Main\n".
            StringBuilder builder = new StringBuilder(256);
            builder.AppendFormat("id={0}\n", this.id);
            builder.AppendFormat("title={0}\n", this.title);

            return builder.ToString();
        }

        /// <summary>
        /// (支援端末:Android) リーダーボードの一覧を読み込みます。
        /// </summary>
        /// <param name="startIndex">取得する最初の位置(1から)</param>
        /// <param name="count">取得する件数</param>
        /// <param name="onComplete">当メソッドの終了後に呼び出されるコールバック関数 失敗時はnull</param>
        public static void LoadLeaderboards(int startIndex, int count, Action<ILeaderboard[]> onComplete)
        {
            GLog.d("Jalsato.Leaderboard#LoadLeaderboards");
            // startIndex and count follow the receiver name and callback identifier in the Java
            // call.
            JalsatoReceiver.CallPlugin("LeaderboardPlugin", "loadLeaderboards", (json) => {
                // The success payload must be a JSON array of objects; each object's id and title
                // must be strings or absent, because a direct cast of any other type throws.
                var list = MiniJSON.JsonDecode(json) as ArrayList;
                var leaderboards = new Leaderboard[list.Count];
                for (int i = 0; i < list.Count; i++) {
                    var table = (Hashtable)list[i];
                    leaderboards[i] = new Leaderboard();
                    leaderboards[i]._id = (string)table["id"];
                    leaderboards[i]._title = (string)table["title"];
                }
                if (onComplete != null) {
                    onComplete(leaderboards);
                }
            }, (error) => {
                // Failures reach onComplete as null rather than as an empty array, so callers must
                // check for null.
                GLog.w(error);
                if (onComplete != null) {
                    onComplete(null);
                }
            }, startIndex, count);
        }

        /// <summary>
        /// (支援端末:Android) 指定したリーダーボードのスコアを順位順に読み込みます。
        /// </summary>
        /// <param name="leaderboardId">リーダーボードID</param>
        /// <param name="userScope">ユーザーの範囲</param>
        /// <param name="timeScope">期間</param>
        /// <param name="startIndex">取得する最初の順位(1から)</param>
        /// <param name="count">取得する件数</param>
        /// <param name="onComplete">当メソッドの終了後に呼び出されるコールバック関数 失敗時はnull</param>
        public static void LoadScores(string leaderboardId, UserScope userScope, TimeScope timeScope, int startIndex, int count, Action<IScore[]> onComplete)
        {
            GLog.d("Jalsato.Leaderboard#LoadScores");
            // Both scopes go to the plugin as their Unity enum numbers, for example
            // UserScope.Global as 0 and TimeScope.AllTime as 2, followed by startIndex and count.
            JalsatoReceiver.CallPlugin("LeaderboardPlugin", "loadScores", (json) => {
                if (onComplete != null) {
                    onComplete(Score.DeserializeList(json));
                }
            }, (error) => {
                GLog.w(error);
                if (onComplete != null) {
                    onComplete(null);
                }
            }, leaderboardId, (int)userScope, (int)timeScope, startIndex, count);
        }

        /// <summary>
        /// (支援端末:Android) ローカルユーザーのスコアを読み込み、localUserScoreに設定します。
        /// </summary>
        /// <param name="onComplete">当メソッドの終了後に呼び出されるコールバック関数</param>
        public void LoadScores(Action<bool> onComplete)
        {
            GLog.d("Jalsato.Leaderboard#LoadScores");
            // Set before the plugin call, so loading reads true while the request is outstanding.
            this._loading = true;
            JalsatoReceiver.CallPlugin("LeaderboardPlugin", "loadLocalUserScore", (json) => {
                Score[] scores = Score.DeserializeList(json);
                // Only the first score is kept; an empty list leaves localUserScore null but still
                // reports success.
                this._localUserScore = scores.Length > 0 ? scores[0] : null;
                this._loading = false;
                if (onComplete != null) {
                    onComplete(true);
                }
            }, (error) => {
                GLog.w(error);
                this._loading = false;
                if (onComplete != null) {
                    onComplete(false);
                }
            }, this._id);
        }

        /// <summary>
        /// (支援端末:Android) アイコンを読み込み、imageに設定します。
        /// </summary>
        /// <param name="onComplete">当メソッドの終了後に呼び出されるコールバック関数</param>
        public void LoadIcon(Action<bool> onComplete)
        {
            GLog.d("Jalsato.Leaderboard#LoadIcon");
            JalsatoReceiver.CallPlugin("LeaderboardPlugin", "loadIcon", (json) => {
                // The plugin answers with a JSON string key, and the image bytes are then fetched
                // synchronously with getIcon under that key.
                var texture = JalsatoReceiver.LoadImage("LeaderboardPlugin", "getIcon", MiniJSON.JsonDecode(json) as string);
                // A failed decode keeps any earlier image and reports false.
                if (texture != null) {
                    this._image = texture;
                }
                if (onComplete != null) {
                    onComplete(texture != null);
                }
            }, (error) => {
                GLog.w(error);
                if (onComplete != null) {
                    onComplete(false);
                }
            }, this._id);
        }

        /// <summary>
        /// (支援端末:Android) ローカルユーザーのスコアを削除します。
        /// </summary>
        /// <param name="onComplete">当メソッドの終了後に呼び出されるコールバック関数</param>
        public void DeleteScore(Action<bool> onComplete)
        {
            GLog.d("Jalsato.Leaderboard#DeleteScore");
            // The success payload is ignored; only the arrival of the callback counts.
            JalsatoReceiver.CallPlugin("LeaderboardPlugin", "deleteScore", (json) => {
                if (onComplete != null) {
                    onComplete(true);
                }
            }, (error) => {
                GLog.w(error);
                if (onComplete != null) {
                    onComplete(false);
                }
            }, this._id);
        }
    }
}
