/*
 * Draws an immediate-mode test panel of buttons that call the Jalsato Authorizer to log in, log
 * out, check authorization, upgrade a grade and read OAuth token strings, and shows each outcome
 * in a text box. Every button first clears _result. Synchronous calls fill it at once, and
 * callbacks fill it later. The box picks up the new text on the next OnGUI pass. With
 * ExecuteInEditMode the panel is also drawn in the editor outside play mode.
 */
using Jalsato;
using UnityEngine;

[ExecuteInEditMode]
public class AuthorizerScene: UnityEngine.MonoBehaviour {
    /// <summary>
    /// Last outcome text shown in the bottom box; it stays null until a button sets it.
    /// </summary>
    string _result;

    public AuthorizerScene() {
        
    }
        
    void Start () {
        
    }
        
    void Update () {
        
    }
        
    void OnGUI() {
        float x = 50.0f,x0 = x;
        float y = 50.0f;
        float gap = 10.0f;
        float height = 75.0f;
        
        // Two equal columns with 50-pixel margins and one gap between them; on a 1024-pixel-wide
        // screen, (1024 - 100 - 10) / 2 = 457 pixels per button.
        float width = (UnityEngine.Screen.width - x*2 - gap) / 2;
        if (UnityEngine.GUI.Button(new UnityEngine.Rect(x0, y, width, height), "Login")) {
            _result = string.Empty;
            Authorizer.Login( delegate (User user) {
                _result = "Login OK : User ID = " + user.id;
            } );
        }
        x0 += width + gap;        
        if (UnityEngine.GUI.Button(new UnityEngine.Rect(x0, y, width, height), "Logout")) {
            _result = string.Empty;
            // The local user from before logout is logged so it can be compared with the one read
            // inside the callback.
            User beforeUser = Platform.GetLocalUser();
            UnityEngine.Debug.Log("LocalUser:" + beforeUser);
            Authorizer.Logout( delegate (User user) {
                
                _result = "Logout OK : User ID = " + user.id;
                UnityEngine.Debug.Log("Logout OK : User ID = " + user.id);
                User user1 = Platform.GetLocalUser();
                UnityEngine.Debug.Log("Logout LocalUser:" + user1);
                // The state after logout is logged three ways: from the user passed to the
                // callback, from its authenticated flag and from Authorizer.IsAuthorized.
                if(user.authenticated) 
                {
                    UnityEngine.Debug.Log("User: Authenticated");
                }
                else
                {
                    UnityEngine.Debug.Log("User : Not Authenticated");
                }
                if(Authorizer.IsAuthorized()) 
                {
                    UnityEngine.Debug.Log("Authorizer : is Authorized");
                }
                else
                {
                    UnityEngine.Debug.Log("Authorizer : is not Authorized");
                }
                                
            });
        }
        x0 = x;
        y += height + gap;
        if (UnityEngine.GUI.Button(new UnityEngine.Rect(x0, y, width, height), "Is Authorized?")) {
            _result = string.Empty;
            bool isAuthzd = Authorizer.IsAuthorized();
            if (isAuthzd) {
                _result = "Auhtorized";
            } else {
                _result = "Not Authorized";
            }
        }
        y += height + gap;
        if (UnityEngine.GUI.Button(new UnityEngine.Rect(x0, y, width, height), "Upgrade to Grade2")) {
            _result = string.Empty;
            // Upgrade takes a success callback and an error callback, and whichever the Authorizer
            // invokes replaces _result.
            Authorizer.Upgrade( User.UserGrade.G2, delegate (string result) {
                _result = "Upgrade OK : result = " + result;
            }, delegate (string error) {
                _result = "Upgrade NG : " + error;
            });
        }
        y += height + gap;
        if (UnityEngine.GUI.Button(new UnityEngine.Rect(x0, y, width, height), "Get OAuthAccessToken")) {
            _result = string.Empty;
            // The token string is returned synchronously and shown in the box unchanged.
            _result = Authorizer.GetOAuthAccessToken();
        }
        x0 += width + gap;    
        if (UnityEngine.GUI.Button(new UnityEngine.Rect(x0, y, width, height),"Get OAuthAccessTokenSecret")) {
            _result = string.Empty;
            _result = Authorizer.GetOAuthAccessTokenSecret();
        }
        
        x0 = x;
        y += height + gap;
        if (UnityEngine.GUI.Button(new UnityEngine.Rect(x0, y, width, height), "Back")) {
            // Loading by name needs the scene to be listed in the build settings.
            UnityEngine.Application.LoadLevel("MainScene");
        }
        y += height + gap;
        // The box is width*2 wide, one gap narrower than the two button columns together, and
        // three rows tall.
        UnityEngine.GUI.Box(new UnityEngine.Rect(x0, y, width*2, height*3), _result);
    }
}
