/*
 * Returns the results of asynchronous Android plugin calls to C#. CallPlugin registers success,
 * failure and cancel callbacks under a fresh identifier and passes the receiver's GameObject name
 * and that identifier to the Java method. Android later sends a message, and Dispatch splits it to
 * find and run the matching callback once. A single persistent GameObject holds the callback
 * table, so calls must go through the Receiver property.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Jalsato
{
    /// <summary>
    /// Android側からの結果を受け取るクラスです。Android側はこのGameObjectの名前に対して
    /// UnitySendMessageでOnSuccess・OnFailure・OnCancelのいずれかを呼び出し、引数は
    /// "識別子|JSON"（識別子はAddCallbackの戻り値）です。OnBadgeCountの引数はバッジ値のみです。
    /// </summary>
    public class JalsatoReceiver : MonoBehaviour
    {
        /// <summary>
        /// Created lazily by Receiver; Unity's overloaded null test also treats a destroyed
        /// receiver as null, so a new one would be created.
        /// </summary>
        private static JalsatoReceiver _receiver;

        private int _lastIdentifier;
        /// <summary>
        /// Maps each identifier to an array indexed 0 for success, 1 for failure and 2 for cancel,
        /// matching the kind that Dispatch receives.
        /// </summary>
        private Dictionary<string, Action<string>[]> _callbacks = new Dictionary<string, Action<string>[]>();
        private Action<int> _onBadgeCount;

        /// <summary>
        /// シーンをまたいで保持されるレシーバーを取得します。
        /// </summary>
        public static JalsatoReceiver Receiver
        {
            get {
                if (_receiver == null) {
                    var go = new GameObject("JalsatoReceiver");
                    _receiver = go.AddComponent<JalsatoReceiver>();
                    DontDestroyOnLoad(go);
                }
                return _receiver;
            }
        }

        /// <summary>
        /// コールバック関数を登録します。
        /// </summary>
        /// <param name="onSuccess">成功時のコールバック関数</param>
        /// <param name="onFailure">失敗時のコールバック関数</param>
        /// <param name="onCancel">キャンセル時のコールバック関数</param>
        /// <returns>Android側に渡す識別子</returns>
        public string AddCallback(Action<string> onSuccess, Action<string> onFailure = null, Action<string> onCancel = null)
        {
            // Identifiers count up from 1 for each receiver, so the first call gets "1" and the
            // next "2"; 0 is never issued.
            string identifier = (++this._lastIdentifier).ToString();
            this._callbacks.Add(identifier, new Action<string>[] { onSuccess, onFailure, onCancel });
            return identifier;
        }

        /// <summary>
        /// バッジ値が更新された時のコールバック関数を設定します。
        /// </summary>
        /// <param name="onUpdated">更新時のコールバック関数</param>
        public void SetBadgeCountCallback(Action<int> onUpdated)
        {
            this._onBadgeCount = onUpdated;
        }

        /// <summary>
        /// (支援端末：Android) プラグインのメソッドをレシーバー名と識別子を先頭の引数として呼び出します。
        /// 失敗時のコールバック関数にはデコードしたエラーメッセージを渡します。
        /// </summary>
        /// <param name="plugin">プラグインのクラス名(net.jalsato.asdk.unity.以下)</param>
        /// <param name="method">メソッド名</param>
        /// <param name="onSuccess">成功時のコールバック関数 引数は結果のjson</param>
        /// <param name="onFailure">失敗時のコールバック関数 引数はエラーメッセージ</param>
        /// <param name="args">残りの引数</param>
        internal static void CallPlugin(string plugin, string method, Action<string> onSuccess, Action<string> onFailure, params object[] args)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                using (var jc = new AndroidJavaClass("net.jalsato.asdk.unity." + plugin))
                using (var idpjo = jc.CallStatic<AndroidJavaObject>("getInstance"))
                {
                    var receiver = Receiver;
                    // The failure payload is a JSON string that is decoded before onFailure sees
                    // it; no cancel callback is registered, so a cancel only removes the entry.
                    var callback = receiver.AddCallback(onSuccess, (json) => {
                        if (onFailure != null) {
                            onFailure(MiniJSON.JsonDecode(json) as string);
                        }
                    });
                    // Example: args (1, 20) become ["JalsatoReceiver", "7", 1, 20] when the
                    // seventh callback is registered.
                    var callArgs = new object[args.Length + 2];
                    callArgs[0] = receiver.name;
                    callArgs[1] = callback;
                    args.CopyTo(callArgs, 2);
                    idpjo.Call(method, callArgs);
                }
            }
        }

        /// <summary>
        /// (支援端末：Android) プラグインが保持する画像をuuidで取得し、Texture2Dに変換します。
        /// </summary>
        /// <returns>画像。取得できない場合はnull</returns>
        internal static Texture2D LoadImage(string plugin, string method, string uuid)
        {
            using (var jc = new AndroidJavaClass("net.jalsato.asdk.unity." + plugin))
            using (var idpjo = jc.CallStatic<AndroidJavaObject>("getInstance"))
            {
                // The 4x4 size is a placeholder; LoadImage resizes the texture to the decoded PNG
                // or JPG and returns false when the bytes cannot be decoded, which gives null
                // here.
                var texture = new Texture2D(4, 4);
                return texture.LoadImage(idpjo.Call<byte[]>(method, uuid)) ? texture : null;
            }
        }

        private void OnSuccess(string message)
        {
            Dispatch(message, 0);
        }

        private void OnFailure(string message)
        {
            Dispatch(message, 1);
        }

        private void OnCancel(string message)
        {
            Dispatch(message, 2);
        }

        /// <summary>
        /// Receives the bare badge number as text; int.Parse throws if it is not an integer, and
        /// the update is dropped when no callback is set.
        /// </summary>
        private void OnBadgeCount(string value)
        {
            if (this._onBadgeCount != null) {
                this._onBadgeCount(int.Parse(value));
            }
        }

        /// <summary>
        /// 識別子に対応するコールバック関数を呼び出し、登録を解除します。
        /// </summary>
        private void Dispatch(string message, int kind)
        {
            // The message must contain '|'. For "3|{"a":1}" the identifier is "3" and the payload
            // is {"a":1}; only the first bar splits, so bars inside the JSON are kept.
            int separator = message.IndexOf('|');
            string identifier = message.Substring(0, separator);
            Action<string>[] callbacks;
            if (!this._callbacks.TryGetValue(identifier, out callbacks)) {
                GLog.w("Unknown callback identifier: " + identifier);
                return;
            }

            // Removing the entry before invoking makes each registration one-shot; a repeated
            // message for the same identifier only logs a warning.
            this._callbacks.Remove(identifier);
            if (callbacks[kind] != null) {
                callbacks[kind](message.Substring(separator + 1));
            }
        }
    }
}
