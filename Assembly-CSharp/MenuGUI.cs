/*
 * Runs the main menu as a small state machine: OnGUI paints the full-screen background and then
 * calls whichever screen method currentGUIMethod holds, and buttons switch screens by reassigning
 * that delegate. Start asks the platform to log in when the network status allows and the player
 * is not yet authorized, computes sw and sh as one percent of the screen, restores the sound state
 * and selects MainMenu. Track and weather buttons set one of the static *_selected flags and then
 * load a race scene. Static fields hold sound, unlock and selection state, so their values outlast
 * the menu object when another scene loads.
 */
using UnityEngine;
using System.Collections;
using Jalsato;
using System.Collections.Generic;
using System.IO;

public class MenuGUI : MonoBehaviour {



    string id;
    string userName ;
    User localUser;
    public Texture2D Header;
	public Texture2D TutorialBG;
	public GUIStyle play;
	public  GUIStyle custbtn;
    public GUIStyle quickrace;
	public GUIStyle Sound_on;
    public GUIStyle Sound_off;
	public GUIStyle help;
	public GUIStyle trackbtn;
	public GUIStyle backbtn;
	public Texture2D SettingWin;
    public Texture2D S_OFF;
    public Texture2D S_ON;
	public GUIStyle tutorialbtn;
    public GUIStyle slider;
    public GUIStyle thums;
	public GUIStyle sound;
    float horiSlider = 5f;
    /// <summary>
    /// checkSound decides which sound button MainMenu draws, and is_sound_on tells Start whether to
    /// play or pause audio. The toggle always writes both together, and because they are static the
    /// player's choice is kept when the menu scene loads again.
    /// </summary>
    public static bool checkSound = true;
    public static bool is_sound_on = true;

    delegate void GUIMethod();
    /// <summary>
    /// OnGUI calls this with no null check, so it must be assigned before the first GUI pass. Unity
    /// calls Start before the object's first frame, which meets that need.
    /// </summary>
    GUIMethod currentGUIMethod;

    public Texture2D levelBG;
	public static int trackfval;
    public GUIStyle indian_track;
	public GUIStyle monaco_track;
    public GUIStyle australian_track;
    public GUIStyle monaco_track_locked;
    public GUIStyle australian_track_locked;
    public GUIStyle continue_btn;
    /// <summary>
    /// One percent of the screen width and height in pixels, taken once in Start. On a 960 by 640
    /// screen sw is 9.6, so sw * 73.44f places a button about 705 px from the left.
    /// </summary>
    private float sw;
    private float sh;
	/// <summary>
	/// Lets a click on a locked weather tile load its scene anyway, but Start sets it back to
	/// false, overriding any inspector value.
	/// </summary>
	public bool for_testing = false;
	
	AudioClip menuclick;

    static System.Action<User> av;
    StreamReader sreader;
    public GUIStyle Inditrack;
    public GUIStyle aussietrack;
    public GUIStyle candtrack;
    public Texture2D background;
    public GUIStyle close_btn;

	
	/// <summary>
	/// After a pick, exactly one of these is true and the other two are false. Being static, they
	/// can still be read after the menu object is destroyed.
	/// </summary>
	public static bool indian_track_selected = false;
	public static bool canada_track_selected = false;
	public static bool australian_track_selected = false;
	/// <summary>
	/// win_race1 and win_race2 unlock the second and third track buttons in TrackGUI. They default
	/// to false, and this class only reads them.
	/// </summary>
	public static bool win_race1=false;
	public static bool win_race2=false;
    public static bool win_race3 = false;

    /// <summary>
    /// Start checks only for ConnectionFailed; any other value goes on to the login check.
    /// </summary>
    public NetworkConnectionError networkStatus;
    public bool is_testing;

   public GUIStyle sunny_day_locked;
   public GUIStyle sunny_day_unlocked;
   public GUIStyle rainy_day_locked;
   public GUIStyle rainy_day_unlocked;
   public GUIStyle snow_day_locked;
   public GUIStyle snow_day_unlocked;
   public GUIStyle mainmenu_btn;
   /// <summary>
   /// These unlock the sunny, rainy and snow tiles on the weather screen. They default to false and
   /// are only read in this class.
   /// </summary>
   public static bool is_sunnyEnvironment_unlocked;
   public static bool is_rainyEnvironment_unlocked;
   public static bool is_snowEnvironment_unlocked;
   public Texture2D chg_race_text;

