/*
 * Main menu of the demo: five rows of three buttons. Fourteen buttons load a named scene each, and
 * one shows the request attribute JSON in a text box. Start calls Authorizer.Login only when
 * IsAuthorized is false, and logs the returned user. Each OnGUI pass sets up the skin's box style
 * before drawing.
 */
using System;
using UnityEngine;
using Jalsato;

[ExecuteInEditMode]
public class MainScene : MonoBehaviour
{
    #region Private members
    // 表示用の文字列
    string _result;

    /// <summary>
    /// Style for the result box; reassigned on every OnGUI pass.
    /// </summary>
    GUIStyle boxStyle ;
    #endregion

    #region Unity lifecycle methods

    void Start ()
    {
        // The empty branch skips login when the Authorizer already reports authorization.
        if(Authorizer.IsAuthorized()) {
        } else {
            Authorizer.Login( delegate (User user) {
                Debug.Log(user);
            } );
        }
    }

    void Update ()
    {
    }

    void OnGUI ()
    {

        // The string-to-GUIStyle conversion looks up the style in the current GUI.skin, which can
        // only be used inside OnGUI. Setting wordWrap and upper-left alignment here changes that
        // shared skin style, so other boxes drawn with the same skin get them too.
        boxStyle = (GUIStyle)"box";
        boxStyle.wordWrap = true;
        boxStyle.alignment = TextAnchor.UpperLeft;

        float x = 50.0f;
        float y = 50.0f;
        float gap = 10.0f;
        float height = 100.0f;
        // Three columns with two gaps: (1024 - 100 - 20) / 3 ≈ 301.3 pixels on a 1024-wide screen.
        float width = (Screen.width - x*2 - gap*2) / 3;
        if (GUI.Button(new Rect(x, y, width, height), "Platform")) {
            Application.LoadLevel("PlatformScene");
        }
        x += width + gap;
        if (GUI.Button(new Rect(x, y, width, height), "Authorizer")) {
            Application.LoadLevel("AuthorizerScene");
        }
        x += width + gap;
        if (GUI.Button(new Rect(x, y, width, height), "User")) {
            Application.LoadLevel("UserScene");
        }
        
        // Each new row resets x to the left margin and moves y down by height + gap, 110 pixels.
        x = 50.0f;
        y += height + gap;
        if (GUI.Button(new Rect(x, y, width, height), "Achievement")) {
            Application.LoadLevel("AchievementScene");
        }
        x += width + gap;
        if (GUI.Button(new Rect(x, y, width, height), "Leaderboard")) {
            Application.LoadLevel("LeaderboardScene");
        }
        x += width + gap;
        if (GUI.Button(new Rect(x, y, width, height), "ModeratedText")) {
            Application.LoadLevel("ModeratedTextScene");
        }
        
        x = 50.0f;
        y += height + gap;
        if (GUI.Button(new Rect(x, y, width, height), "InviteDialog")) {
            Application.LoadLevel("InviteDialogScene");
        }
        x += width + gap;
        if (GUI.Button(new Rect(x, y, width, height), "ShareDialog")) {
            Application.LoadLevel("ShareDialogScene");
        }
        x += width + gap;
        if (GUI.Button(new Rect(x, y, width, height), "RequestDialog")) {
            Application.LoadLevel("RequestDialogScene");
        }

        x = 50.0f;
        y += height + gap;
        if (GUI.Button(new Rect(x, y, width, height), "Dashboard")) {
            Application.LoadLevel("DashboardScene");
        }

        x += width + gap;
        if (GUI.Button(new Rect(x, y, width, height), "LocalNotification")) {
            Application.LoadLevel("LocalNotificationScene");
        }
        x += width + gap;
        if (GUI.Button(new Rect(x, y, width, height), "NotificationBoard")) {
            Application.LoadLevel("NotificationBoardScene");
        }
        
        x = 50.0f;
        y += height + gap;
        if (GUI.Button(new Rect(x, y, width, height), "Wallet")) {
            Application.LoadLevel("WalletScene");
        }
        x += width + gap;
        if (GUI.Button(new Rect(x, y, width, height), "Widget")) {
            Application.LoadLevel("WidgetScene");
        }
        x += width + gap;
        if (GUI.Button(new Rect(x, y, width, height), "Load Request Attribute")) {
            _result = string.Empty;
            // The attribute string is run through StringUtility.formatJSON before display. The
            // call returns at once, so _result is replaced on the same click.
            string attribute = Platform.GetRequestAttribute();
            _result = string.Format("Request Attribute json={0}", StringUtility.formatJSON(attribute));
        }
        
        
        x = 50.0f;
        y += height + gap;
        // The box is width*3 wide, two gaps narrower than a button row, and three rows tall; word
        // wrapping keeps long JSON inside it.
        GUI.Box(new Rect(x, y, width * 3, height * 3), _result,boxStyle);
    }
    #endregion
}
