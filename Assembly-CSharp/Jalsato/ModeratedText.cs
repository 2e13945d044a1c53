/*
 * Wraps a server-side text record that goes through moderation, using an Android Java plugin to
 * create, load, update and delete it. Each operation registers a success and failure handler pair
 * on the shared receiver, passes the receiver's name and the returned callback id to the plugin
 * with its arguments, and returns at once; results arrive later as JSON. Success payloads for
 * Create and Load are decoded by ParseModeratedTextsJSON, which builds an instance from each JSON
 * object through ConvertFromHashtable. Failure payloads are decoded to a plain error string. The
 * constructor is private, so instances come only from that parsing, and Update and Delete act on
 * the instance's textId.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections;

namespace Jalsato
{
    /// <summary>
    /// プロフィールに設定されるテキスト情報を取り扱うクラスです。
    /// </summary>
    public class ModeratedText
    {
        private string _textId;
        private string _appId;
        private string _authorId;
        private string _content;
        private ModerationStatus _status;

        /// <summary>
        /// Sets each string to empty and status to None, so fields missing from the parsed JSON
        /// read as empty rather than null.
        /// </summary>
        private ModeratedText()
        {
            this._appId = string.Empty;
            this._authorId = string.Empty;
            this._content = string.Empty;
            this._status = ModerationStatus.None;
            this._textId = string.Empty;
        }

        /// <summary>
        /// テキストIDを取得します。
        /// </summary>
        public string textId
        {
            get { return this._textId; }
        }
        /// <summary>
        /// アプリケーションIDを取得します。
        /// </summary>
        public string appId
        {
            get { return this._appId; }
        }
        /// <summary>
        /// 著者のユーザーIDを取得します。
        /// </summary>
        public string authorId
        {
            get { return this._authorId; }
        }
        /// <summary>
        /// 内容を取得します。
        /// </summary>
        public string content
        {
            get { return this._content; }
        }
        /// <summary>
        /// モデレーションについてのステータスを取得します。
        /// </summary>
        public ModerationStatus status
        {
            get { return this._status; }
        }

        #region CallFunction
        
        /// <summary>
        /// テキスト情報を作成します。
        /// </summary>
        /// <param name="textInput">テキストの内容</param>
        /// <param name="onSuccess">成功時のコールバック関数</param>
        /// <param name="onFailure">失敗時のコールバック関数</param>
        public static void Create(string textInput, Action<ModeratedText> onSuccess, Action<string> onFailure)
        {
            GLog.d("Jalsato.ModeratedText#Create");
            if (Application.platform == RuntimePlatform.Android)
            {
                using (var jc = new AndroidJavaClass("net.jalsato.asdk.unity.ModeratedTextPlugin"))
                using (var idjo = jc.CallStatic<AndroidJavaObject>("getInstance"))
                {
                    var receiver = JalsatoReceiver.Receiver;
                    // Create expects the plugin to reply with a JSON array. Only the first element
                    // is handed to onSuccess, and an empty array gives onSuccess(null).
                    var callback = receiver.AddCallback((json) => {
                        ModeratedText[] texts = ParseModeratedTextsJSON(json);
                        if (onSuccess != null) {
                            if (texts != null && texts.Length > 0) {
                                onSuccess(texts[0]);
                            } else {
                                onSuccess(null);
                            }
                        }
                    }, (json) => {
                        // The payload is decoded only when a failure handler exists; a JSON
                        // payload that is not a string arrives as null.
                        if (onFailure != null) {
                            string error = MiniJSON.JsonDecode(json) as string;
                            onFailure(error);
                        }
                    });
                    idjo.Call("create", receiver.name, callback, textInput);
                }
            }
        }

        /// <summary>
        /// 指定したテキスト情報をロードします。
        /// </summary>
        /// <param name="ids">テキストIDの配列</param>
        /// <param name="onSuccess">成功時のコールバック関数</param>
        /// <param name="onFailure">失敗時のコールバック関数</param>
        public static void Load(string[] ids, Action<ModeratedText[]> onSuccess, Action<string> onFailure)
        {
            GLog.d("Jalsato.ModeratedText#Load");
            if (Application.platform == RuntimePlatform.Android)
            {
                using (var jc = new AndroidJavaClass("net.jalsato.asdk.unity.ModeratedTextPlugin"))
                using (var idjo = jc.CallStatic<AndroidJavaObject>("getInstance"))
                {
                    var receiver = JalsatoReceiver.Receiver;
                    // The array goes to onSuccess as parsed, in the order of the JSON the plugin
                    // returned, and may contain null entries.
                    var callback = receiver.AddCallback((json) => {
                        ModeratedText[] texts = ParseModeratedTextsJSON(json);
                        if (onSuccess != null) {
                            onSuccess(texts);
                        }

                    }, (json) => {
                        string error = MiniJSON.JsonDecode(json) as string;
                        if (onFailure != null) {
                            onFailure(error);
                        }
                    });
                    // The id array is passed to the Java load method as a single argument.
                    idjo.Call("load", receiver.name, callback, ids);
                }
            }
        }

        /// <summary>
        /// 作成したテキスト情報を更新します。
        /// </summary>
        /// <param name="updateString">更新するテキスト内容</param>
        /// <param name="onSuccess">成功時のコールバック関数</param>
        /// <param name="onFailure">失敗時のコールバック関数</param>
        public void Update(string updateString, Action<bool> onSuccess, Action<string> onFailure)
        {
            GLog.d("Jalsato.ModeratedText#Update");
            if (Application.platform == RuntimePlatform.Android)
            {
                using (var jc = new AndroidJavaClass("net.jalsato.asdk.unity.ModeratedTextPlugin"))
                using (var idjo = jc.CallStatic<AndroidJavaObject>("getInstance"))
                {
                    var receiver = JalsatoReceiver.Receiver;
                    // The success payload is ignored and onSuccess always receives true. This
                    // instance's content field is not changed by the update, so it keeps the old
                    // text until the record is loaded again.
                    var callback = receiver.AddCallback((json) => {
                        if (onSuccess != null) {
                            onSuccess(true);
                        }
                    }, (json) => {
                        if (onFailure != null) {
                            string error = MiniJSON.JsonDecode(json) as string;
                            onFailure(error);
                        }
                    });
                    idjo.Call("update", receiver.name, callback, this._textId, updateString);
                }
            }
        }

        /// <summary>
        /// 作成したテキスト情報を削除します。
        /// </summary>
        /// <param name="onSuccess">成功時のコールバック関数</param>
        /// <param name="onFailure">失敗時のコールバック関数</param>
        public void Delete(Action<bool> onSuccess, Action<string> onFailure)
        {
            GLog.d("Jalsato.Platform#Delete");
            if (Application.platform == RuntimePlatform.Android)
            {
                using (var jc = new AndroidJavaClass("net.jalsato.asdk.unity.ModeratedTextPlugin"))
                using (var idjo = jc.CallStatic<AndroidJavaObject>("getInstance"))
                {
                    var receiver = JalsatoReceiver.Receiver;
                    var callback = receiver.AddCallback((json) => {
                        if (onSuccess != null) {
                            onSuccess(true);
                        }
                    }, (json) => {
                        if (onFailure != null) {
                            string error = MiniJSON.JsonDecode(json) as string;
                            onFailure(error);
                        }
                    });
                    // Only this record's textId is sent. The instance stays usable afterwards and
                    // its fields are not cleared.
                    idjo.Call("delete", receiver.name, callback, this._textId);
                }
            }
        }

        #endregion
        
        /// <summary>
        /// オブジェクトの状態を表す文字列を返します。
        /// </summary>
        /// <returns>オブジェクトの状態を表す文字列</returns>
        public override string ToString()
        {
            // Writes one line per property in a fixed order; status is rendered through the enum's
            // ToString.
            StringBuilder builder = new StringBuilder();
            builder.AppendLine("textId   = " + this.textId);
            builder.AppendLine("appId    = " + this.appId);
            builder.AppendLine("authorId = " + this.authorId);
            builder.AppendLine("content  = " + this.content);
            builder.AppendLine("status   = " + this.status);
            return builder.ToString();
        }
        
        /// <summary>
        /// Hashtableの内容からModeratedTextオブジェクトを生成します。
        /// </summary>
        /// <param name="table">変換元のHashtable</param>
        /// <returns>生成したModeratedTextオブジェクト</returns>
        private static ModeratedText ConvertFromHashtable(Hashtable table)
        {
            // Copies only the keys that are present, so a partial object keeps the constructor
            // defaults for the rest. The string fields must hold strings, or the cast throws.
            var text = new ModeratedText();
            if (table.ContainsKey("textId")) {
                text._textId = (string)table["textId"];
            }

            if (table.ContainsKey("appId")) {
                text._appId = (string)table["appId"];
            }

            if (table.ContainsKey("authorId")) {
                text._authorId = (string)table["authorId"];
            }

            if (table.ContainsKey("content")) {
                text._content = (string)table["content"];
            }

            if (table.ContainsKey("status")) {
                // JSON numbers come out of the decoder boxed as double, so the value is unboxed as
                // double first and then truncated. For example 2.0 becomes 2 before the cast to
                // ModerationStatus.
                int status = (int)(double)table["status"];
                text._status = (ModerationStatus)status;
            }

            return text;
        }

        /// <summary>
        /// 与えられたjsonをパースし、ModeratedTextクラスのリストを生成します。
        /// </summary>
        /// <param name="json">パースするjson</param>
        /// <returns>ModeratedTextリスト</returns>
        private static ModeratedText[] ParseModeratedTextsJSON(string json)
        {
            // The decoded value is used as an array, and the result gets one slot per element in
            // the same order.
            var list = MiniJSON.JsonDecode(json) as ArrayList;

            // Hashtable配列をModeratedText配列に変換する。
            var texts = new ModeratedText[list.Count];
            int i = 0;
            foreach (var some in list) {
                var table = (Hashtable)some;
                // A JSON null element gives a null table here. It becomes a null entry instead of
                // ending the parse, so callers must check each element.
                if (table != null) {
                    texts[i] = ConvertFromHashtable(table);
                } else {
                    GLog.e("Invalid json string.");
                    texts[i] = null;
                }
                ++i;
            }
            return texts;
        }
    }
}