    void Start(){
		
		
       
        if (networkStatus == NetworkConnectionError.ConnectionFailed)
        {
            Debug.Log("Oops no network");
        }
        else
        {
            // Login is requested only when the player is not yet authorized. Its callback just
            // logs the returned user, and the menu does not wait for it.
            if (Authorizer.IsAuthorized() == false)
            {
                // do login
                Authorizer.Login(user => {
                    Debug.Log(user.ToString());
                });

            }
        }

		for_testing=false;
        sw = Screen.width / 100f;
        sh = Screen.height / 100f;
		menuclick =(AudioClip)Resources.Load("Sounds/MenuDown");
		trackfval = 0;

        // Restores the sound choice held in the static is_sound_on when the menu scene starts.
        // audio is this object's AudioSource, and pausing AudioListener mutes every source in the
        // scene, not only this one.
        if (is_sound_on)
        {        
            audio.Play();
        }
        else
        {
            AudioListener.pause = true;
            audio.Stop();
        }
        currentGUIMethod = MainMenu; // initial setting

        
	}



    void OnGUI() {

        // The background is drawn first on every GUI pass so that the current screen's controls
        // paint on top of it.
        GUI.DrawTexture(ScaleRect.scaledRect(0, 0, Screen.width, Screen.height), background);

        currentGUIMethod();
    }

    void MainMenu() {
        // Shortcut buttons that load each race scene directly, shown only when is_testing is set
        // in the inspector.
        if (is_testing)
        {
            if (GUI.Button(ScaleRect.scaledRect(sw * 23.44f, sh * 40.78f, sw * 27.08333f, sh * 9.375f), string.Empty, Inditrack)) Application.LoadLevel("UltimateRace_india_track");
            if (GUI.Button(ScaleRect.scaledRect(sw * 43.44f, sh * 40.78f, 260, 60), string.Empty, aussietrack)) Application.LoadLevel("UltimateRace_australia_track");
            if (GUI.Button(ScaleRect.scaledRect(sw * 63.44f, sh * 40.78f, 260, 60), string.Empty, candtrack)) Application.LoadLevel("UltimateRace_canada_track");
        }
        // Assigning the delegate switches screens; the new method draws from the next OnGUI call
        // onward.
        if (GUI.Button(ScaleRect.scaledRect(sw * 73.44f, sh * 71.78f, sw * 27.08333f, sh * 9.375f), string.Empty, play)) currentGUIMethod = TrackGUI;

        

        if (GUI.Button(ScaleRect.scaledRect(sw * 73.44f, sh * 84.97f, sw * 27.08333f, sh * 9.375f), string.Empty, quickrace)) currentGUIMethod = quick_race_page;

      
        // Only one of the two sound buttons is drawn at a time, chosen by checkSound. A click
        // flips both static flags, pauses or resumes the AudioListener, and stops or plays this
        // object's AudioSource.
        if (checkSound)
        {
            if (GUI.Button(ScaleRect.scaledRect(sw * 1.563f, sh * 90.1875f, sw * 12.5f, sh * 9.0625f), string.Empty, Sound_on))
            {
                is_sound_on = false;
                checkSound = false;
                AudioListener.pause = true;
                audio.Stop();
                GUI.Button(ScaleRect.scaledRect(sw * 1.563f, sh * 90.1875f, sw * 12.5f, sh * 9.0625f), string.Empty, Sound_off);
            }
        }

        else
            if (!checkSound)
                if (GUI.Button(ScaleRect.scaledRect(sw * 1.563f, sh * 90.1875f, sw * 12.5f, sh * 9.0625f), string.Empty, Sound_off))
                {
                    is_sound_on = true;
                    AudioListener.pause = false;
                    checkSound = true;
                    audio.Play();
                    GUI.Button(ScaleRect.scaledRect(sw * 1.563f, sh * 90.1875f, sw * 12.5f, sh * 9.0625f), string.Empty, Sound_on);

                }









       
        if (GUI.Button(ScaleRect.scaledRect(sw * 14.2708f, sh * 90.1875f, sw * 12.5f, sh * 9.0625f), string.Empty, help)) currentGUIMethod = help_pg;
		
    }

