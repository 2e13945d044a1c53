/*
 * Opens the dashboard on Android by passing the parameter table to the plugin's launch method as
 * JSON; elsewhere it does nothing and nothing calls back.
 */
using UnityEngine;
using System.Collections;

namespace Jalsato
{
    /// <summary>
    /// (支援端末：Android) ダッシュボードを表示するクラスです。
    /// </summary>
    public class Dashboard
    {
        /// <summary>
        /// ダッシュボードを表示します。
        /// </summary>
        /// <param name="parameters">表示する画面を指定するパラメータ(KeyModeなど)</param>
        public static void Launch(Hashtable parameters)
        {
            GLog.d("Jalsato.Dashboard#Launch");
            if (Application.platform == RuntimePlatform.Android)
            {
                using (var jc = new AndroidJavaClass("net.jalsato.asdk.unity.DashboardPlugin"))
                using (var idpjo = jc.CallStatic<AndroidJavaObject>("getInstance"))
                {
                    // JsonEncode turns a null table into the text null and writes each key in its
                    // string form.
                    idpjo.Call("launch", MiniJSON.JsonEncode(parameters));
                }
            }
        }
    }
}
