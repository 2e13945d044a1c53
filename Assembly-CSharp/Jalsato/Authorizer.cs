/*
 * Wraps the Android authorizer plugin for login state, login, logout, grade upgrade and OAuth
 * token lookup. The login check and token getters call the plugin singleton synchronously through
 * JNI and return false or null on other platforms. Login, logout and upgrade go through
 * JalsatoReceiver.CallPlugin and answer later through callbacks that the receiver runs when
 * Android replies.
 */
using UnityEngine;
using System;

namespace Jalsato
{
    /// <summary>
    /// (支援端末：Android) ログインとログアウト、認証情報を取り扱うクラスです。
    /// </summary>
    public class Authorizer
    {
        /// <summary>
        /// ログインしているかどうかを取得します。
        /// </summary>
        /// <returns>ログインしている場合はtrue</returns>
        public static bool IsAuthorized()
        {
            GLog.d("Jalsato.Authorizer#IsAuthorized");
            if (Application.platform == RuntimePlatform.Android)
            {
                // Both JNI handles are disposed when the block ends, so each call fetches the
                // plugin singleton again.
                using (var jc = new AndroidJavaClass("net.jalsato.asdk.unity.AuthorizerPlugin"))
                using (var idpjo = jc.CallStatic<AndroidJavaObject>("getInstance"))
                {
                    return idpjo.Call<bool>("isAuthorized");
                }
            }

            return false;
        }

        /// <summary>
        /// ログインします。
        /// </summary>
        /// <param name="onSuccess">ログイン後に呼び出されるコールバック関数 引数はログインしたユーザー</param>
        public static void Login(Action<User> onSuccess)
        {
            GLog.d("Jalsato.Authorizer#Login");
            // Off Android, CallPlugin does nothing, so onSuccess never runs; plugin failures are
            // decoded and only logged as warnings.
            JalsatoReceiver.CallPlugin("AuthorizerPlugin", "login", (json) => {
                if (onSuccess != null) {
                    // Deserialize yields null for JSON that is not an object, and that null is
                    // passed on.
                    onSuccess(User.Deserialize(json));
                }
            }, GLog.w);
        }

        /// <summary>
        /// ログアウトします。
        /// </summary>
        /// <param name="onSuccess">ログアウト後に呼び出されるコールバック関数 引数はログアウトしたユーザー</param>
        public static void Logout(Action<User> onSuccess)
        {
            GLog.d("Jalsato.Authorizer#Logout");
            JalsatoReceiver.CallPlugin("AuthorizerPlugin", "logout", (json) => {
                if (onSuccess != null) {
                    onSuccess(User.Deserialize(json));
                }
            }, GLog.w);
        }

        /// <summary>
        /// ユーザーのグレードを上げます。
        /// </summary>
        /// <param name="grade">グレード</param>
        /// <param name="onSuccess">成功時のコールバック関数</param>
        /// <param name="onFailure">失敗時のコールバック関数</param>
        public static void Upgrade(User.UserGrade grade, Action<string> onSuccess, Action<string> onFailure)
        {
            GLog.d("Jalsato.Authorizer#Upgrade");
            // The grade goes to the plugin as its number, 1 for G1 or 2 for G2, after the receiver
            // name and callback identifier.
            JalsatoReceiver.CallPlugin("AuthorizerPlugin", "upgrade", (json) => {
                if (onSuccess != null) {
                    // The success payload is decoded as JSON; anything other than a JSON string
                    // reaches onSuccess as null.
                    onSuccess(MiniJSON.JsonDecode(json) as string);
                }
            }, onFailure, (int)grade);
        }

        /// <summary>
        /// OAuthアクセストークンを取得します。
        /// </summary>
        public static string GetOAuthAccessToken()
        {
            return GetString("getOAuthAccessToken");
        }

        /// <summary>
        /// OAuthアクセストークンシークレットを取得します。
        /// </summary>
        public static string GetOAuthAccessTokenSecret()
        {
            return GetString("getOAuthAccessTokenSecret");
        }

        /// <summary>
        /// Serves both token getters: calls the named no-argument Java method on the plugin
        /// singleton and returns its string, or null when not on Android.
        /// </summary>
        private static string GetString(string method)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                using (var jc = new AndroidJavaClass("net.jalsato.asdk.unity.AuthorizerPlugin"))
                using (var idpjo = jc.CallStatic<AndroidJavaObject>("getInstance"))
                {
                    return idpjo.Call<string>(method);
                }
            }

            return null;
        }
    }
}