    void help_pg() {
        // Loads the tutorial textures from Resources on every call, replacing any Header and
        // TutorialBG set in the inspector.
        Header = (Texture2D)Resources.Load("F1 race_ui/tutorial/tutorial text");
        TutorialBG = (Texture2D)Resources.Load("F1 race_ui/tutorial/tutorial_BG");
       
        // The return value is ignored, so this button only shows the backbtn style as the help
        // panel.
        GUI.Button(ScaleRect.scaledRect(sw * 12.25f, sh * 20.9375f, sw * 67.7083f, sh * 46.875f), string.Empty, backbtn);
        // Closing help returns to MainMenu on the next GUI pass.
        if (GUI.Button(ScaleRect.scaledRect(sw * 76.9583f, sh * 11.25f, sw * 9.667f, sh * 14.5f), string.Empty, close_btn)) currentGUIMethod = MainMenu;
    }

	/// <summary>
	/// Waits one second of scaled game time and then loads the India track. It runs only when
	/// passed to StartCoroutine.
	/// </summary>
	IEnumerator GameStart(){
		yield return new WaitForSeconds (1f);
		Application.LoadLevel("UltimateRace_india_track");
	}
    void TrackGUI()
    {
		Texture2D tracklevelBG = (Texture2D) Resources.Load("Kingfisher_splash/kingfisher splash screen_bg");
    
        
		
        // Track buttons are stacked at 73.4% across, in rows at 61.6%, 73.8% and 85.0% of the
        // screen height. The first track is always available.
        if (GUI.Button(ScaleRect.scaledRect(sw * 73.4375f, sh * 61.5938f, sw * 27.08333f, sh * 9.375f), string.Empty, indian_track))
        {
            indian_track_selected = true;
            australian_track_selected = false;
            canada_track_selected = false;
            Application.LoadLevel("UltimateRace_india_track");
        }

        // The second slot needs win_race1. While it is locked, monaco_track_locked is drawn and a
        // click does nothing. When it is open, the click loads the canada scene and selects
        // canada_track_selected.
        if (win_race1)
        {
			if (GUI.Button(ScaleRect.scaledRect(sw * 73.4375f, sh * 73.7813f, sw * 27.08333f, sh * 9.375f), string.Empty, monaco_track))
	            {   
                    Application.LoadLevel("UltimateRace_canada_track");
                    canada_track_selected = true;
                    indian_track_selected = false;
                    australian_track_selected = false;
	            }

        }
        else
            if (GUI.Button(ScaleRect.scaledRect(sw * 73.4375f, sh * 73.7813f, sw * 27.08333f, sh * 9.375f), string.Empty, monaco_track_locked)){

	        }
        // The third slot needs win_race2. When it is open, the click loads the australia scene and
        // selects australian_track_selected.
        if (win_race2)
        {
			if (GUI.Button(ScaleRect.scaledRect(sw * 73.4375f, sh * 84.9688f, sw * 27.08333f, sh * 9.375f), string.Empty, australian_track))
			{
                australian_track_selected = true;
                indian_track_selected = false;
                canada_track_selected = false;
                 Application.LoadLevel("UltimateRace_australia_track");
            }
			 
		  }
          else
            if (GUI.Button(ScaleRect.scaledRect(sw * 73.4375f, sh * 84.97f, sw * 27.08333f, sh * 9.375f), string.Empty, australian_track_locked))
            {

            }
       
    }

