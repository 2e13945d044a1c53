/*
 * Schedules and cancels device-side notifications through an Android Java plugin, and does nothing
 * but return false on any other runtime platform. Set reads optional entries from a Hashtable
 * under the Key constants and fills defaults for missing ones. It then hands the values to _Set,
 * which registers a callback on the shared receiver so the plugin can report back when the
 * notification fires. Cancel passes the notification id straight to the plugin's singleton and
 * returns the plugin's boolean result.
 */
using UnityEngine;
using System;
using System.Collections;

namespace Jalsato
{
    /// <summary>
    /// ローカル通知について取り扱うクラスです。
    /// </summary>
    public class LocalNotification
    {
        /// <summary>
        /// These are the keys looked up in the Hashtable given to Set. An entry stored under any
        /// other spelling is ignored, and that value keeps its default.
        /// </summary>
        public const string KeyNotifyId = "notifyId";
        public const string KeyTitle = "title";
        public const string KeyMessage = "message";
        public const string KeyBarTitle = "barTitle";
        public const string KeyInterval = "interval";
        public const string KeyCallbackParam = "callbackParam";

        /// <summary>
        /// ローカル通知クラスのコンストラクタです。
        /// </summary>
        public LocalNotification()
        {
        }

        #region CallFunction

        /// <summary>
        /// ローカル通知を設定します。
        /// </summary>
        /// <param name="parameters">パラメータ</param>
        /// <param name="onNotified">当メソッドの終了後に呼び出されるコールバック関数</param>
        /// <returns>結果</returns>
        public static bool Set(Hashtable parameters, Action<string> onNotified)
        {
            GLog.d("Jalsato.LocalNotification#Set");
            // Every value is read only inside this branch, so on other platforms the Hashtable is
            // never inspected and a null table does no harm.
            if (Application.platform == RuntimePlatform.Android)
            {
                int notifyId = 0;
                string title = string.Empty;
                string message = string.Empty;
                string barTitle = string.Empty;
                int interval = 0;
                string cbParam = string.Empty;

                // Each entry that is present is cast directly. notifyId and interval must hold a
                // boxed int and the text entries must hold strings, or the cast throws. A missing
                // key leaves 0 or an empty string.
                if (parameters.ContainsKey(KeyNotifyId)) {
                    notifyId = (int)parameters[KeyNotifyId];
                }

                if (parameters.ContainsKey(KeyTitle)) {
                    title = (string)parameters[KeyTitle];
                }

                if (parameters.ContainsKey(KeyMessage)) {
                    message = (string)parameters[KeyMessage];
                }

                if (parameters.ContainsKey(KeyBarTitle)) {
                    barTitle = (string)parameters[KeyBarTitle];
                }

                if (parameters.ContainsKey(KeyInterval)) {
                    interval = (int)parameters[KeyInterval];
                }

                if (parameters.ContainsKey(KeyCallbackParam)) {
                    cbParam = (string)parameters[KeyCallbackParam];
                }

                return _Set(notifyId, title, message, barTitle, interval, cbParam, onNotified);
            }

            return false;
        }

        /// <summary>
        /// ローカル通知を解除します。
        /// </summary>
        /// <param name="notifyId">通知ID</param>
        public static bool Cancel(int notifyId)
        {
            GLog.d("Jalsato.LocalNotification#Cancel");
            if (Application.platform == RuntimePlatform.Android)
            {
                // The Java class handle and the singleton returned by getInstance are disposed
                // when the block ends, so each call fetches fresh handles.
                using (var jc = new AndroidJavaClass("net.jalsato.asdk.unity.LocalNotificationPlugin"))
                using (var idjo = jc.CallStatic<AndroidJavaObject>("getInstance"))
                {
                    return idjo.Call<bool>("cancel", notifyId);
                }
            }

            return false;
        }

        #endregion

        /// <summary>
        /// Only Set calls this, and only after the Android check, so it assumes the Java plugin is
        /// present. The receiver's object name and the id returned by AddCallback go to Java so the
        /// plugin can address the callback later. The result is the plugin's boolean from set.
        /// </summary>
        private static bool _Set(int notifyId, string title, string message, string barTitle, int interval, string cbParam, Action<string> onNotified)
        {
            using (var jc = new AndroidJavaClass("net.jalsato.asdk.unity.LocalNotificationPlugin"))
            using (var idjo = jc.CallStatic<AndroidJavaObject>("getInstance"))
            {
                var receiver = JalsatoReceiver.Receiver;
                var callback = receiver.AddCallback((json) => {
                    // The payload is decoded as JSON and passed on only if it is a JSON string;
                    // any other value reaches onNotified as null.
                    string name = MiniJSON.JsonDecode(json) as string;
                    if (onNotified != null) {
                        onNotified(name);
                    }
                });

                return idjo.Call<bool>("set", receiver.name, callback, notifyId, title, message, barTitle, interval, cbParam);
            }
        }
    }
}
