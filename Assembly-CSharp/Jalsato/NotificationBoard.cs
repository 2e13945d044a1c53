/*
 * Opens the Android plugin's notification board screens, one for games and one for the social
 * list, and does nothing on other platforms. Each method fetches the plugin singleton, calls one
 * Java method with no arguments, and disposes both Java handles without waiting for any result.
 */
using UnityEngine;

namespace Jalsato
{
    /// <summary>
    /// (支援端末：Android) 通知ボードを表示するクラスです。
    /// </summary>
    public class NotificationBoard
    {
        /// <summary>
        /// ゲーム通知ボードを表示します。
        /// </summary>
        public static void LaunchGame()
        {
            GLog.d("Jalsato.NotificationBoard#LaunchGame");
            if (Application.platform == RuntimePlatform.Android)
            {
                using (var jc = new AndroidJavaClass("net.jalsato.asdk.unity.NotificationBoardPlugin"))
                using (var idpjo = jc.CallStatic<AndroidJavaObject>("getInstance"))
                {
                    // LaunchGame maps to the Java method launchAppList, and LaunchSns below maps
                    // to launchSnsList.
                    idpjo.Call("launchAppList");
                }
            }
        }

        /// <summary>
        /// CL通知ボードを表示します。
        /// </summary>
        public static void LaunchSns()
        {
            GLog.d("Jalsato.NotiticationBoard#LaunchSns");
            if (Application.platform == RuntimePlatform.Android)
            {
                using (var jc = new AndroidJavaClass("net.jalsato.asdk.unity.NotificationBoardPlugin"))
                using (var idpjo = jc.CallStatic<AndroidJavaObject>("getInstance"))
                {
                    idpjo.Call("launchSnsList");
                }
            }
        }
    }
}