    void quick_race_page()
    {
		Texture2D tracklevelBG = (Texture2D) Resources.Load("Kingfisher_splash/kingfisher splash screen_bg");
        



        
        // Heading above the three weather tiles, placed 20.8% across and 26.6% down.
        GUI.DrawTexture(ScaleRect.scaledRect(sw * 20.833f, sh * 26.56525f, sw * 17.5f, sh * 3.125f), chg_race_text);
        // The tiles run left to right as sunny, snow and rainy, each 25.5% of the width, at 10.4%,
        // 36.5% and 62.25%. On a 960 px screen that is x = 100, 350 and about 598 px, each about
        // 245 px wide.
        if (is_sunnyEnvironment_unlocked){
			if (GUI.Button(ScaleRect.scaledRect(sw * 10.4167f, sh * 31.25f, sw * 25.5208f, sh * 22.0313f), string.Empty, sunny_day_unlocked))
			{
                indian_track_selected = true;
                australian_track_selected = false;
                canada_track_selected = false;	
				Application.LoadLevel("UltimateRace_india_track");
			}
		}
			else
               
                if (GUI.Button(ScaleRect.scaledRect(sw * 10.4167f, sh * 31.25f, sw * 25.5208f, sh * 22.0313f), string.Empty, sunny_day_locked))
                {
                // A locked tile loads its scene only when for_testing is true, and Start has reset
                // it to false.
                if(for_testing==true)
                Application.LoadLevel("UltimateRace_india_track");


			}
        if (is_snowEnvironment_unlocked){
			if (GUI.Button(ScaleRect.scaledRect(sw * 36.4583f, sh * 31.25f, sw * 25.5208f, sh * 22.0313f), string.Empty, snow_day_unlocked))
			{
                // The snow tile selects canada_track_selected and loads the canada scene.
                canada_track_selected = true;
                indian_track_selected = false;
                australian_track_selected = false;	
				Application.LoadLevel("UltimateRace_canada_track");
			}
		}
			else
                if (GUI.Button(ScaleRect.scaledRect(sw * 36.4583f, sh * 31.25f, sw * 25.5208f, sh * 22.0313f), string.Empty, snow_day_locked))
                {
                    if (for_testing == true)
                        Application.LoadLevel("UltimateRace_canada_track");
                }

        if (is_rainyEnvironment_unlocked) {
			if (GUI.Button(ScaleRect.scaledRect(sw * 62.25f, sh * 31.25f, sw * 25.5208f, sh * 22.0313f), string.Empty, rainy_day_unlocked))
			{
                // The rainy tile selects australian_track_selected and loads the australia scene.
                australian_track_selected = true;	
                indian_track_selected = false;
                canada_track_selected = false;
				Application.LoadLevel("UltimateRace_australia_track");
			}
		}
			else
                if (GUI.Button(ScaleRect.scaledRect(sw * 62.25f, sh * 31.25f, sw * 25.5208f, sh * 22.0313f), string.Empty, rainy_day_locked))
                {
                    if (for_testing == true)
                        Application.LoadLevel("UltimateRace_australia_track");
                }

        

        // Returns to MainMenu without loading a scene.
        if (GUI.Button(ScaleRect.scaledRect(sw * 73.4375f, sh * 81.9688f, sw * 27.08333f, sh * 9.375f), string.Empty, mainmenu_btn))
        {
            currentGUIMethod = MainMenu;
        }
    }



   
}

public class ScaleRect : MonoBehaviour
{
    /// <summary>
    /// These start at 960 by 640, but scaledRect overwrites them with the live screen size on every
    /// call.
    /// </summary>
    public static float customWidth = 960f;
    public static float customHeight = 640f;
    public static Rect returnRect;

    /// <summary>
    /// Both reference sizes equal the current screen, so each factor such as Screen.width /
    /// customWidth is in effect 1 and the input comes back as the same Rect. For example, (705,
    /// 460, 260, 60) stays (705, 460, 260, 60). Callers must therefore pass pixel values, as
    /// MenuGUI does with its sw and sh multiples. returnRect keeps the last result.
    /// </summary>
    public static Rect scaledRect(float x, float y, float width, float height)
    {
        customWidth = Screen.width;
        customHeight = Screen.height;
        x = x * Screen.width / customWidth;
        y = y * Screen.height / customHeight;
        width = width * Screen.width / customWidth;
        height = height * Screen.height / customHeight;
        returnRect = new Rect(x, y, width, height);
        return returnRect;

    }

}
