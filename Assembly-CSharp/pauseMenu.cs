/*
 * Runs the in-race overlay for the player: OnGUI draws the pause, sound and help buttons while
 * racing, then the pause menu or the help screen when their flags are set. Once any of the six
 * cars finishes, it shows a win or lose banner for 70 OnGUI calls, then the game-over menu,
 * freezes time and sends the score once. The game-over menu works out the score from the race
 * number and whether the player won, and offers continue, replay and leaderboard buttons. The
 * static flags is_paused and is_help_pressed are shared with other scripts. Start must run first,
 * because it fills the sw and sh scale units that every layout rect uses. Score posting is a chain
 * of two web requests: the first reads a player id, and the second submits the score with that id.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using Jalsato;

public class pauseMenu : MonoBehaviour{
	string _result;
	Jalsato.Leaderboard _lb;
	Jalsato.Score _score;
	
	public GUIStyle resume;
	public GUIStyle rstar;
	public GUIStyle menu;
	public GUIStyle Pause;
	public GUIStyle Sound_on;
	public GUIStyle Sound_off;
	public GUIStyle help;
	public GUIStyle continue_btn;
	public GUIStyle replay_btn;
	public GUIStyle main_menu_btn;
	public GUIStyle Skip;
	public GUIStyle style_score;
	public GUIStyle postscorestyle;
    public GUIStyle MainmenuBtnStyle;
    public GUIStyle NextBtnStyle;
    public GUIStyle font_game;
    public Texture2D Lap_set;
    public Texture2D settingsBG;
    public static bool is_paused;
    public static bool is_help_pressed;
    public NewDriving NewDrivingScript;
    public GameObject player_car;
    public GameObject buggyExample1;
    public GameObject buggyExample2;
    public GameObject buggyExample3;
    public GameObject buggyExample4;
    public GameObject buggyExample5;
    public bool you_win;
    public GameObject cam_animation;
    float lap_count_Playercar = 0;
	float lap_count_Buggyexample1 = 0;
	float lap_count_Buggyexample2 = 0;
	float total_time_player;
	bool is_skipped = false;
    StreamWriter swriter;
    StreamReader sreader;
    bool callonce;
    /// <summary>
    /// Read once, when the component is built; the sw and sh units below come from these values.
    /// </summary>
    float width = Screen.width;
    float Height = Screen.height;
    /// <summary>
    /// One percent of the screen width and height, so sw * 73.44 is 73.44% of the width (about 940
    /// px on a 1280-wide screen).
    /// </summary>
    float sw;
    float sh;
    /// <summary>
    /// Set once in the first Update from the player's rank; nothing shown reads it later.
    /// </summary>
    bool winORlose;
    int minutes;
	int seconds;
	int hundredths;
    public GUIStyle textDisplayStyle;
    string url;
    string url1;
    /// <summary>
    /// Filled by ProcessResponse from the first request's reply and sent in the second request's
    /// query string.
    /// </summary>
    string playerid = string.Empty;
    string postResult = string.Empty;
	int b = 1;
   
   
    bool playeridflag;
    bool resultflag;
	bool check_rank;
	int speed;
	int total_laps;
    public GUIStyle continueBtnStyle;
    public GUIStyle font_post_Style;
    private Texture2D dialogBG;
    bool post_success_flag;
    /// <summary>
    /// Counts OnGUI calls after a car finishes; the banner shows until it reaches 70, and then the
    /// game-over menu takes over.
    /// </summary>
    public int g_over_var;
    public GUIStyle racbtn;
    public GUIStyle setting;
    public GUIStyle indian_track;
	public GUIStyle canada_track;
	public GUIStyle australian_track;
	public Texture2D Header;
	public Texture2D TutorialBG;
	public GameObject race_no_text;
	public GameObject score_text;
	public NetworkConnectionError networkStatus;
	/// <summary>
	/// 0 until the game-over menu first runs; it is then set to 1 so the score is sent only once.
	/// </summary>
	public int go_once;
	Leaderboard ld;

    public float total_score;
    public Texture2D score_texture;
    public Texture2D tex_gameOver;
    public GUIStyle leader_btn;
    public GUIStyle help_tutorial_btn;
    public GUIStyle close_btn;
    public GUITexture hudImage;
    public GUITexture Lap_and_timeImage;
    public GUITexture logoImage;
    public Texture2D you_win_texture;
    public Texture2D you_lose_texture;

    #region awake
    void Awake()
	{
	}
	#endregion awake

	#region start
	// Use this for initialization
	void Start () {

        ld = GetComponent<Leaderboard>();
        if (Screen.width > 900)
        {
            // Screens wider than 900 px get the medium-resolution font, and all others get the
            // small one.
            race_no_text.guiText.font = GetComponent<Lap_count>().font_for_medium_resln;
        }
        else
        {
            race_no_text.guiText.font = GetComponent<Lap_count>().font_for_less_resln;

        }

        sw = width / 100.0f;
        sh = Height / 100.0f;
        // With a 1920x1080 screen, sw = 19.2 and sh = 10.8, so the HUD inset starts at x ≈ -951
        // and is about 1584 px wide.
        hudImage.pixelInset = ScaleRect.scaledRect(sw * -49.5521f,sh * -46.0725f,sw * 82.5f,sh * 11.0938f);                    //  set the position of HUD of game and resize it wrt to resolution.
        logoImage.pixelInset = ScaleRect.scaledRect(sw * -49.8333f, sh * 26.5625f, sw * 17.5f, sh * 20.3125f);                 // set the position of logo and resize it with resln
        Lap_and_timeImage.pixelInset = ScaleRect.scaledRect(sw * 11.4583f, sh * 33.9063f, sw * 36.9792f, sh * 13.4375f);       // same as above
        race_no_text.guiText.pixelOffset = new Vector2(0, sh * -0.7f);                                                          // set the position of race no: text
       
        you_win = false;
        g_over_var = 0;
        // Time scale and static fields keep their values across level loads, so a scene entered
        // from a frozen game-over or pause screen has to restore them here.
        Time.timeScale = 1.0f;
		
        post_success_flag = false;
		
        // to get the motor_sound in NewDriving script
        NewDrivingScript = GetComponent<NewDriving>();
        is_paused = false;
        is_help_pressed = false;
        callonce = false;
        winORlose = false;
        check_rank = false;
		
		total_laps = GetComponent<Lap_count>().Total_lap;


    }
	#endregion start

	#region Update
	void Update () {
		 
		
		
        // The rank is sampled only on the first Update, so later rank changes do not alter
        // winORlose.
        if (!check_rank)
        {
            if (NewDriving.my_rank == "1")
            {
                winORlose = true;
            }
            else
            {
                winORlose = false;
            }
            check_rank = true;
        }



        // you_win stays true once set; OnGUI then hides the pause, sound and help row, and
        // GameOverMenu takes the win branch.
        if (player_car.GetComponent<Lap_count>().Race_completed && NewDriving.my_rank == "1")
        {
            you_win = true;
        }
	}
	#endregion update

	#region GameOverMenu
	/// <summary>
	/// Runs on every OnGUI call after the banner period. It sets total_score from the race number
	/// and the result: a win is 10000, 20000 or 30000 times the race number plus the Lap_count
	/// bonus (race 2 with a bonus of 500 gives 20500), and a loss is the bonus alone.
	/// </summary>
	void GameOverMenu() { 


        // Sets this GUI's draw order through the depth value kept in NewDriving.
        NewDriving.guiDepth = 1;
        GUI.depth = NewDriving.guiDepth;
        // The background is loaded once and then reused on each later call.
        if (tex_gameOver == null)
        {
            tex_gameOver = (Texture2D)Resources.Load("Kingfisher_splash/kingfisher splash screen_bg");
        }
        GUI.DrawTexture(ScaleRect.scaledRect(0, 0, Screen.width, Screen.height), tex_gameOver);
      
        if (you_win)
        {
            if (NewDrivingScript.Race_no == 1)
            {
			total_score =(10000)+(GetComponent<Lap_count>().bonus);
               
            // Continue after race 1 unlocks the next environment, loads the second track and marks
            // it as the selected track.
            if (GUI.Button( ScaleRect.scaledRect(sw*73.44f, sh*73.78f, sw*27.08333f, sh*9.375f), "", continue_btn)){
				
					MenuGUI.win_race1 = true;
					MenuGUI.is_sunnyEnvironment_unlocked = true;
					Application.LoadLevel("UltimateRace_canada_track");
					MenuGUI.canada_track_selected = true;
					MenuGUI.indian_track_selected = false;
					MenuGUI.australian_track_selected = false;
			}
			
			 if (GUI.Button( ScaleRect.scaledRect(sw*73.44f, sh*84.97f, sw*27.08333f, sh*9.375f), "", replay_btn)){
				
					Application.LoadLevel("UltimateRace_india_track");
					MenuGUI.win_race1 = true;
					MenuGUI.is_sunnyEnvironment_unlocked = true;
			 }
            
        }


        if (NewDrivingScript.Race_no == 2)
		{ 
			total_score =(20000)+(GetComponent<Lap_count>().bonus);
			
			//continue
			if (GUI.Button( ScaleRect.scaledRect(sw*73.44f, sh*73.78f, sw*21.88f, sh*7.8f), "", continue_btn)){
				
					MenuGUI.win_race2 = true;
					MenuGUI.is_snowEnvironment_unlocked = true;
					Application.LoadLevel("UltimateRace_australia_track");
					MenuGUI.canada_track_selected = false;
					MenuGUI.indian_track_selected = false;
					MenuGUI.australian_track_selected = true;
			}
			
			if (GUI.Button( ScaleRect.scaledRect(sw*73.44f, sh*84.97f, sw*21.88f, sh*7.8f), "", replay_btn)){
				
					MenuGUI.win_race2 = true;
					MenuGUI.is_snowEnvironment_unlocked=true;
					Application.LoadLevel("UltimateRace_canada_track");

			}
        }


        // The unlock flags for race 3 are set on every call, whether or not a button is pressed.
        if (NewDrivingScript.Race_no == 3)
        {
            // game won
            MenuGUI.win_race3 = true;
            MenuGUI.is_rainyEnvironment_unlocked = true;
            total_score = (30000) + (GetComponent<Lap_count>().bonus);
			
			if (GUI.Button( ScaleRect.scaledRect(sw*73.44f, sh*73.78f, sw*21.88f, sh*7.8f), "", continue_btn)){
				Application.LoadLevel("Menu");
			}
			if (GUI.Button( ScaleRect.scaledRect(sw*73.44f, sh*84.97f, sw*21.88f, sh*7.8f), "", replay_btn)){
			    MenuGUI.win_race3 = true;
			    MenuGUI.is_rainyEnvironment_unlocked = true;
				Application.LoadLevel("UltimateRace_australia_track");
			}
        }

		}

		else {
			//main menu			
			if (GUI.Button( ScaleRect.scaledRect(sw*73.44f, sh*73.78f, sw*27.08333f, sh*9.375f), "", main_menu_btn)){
					Application.LoadLevel("Menu");
				}
			if (NewDrivingScript.Race_no == 1)
			{	total_score = GetComponent<Lap_count>().bonus;
            if (GUI.Button( ScaleRect.scaledRect(sw*73.44f, sh*84.97f, sw*27.08333f, sh*9.375f), "", replay_btn)){
				
					Application.LoadLevel("UltimateRace_india_track");
				}
			}
			
            if (NewDrivingScript.Race_no == 2)
			{
				total_score = GetComponent<Lap_count>().bonus;
			if (GUI.Button( ScaleRect.scaledRect(sw*73.44f, sh*84.97f, sw*27.08333f, sh*9.375f), "", replay_btn)){
				
					Application.LoadLevel("UltimateRace_canada_track");
				}
			}
			
            if (NewDrivingScript.Race_no == 3)
            {
                total_score = GetComponent<Lap_count>().bonus;
		
                if (GUI.Button(ScaleRect.scaledRect(sw * 73.44f, sh * 84.97f, sw * 27.08333f, sh * 9.375f), "", replay_btn))
                {
					Application.LoadLevel("UltimateRace_australia_track");
				}
			}
	
        }
				// The score label uses a plain Rect rather than ScaleRect, unlike the texture
				// beside it.
				GUI.Label(new Rect(sw * 21.9583f, sh * 26.56525f, sw * 52.08333f, sh * 15.625f), "" + total_score, style_score);
				GUI.DrawTexture(ScaleRect.scaledRect(sw*10.833f,sh*27.56525f,sw*9.0625f,sh*3.90625f),score_texture);
			
				if (GUI.Button(ScaleRect.scaledRect(sw*73.44f, sh*61.97f, sw*27.08333f, sh*9.375f), "", leader_btn))
				{
		            ld.ShowLeaderboardScore();
				}

    }
	#endregion GameOverMenu

	#region posttheScore
	/// <summary>
	/// Starts the two-step post: playerIDFunction waits for this request and then starts
	/// ResultReturnFunction with the second request.
	/// </summary>
	void PosttheScore()
	{
        url = "http://scores.example/game/submitScore";
		WWW www = new WWW(url);
       
        StartCoroutine(playerIDFunction(www));
		
       
        
	}

    /// <summary>
    /// The yield waits until the request finishes. On success, the reply is parsed, with
    /// XmlResolver set to null so no external resources are fetched, and it is passed to
    /// ProcessResponse in mode 1. On error, the message is only logged.
    /// </summary>
    IEnumerator ResultReturnFunction(WWW www)
    {

        yield return www;

        if (www.error == null)
        {

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(www.data.ToString().Trim());
            ProcessResponse(xmlDoc.SelectNodes("Activity/GraphCounter"), 1);
            

        }

        else
        {
            Debug.Log("ERROR: " + www.error);
        }
    }
    /// <summary>
    /// Same wait-and-parse steps, but in mode 0 to read the player id. The second request is built
    /// only after playerid has been set, so the submission carries the id from this reply.
    /// </summary>
    IEnumerator playerIDFunction(WWW www)
    {

        yield return www;

        if (www.error == null)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(www.data.ToString().Trim());
            ProcessResponse(xmlDoc.SelectNodes("Activity/GraphCounter"), 0);

            // To get the playerid

            url1 = "http://leaderboard.example/scorecomm.aspx?q=11&r=" + player_car.GetComponent<Lap_count>().Score + "&s=" + playerid;
            WWW www1 = new WWW(url1);
            StartCoroutine(ResultReturnFunction(www1));
            
        }

        else
        {
            Debug.Log("ERROR: " + www.error);
        }
    }
   

    /// <summary>
    /// Mode 0 copies each matching node's text into playerid, so with several nodes the last one
    /// wins. Any other mode reads each node's DL child into postResult and sets post_success_flag.
    /// An empty node list changes nothing.
    /// </summary>
    void ProcessResponse(XmlNodeList nodes, int i)
    {


        foreach (XmlNode node in nodes)
        {
            if (i == 0)
            {
                playerid = node.InnerText;
            }

            else
            {
                postResult = node.SelectSingleNode("DL").InnerText;
                post_success_flag = true;

            }

        }

    }

	#endregion posttheScore

	#region PausemenuFunction
	void PauseMenu () {



        // Unlike GameOverMenu, this loads the background again on every call.
        tex_gameOver = (Texture2D)Resources.Load("Kingfisher_splash/kingfisher splash screen_bg");
        GUI.DrawTexture(ScaleRect.scaledRect(0, 0, Screen.width, Screen.height), tex_gameOver);

        //main menu
        if (GUI.Button(ScaleRect.scaledRect(sw * 73.44f, sh * 84.97f, sw * 27.08333f, sh * 9.375f), "", menu))
        {
            // This loads the level by build index, without resetting the time scale; Start resets
            // it in a scene that runs this script.
            Application.LoadLevel(1);
        }

        //continue
        if (GUI.Button(ScaleRect.scaledRect(sw * 73.44f, sh * 73.78f, sw * 27.08333f, sh * 9.375f), "", continue_btn))
        {
            Time.timeScale = 1.0f;
            is_paused = false;
        }
	}
	#endregion Pausemenufunction
	
	#region help menu
	void help_menu () {


        Texture2D Help_BG = (Texture2D)Resources.Load("Kingfisher_splash/kingfisher splash screen_bg");
        GUI.DrawTexture(ScaleRect.scaledRect(0, 0, Screen.width, Screen.height), Help_BG);
        // Its return value is ignored; the button only shows the tutorial image.
        GUI.Button(ScaleRect.scaledRect(sw*12.25f, sh*20.9375f, sw*67.7083f, sh*46.875f), "", help_tutorial_btn);

        // Closing clears the flag that makes OnGUI call help_menu and restarts time.
        if (GUI.Button(ScaleRect.scaledRect(sw * 76.9583f, sh * 11.25f, sw * 9.667f, sh * 14.5f), "", close_btn))
        {
            is_help_pressed = false;
            Time.timeScale = 1.0f;
        }
	}
	#endregion Help_menu
	#region post score
	/// <summary>
	/// Draws a full-screen thank-you panel at fixed pixel positions, not scaled ones, with the
	/// player's Score. Its button restores time, clears the pause flag and returns to the menu.
	/// </summary>
	void Post_score_Dialog(){
		GUI.BeginGroup(new Rect(0, 0, Screen.width, Screen.height));
        GUI.Box(new Rect(0, 0, Screen.width, Screen.height), "");
        dialogBG = (Texture2D)Resources.Load("F1 race_ui/win screen/continue bg");
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), dialogBG);
        GUI.Label(new Rect(170, 230, Screen.width, 30), "Thanks " + SpalshTimer.username + " for participating ", font_post_Style);
        GUI.Label(new Rect(170, 280, Screen.width, 30), "in the Ultimate race game .", font_post_Style);
        GUI.Label(new Rect(170, 330, Screen.width, 30), "" + player_car.GetComponent<Lap_count>().Score + " will be added to the leaderboard .", font_post_Style);
        GUI.Label(new Rect(170, 380, Screen.width, 30), "Keep playing and improving your scores.", font_post_Style);
        if (GUI.Button(new Rect(600, 450, 186, 57), "", continueBtnStyle))
        {
			Time.timeScale = 1.0f;
            is_paused = false;
			Application.LoadLevel("Menu");
        }
        GUI.EndGroup();
	}
	#endregion postscore
	#region OnGUI
	void OnGUI () {
        
		// if the game is not paused and still playing (pause_button)
        if (is_paused == false && you_win == false){

			
            // Either branch freezes time and sets is_paused, which moves OnGUI to PauseMenu on the
            // next call.
            if (GUI.Button(ScaleRect.scaledRect(sw*1.125f, sh*88.0625f, sw*12.5f, sh*4.84375f), "", Pause))
            {
				if(Time.timeScale == 0)
				{
					Time.timeScale = 0.0f;
					if (is_paused == false)
					{
						is_paused = true;
					}
				}
				else
				{
					Time.timeScale = 0.0f;
					if (is_paused == false)
					{
						is_paused = true;
					}
				}
            }
			
			
			
			
			
			
			// sound_fx_on/off
			if(MenuGUI.checkSound == true && GUI.Button(ScaleRect.scaledRect(sw*13.375f, sh*88.0625f, sw*12.5f, sh*4.84375f), "", Sound_on))
			{
				MenuGUI.is_sound_on = false;
				MenuGUI.checkSound = false;
				// This extra button draws the opposite icon in the same spot for this event; its
				// return value is ignored.
				GUI.Button(ScaleRect.scaledRect(sw*13.375f, sh*88.0625f, sw*12.5f, sh*4.84375f), "", Sound_off);
				AudioListener.pause = true;
				this.audio.Stop();
				NewDrivingScript.BackGroundAudioSource.audio.Stop();
			}
            if (MenuGUI.checkSound == false && GUI.Button(ScaleRect.scaledRect(sw * 13.375f, sh * 88.0625f, sw * 12.5f, sh * 4.84375f), "", Sound_off))
            {
				NewDrivingScript.BackGroundAudioSource.Play();
                MenuGUI.is_sound_on = true;
				MenuGUI.checkSound = true;
				GUI.Button(ScaleRect.scaledRect(sw*13.375f, sh*88.0625f, sw*12.5f, sh*4.84375f), "", Sound_on);
				AudioListener.pause = false;
				
				// When sound comes back on, the engine sound source is created only if it does not
				// exist yet.
				if(NewDrivingScript.motorSound == null)
				{
					NewDrivingScript.InitSound();
				}

            }

            // help button
			if (is_help_pressed == false && GUI.Button(ScaleRect.scaledRect(sw*25.75f, sh*88.0625f, sw*12.5f, sh*4.84375f), "", help))
			{
				// When time is running, pressing help freezes it; when time is already at 0, the
				// branch sets it back to 1. Either way the help screen opens.
				if(Time.timeScale == 0)
				{
					Time.timeScale = 1.0f;
					if (is_help_pressed == false)
					{
						is_help_pressed = true;
					}
				}
				else
				{
					Time.timeScale = 0.0f;
					if (is_help_pressed == false)
					{
						is_help_pressed = true;
					}
				}
			}

		}
		
		// The order matters: pause mutes audio first, then a finished race keeps it muted, and
		// audio resumes only when neither applies and sound is enabled.
		if(is_paused == true)
		{
			AudioListener.pause = true;
			PauseMenu();
		}
		else if(GetComponent<Lap_count>().Race_completed == true)
        {
			AudioListener.pause = true;
        }
        else if(MenuGUI.is_sound_on == true)
        {
            AudioListener.pause = false;
        }

        if (is_help_pressed == true)
        {
            help_menu();
        }

        // Any finisher, the player or one of the five other cars, ends the race for this overlay.
        if (player_car.GetComponent<Lap_count>().Race_completed == true || buggyExample1.GetComponent<Lap_count>().Race_completed == true ||
            buggyExample2.GetComponent<Lap_count>().Race_completed == true || buggyExample3.GetComponent<Lap_count>().Race_completed == true
            || buggyExample4.GetComponent<Lap_count>().Race_completed == true || buggyExample5.GetComponent<Lap_count>().Race_completed == true)
        {
			if(go_once <70){
            if (g_over_var == 70)
            {
               GameOverMenu();
				if(go_once == 0){
				go_once = 1;
				// With an authorized leaderboard the score is sent at once. Otherwise a login is
				// tried unless networkStatus reports a failed connection, and the callback sends
				// the score only if authorization then succeeds. The cast to int drops any
				// fraction.
				if(ld.authorized){
				 ld.SendScore((int)total_score);
				}
				else{
					if(networkStatus != NetworkConnectionError.ConnectionFailed)
					{
					Authorizer.Login(
						(User user) => {
							Debug.Log (user.ToString());
						
						ld.authorized = Authorizer.IsAuthorized();
						if(ld.authorized)
						{
						ld.SendScore((int)total_score);
						}
						}
						);
					}
				}
				}
                // Time stays frozen from the first game-over call on; the buttons in GameOverMenu
                // still work because GUI input does not depend on the time scale.
                Time.timeScale = 0.0f;
            }
            else
            {
                // During the 70 banner calls, the image is chosen by you_win, not winORlose.
                g_over_var++;
                if (you_win == true)
                {
                    GUI.DrawTexture(ScaleRect.scaledRect(sw*32.8125f, sh*15.625f,sw*34.375f,sh*10f), you_win_texture);
                }
                else
                {
                    GUI.DrawTexture(ScaleRect.scaledRect(sw * 32.8125f, sh * 15.625f, sw * 34.375f, sh * 10f), you_lose_texture);
                }
            }
        }
		}
        
    }
	#endregion ONGUI
}
