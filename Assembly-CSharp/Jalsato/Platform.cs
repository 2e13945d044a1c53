/*
 * Gathers static entry points for the Android platform SDK: version strings, the signed-in user,
 * signed HTTP requests, the badge count and notification settings. Each Android call fetches a
 * singleton from a Java plugin class, calls one method and disposes the handles. Off Android, the
 * getters return null, 0 or false and the setters do nothing. SignRequest is the asynchronous
 * path: it encodes the parameters and registers success and failure handlers on the shared
 * receiver. When the plugin answers, ExecSignRequestCallback decodes the status code and headers
 * and fetches the response body from the plugin by a guid.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Jalsato
{
    /// <summary>
    /// Platformのクラスです。
    /// </summary>
    public class Platform
    {
        #region CallFunction

        /// <summary>
        /// (支援端末：iOS,Android) JALSATO Platform SDK (iPhoneOS) のバージョンを取得します。
        /// これはC#側で設定された値をそのまま返します。
        /// </summary>
        public static string GetSdkVersion()
        {
            // This value and the revision below are constants in the C# code, returned on every
            // platform without asking the native SDK.
            return "3.1.1";
        }

        /// <summary>
        /// (支援端末：iOS,Android) JALSATO Platform SDK (iPhoneOS) のリビジョンを取得します。
        /// これはC#側で設定された値をそのまま返します。
        /// </summary>
        public static string GetSdkRevision()
        {
            return "2";
        }

        /// <summary>
        /// (支援端末：Android) JALSATO Platform SDK (Android) のバージョンを取得します。
        /// </summary>
        public static string GetBundledSdkVersion()
        {
            // Unlike the two constants above, this asks the bundled Java SDK and returns null when
            // not on Android.
            if (Application.platform == RuntimePlatform.Android)
            {
                using (var jc = new AndroidJavaClass("net.jalsato.asdk.unity.JalsatoPlatformPlugin"))
                using (var idpjo = jc.CallStatic<AndroidJavaObject>("getInstance"))
                {
                    return idpjo.Call<string>("getSdkVersion");
                }
            }

            return null;
        }

        /// <summary>
        /// (支援端末：Android) JALSATO Platform SDK (Android) ビルドバージョンを取得します。
        /// </summary>
        public static string GetBundledSdkBuild()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                using (var jc = new AndroidJavaClass("net.jalsato.asdk.unity.JalsatoPlatformPlugin"))
                using (var idpjo = jc.CallStatic<AndroidJavaObject>("getInstance"))
                {
                    return idpjo.Call<string>("getSdkBuild");
                }
            }

            return null;
        }

        /// <summary>
        /// (支援端末：Android) ローカルユーザーを取得します。
        /// </summary>
        /// <returns>ユーザー情報</returns>
        public static User GetLocalUser()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                using (var jc = new AndroidJavaClass("net.jalsato.asdk.unity.JalsatoPlatformPlugin"))
                using (var idpjo = jc.CallStatic<AndroidJavaObject>("getInstance"))
                {
                    // The plugin returns the user as a JSON string, and User.Deserialize turns it
                    // into the result.
                    var json = idpjo.Call<string>("getLocalUser");
                    var user = User.Deserialize(json);

                    return user;
                }
            }

            return null;
        }

        /// <summary>
        /// (支援端末：iOS) デバイストークンをPlatformサーバへ送信します。
        /// </summary>
        /// <param name="postData">デバイストークンの入ったNSData PostData</param>
        /// <param name="onSuccess">成功時のコールバック関数</param>
        /// <param name="onFailure">失敗時のコールバック関数</param>
        public static void PostDeviceToken(byte[] postData, Action onSuccess, Action<string> onFailure)
        {
            // Only GLog.PrintOnlyIOS is called here. The token and both callbacks are ignored, so
            // neither callback is ever invoked.
            GLog.PrintOnlyIOS();
        }

        /// <summary>
        /// (支援端末：iOS) 現在の端末の方向を設定します。
        /// ここで設定された方向によって、Platformアプリの起動パフォーマンスを向上させています。
        /// </summary>
        /// <param name="orientation">インターフェイスオリエンテーション</param>
        public static void SetInterfaceOrientation(InterfaceOrientation orientation)
        {
            GLog.PrintOnlyIOS();
        }

        /// <summary>
        /// (支援端末:iOS, Android) 署名付きAPIコールを行います。
        /// </summary>
        /// <param name="url">認証付きで実行したいAPIのURL</param>
        /// <param name="method">GETまたはPOSTを指定</param>
        /// <param name="param">認証付きで実行したいAPIに対して指定したいパラメータの入ったDictionary</param>
        /// <param name="onSuccess">成功時のコールバック関数</param>
        /// <param name="onFailure">失敗時のコールバック関数</param>
        public static void SignRequest(string url, string method, Dictionary<string, string> param, Action<int, Hashtable, string> onSuccess, Action<int, Hashtable, string> onFailure)
        {
            GLog.d("Jalsato.Platform.SignRequest");
            if (Application.platform == RuntimePlatform.Android) {
                // A null param sends no parameters: the URL is left as given and an empty JSON
                // object is sent as the body values.
                var nameValues = new Hashtable();
                if (param != null) {
                    // パラメータがある場合、HTTPリクエストメソッドによって、URL末にパラメータを連結するか、
                    // nameValuesにセットする。
                    if (method.ToUpper() == "GET") {
                        // GETの場合、URL末にパラメータを連結する。
                        if (param.Count > 0) {
                            int i = 0;
                            var nameValuePairs = new string[param.Count];
                            foreach (string key in param.Keys) {
                                // Keys and values are percent-encoded and joined in dictionary
                                // order. For example, {"q": "a b"} turns "/api" into
                                // "/api?q=a%20b".
                                nameValuePairs[i] = Uri.EscapeDataString(key) + "=" + Uri.EscapeDataString(param[key]);
                                ++i;
                            }

                            url += "?" + string.Join("&", nameValuePairs);
                        }
                    } else {
                        // POSTの場合、パラメータはnameValuesに登録する。
                        foreach (string key in param.Keys) {
                            // For non-GET requests the URL is left untouched and each pair goes
                            // into the table that is encoded below.
                            nameValues.Add(key, param[key]);
                        }
                    }
                }

                using (var jc = new AndroidJavaClass("net.jalsato.asdk.unity.JalsatoPlatformPlugin"))
                using (var idpjo = jc.CallStatic<AndroidJavaObject>("getInstance"))
                {
                    // The table is always sent as a JSON object, so a GET request sends "{}" here.
                    var nameValuesJson = MiniJSON.JsonEncode(nameValues);
                    var receiver = JalsatoReceiver.Receiver;
                    // Both handlers go through ExecSignRequestCallback. The plugin's payload is
                    // decoded here to a string, which is itself JSON and is decoded again inside
                    // that method.
                    var callback = receiver.AddCallback((json) => {
                        string error = MiniJSON.JsonDecode(json) as string;
                        ExecSignRequestCallback(error, onSuccess);
                    }, (json) => {
                        string error = MiniJSON.JsonDecode(json) as string;
                        ExecSignRequestCallback(error, onFailure);
                    });

                    idpjo.Call("signRequest", receiver.name, callback, url, method, nameValuesJson);
                }
            }
        }

        /// <summary>
        /// (支援端末:Android) バッジ値を取得します。
        /// </summary>
        /// <returns>バッジ値</returns>
        public static int GetBadgeValues()
        {
            GLog.d("Jalsato.Platform#GetBadgeValues");
            if (Application.platform == RuntimePlatform.Android)
            {
                using (var jc = new AndroidJavaClass("net.jalsato.asdk.unity.JalsatoPlatformPlugin"))
                using (var idpjo = jc.CallStatic<AndroidJavaObject>("getInstance"))
                {
                    // The Java method name is singular (getBadgeValue), even though the C# method
                    // name is plural.
                    return idpjo.Call<int>("getBadgeValue");
                }
            }

            return 0;
        }

        /// <summary>
        /// (支援端末:Android) バッジ値を更新します。
        /// </summary>
        /// <param name="onUpdated">更新時のコールバック関数 引数は変更後の値</param>
        public static void UpdateBadgeValues(Action<int> onUpdated)
        {
            GLog.d("Jalsato.Platform#UpdateBadgeValues");
            if (Application.platform == RuntimePlatform.Android)
            {
                using (var jc = new AndroidJavaClass("net.jalsato.asdk.unity.JalsatoPlatformPlugin"))
                using (var idpjo = jc.CallStatic<AndroidJavaObject>("getInstance"))
                {
                    var receiver = JalsatoReceiver.Receiver;
                    // The handler is stored on the receiver instead of being registered through
                    // AddCallback. The plugin is called without a receiver name or callback id, so
                    // delivery of the new value depends on how the receiver uses this stored
                    // handler.
                    receiver.SetBadgeCountCallback(onUpdated);
                    idpjo.Call("updateBadgeValue");
                }
            }
        }

        /// <summary>
        /// リクエスト時のトラッキングに情報に利用する定義義済み属性の値をJSON形式の文字列で返します。
        /// </summary>
        /// <returns>定義済みトラッキング属性とその値が入ったJsonデータの文字列</returns>
        public static string GetRequestAttribute()
        {
            // On other platforms this stays null, yet the filtering below still runs. If the
            // decoded value is not a JSON object, an empty object "{}" is returned.
            string platformArgsJson = null;
            if (Application.platform == RuntimePlatform.Android)
            {
                using (var jc = new AndroidJavaClass("net.jalsato.asdk.unity.JalsatoPlatformPlugin"))
                using (var idpjo = jc.CallStatic<AndroidJavaObject>("getInstance"))
                {
                    platformArgsJson = idpjo.Call<string>("getPlatformArgs");
                }
            }

            var args = MiniJSON.JsonDecode(platformArgsJson) as Hashtable;
            var requestArgs = new Hashtable();
            if (args != null) {
                foreach (string key in args.Keys) {
                    // Keeps every key except those starting with "." and the key "url". For
                    // example, {".id":1,"url":"/x","lang":"ja"} becomes {"lang":"ja"}.
                    if (!key.StartsWith(".") && key != "url") {
                        requestArgs.Add(key, args[key]);
                    }
                }
            }

            platformArgsJson = MiniJSON.JsonEncode(requestArgs);
            return platformArgsJson;
        }

        /// <summary>
        /// (支援端末：Android)プッシュ通知設定を取得します。
        /// </summary>
        /// <returns>設定状態。true:ON, false:OFF</returns>
        public static bool GetNotificationEnabled()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                // The settings getters and setters use a separate Java plugin class from the rest
                // of this file.
                using (var jc = new AndroidJavaClass("net.jalsato.asdk.unity.JalsatoPlatformSettingsPlugin"))
                using (var idpjo = jc.CallStatic<AndroidJavaObject>("getInstance"))
                {
                    return idpjo.Call<bool>("getNotificationEnabled");
                }
            }

            return false;
        }

        /// <summary>
        /// (支援端末：Android)プッシュ通知設定を変更します。
        /// </summary>
        /// <param name="isEnabled">設定値 ON:true, OFF:false</param>
        public static void SetNotificationEnabled(bool isEnabled)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                using (var jc = new AndroidJavaClass("net.jalsato.asdk.unity.JalsatoPlatformSettingsPlugin"))
                using (var idpjo = jc.CallStatic<AndroidJavaObject>("getInstance"))
                {
                    idpjo.Call("setNotificationEnabled", isEnabled);
                }
            }
        }

        /// <summary>
        /// (支援端末：Android)PF通知設定を取得します。
        /// </summary>
        /// <returns>設定状態。true:ON, false:OFF</returns>
        public static bool GetLocalNotificationEnabled()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                using (var jc = new AndroidJavaClass("net.jalsato.asdk.unity.JalsatoPlatformSettingsPlugin"))
                using (var idpjo = jc.CallStatic<AndroidJavaObject>("getInstance"))
                {
                    return idpjo.Call<bool>("getLocalNotificationEnabled");
                }
            }

            return false;
        }

        /// <summary>
        /// (支援端末：Android)PF通知設定を変更します。
        /// </summary>
        /// <param name="isEnabled">設定値 ON:true, OFF:false</param>
        public static void SetLocalNotificationEnabled(bool isEnabled)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                using (var jc = new AndroidJavaClass("net.jalsato.asdk.unity.JalsatoPlatformSettingsPlugin"))
                using (var idpjo = jc.CallStatic<AndroidJavaObject>("getInstance"))
                {
                    idpjo.Call("setLocalNotificationEnabled", isEnabled);
                }
            }
        }

        /// <summary>
        /// (支援端末：Android)プッシュ通知位置設定を取得します。
        /// </summary>
        /// <returns>設定状態。ON:true, OFF:false</returns>
        public static bool IsNotificationsAtScreenBottom()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                using (var jc = new AndroidJavaClass("net.jalsato.asdk.unity.JalsatoPlatformSettingsPlugin"))
                using (var idpjo = jc.CallStatic<AndroidJavaObject>("getInstance"))
                {
                    return idpjo.Call<bool>("isNotificationsAtScreenBottom");
                }
            }

            return false;
        }

        /// <summary>
        /// (支援端末：Android)プッシュ通知位置設定を設定します。
        /// </summary>
        /// <param name="isEnabled">設定値 ON:true, OFF:false</param>
        public static void SetNotificationsAtScreenBottom(bool isEnabled)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                using (var jc = new AndroidJavaClass("net.jalsato.asdk.unity.JalsatoPlatformSettingsPlugin"))
                using (var idpjo = jc.CallStatic<AndroidJavaObject>("getInstance"))
                {
                    idpjo.Call("setNotificationsAtScreenBottom", isEnabled);
                }
            }
        }
        #endregion

        #region Private functions

        /// <summary>
        /// SignRequest()で使用するコールバック関数を登録することを目的とした関数です。
        /// </summary>
        /// <param name="json">Json文字列</param>
        /// <param name="callback">SignRequest()と同じコールバック関数</param>
        private static void ExecSignRequestCallback(string json, Action<int, Hashtable, string> callback)
        {
            // Expects a JSON object with responseCode, headers and guid. Missing keys leave a code
            // of 0 and null headers. The body is not part of this payload and is fetched
            // separately.
            var table = MiniJSON.JsonDecode(json) as Hashtable;
            if (table != null) {
                int code = 0;
                Hashtable headers = null;
                string response = string.Empty;
                string guid = string.Empty;

                if (table.ContainsKey("responseCode")) {
                    // The decoder yields the code as a double, so it is unboxed and truncated;
                    // 200.0 becomes 200.
                    code = (int)(double)table["responseCode"];
                }

                if (table.ContainsKey("headers")) {
                    // The as-cast leaves headers null when the value is not a JSON object, so
                    // callbacks must accept a null Hashtable.
                    headers = table["headers"] as Hashtable;
                }

                if (table.ContainsKey("guid")) {
                    guid = (string)table["guid"];
                }

                using (var jc = new AndroidJavaClass("net.jalsato.asdk.unity.JalsatoPlatformPlugin"))
                using (var idpjo = jc.CallStatic<AndroidJavaObject>("getInstance"))
                {
                    // The body is fetched from the plugin by guid before the callback check, so it
                    // is requested even when no callback was given.
                    response = idpjo.Call<string>("getResponse", guid);

                    if (callback != null) {
                        callback(code, headers, response);
                    }
                }
            } else {
                // A payload that does not decode to an object skips the callback entirely, so the
                // caller's success or failure handler never runs.
                GLog.e("json decode error: " + json);
            }
        }
        #endregion
    }
}
