/*
 * Tracks a car's progress around a five-checkpoint circuit. Trigger entries set per-checkpoint
 * flags in order, and Update turns a full set into a completed lap, records its split time through
 * TimerStart and clears the flags with reset. For the object named PlayerCar it also samples speed
 * at each checkpoint into a running sum used for a bonus, and it updates the time, lap and
 * final-lap displays. The race timer starts once the main camera's Start_light reports playStart,
 * and the race ends after Total_lap laps.
 */
using UnityEngine;

public class Lap_count : MonoBehaviour {

	public GameObject Lap_count_1, Lap_count_2, Lap_count_3, Lap_count_4, Lap_count_5;
	private bool	  is_lap_1_true = false,     is_lap_2_true = false,     is_lap_3_true = false, is_lap_4_true = false, is_lap_5_true = false;
	public  int 	  lap_count, Total_lap;
	/// <summary>
	/// Gate flags for checkpoints 1 to 4; entering checkpoint n only counts when the earlier gates
	/// are 1, so the order of crossing matters.
	/// </summary>
	int[] counter;
	float startTime;
	public float 	  ellapsedTime, ellapsedTime_to_show;
	public GameObject Main_cam; 
	public GameObject You_win;
	private bool		 check_first = false ;
	public bool		 Race_completed = false;
	public int 		 Score = 0;
	int level_indicator;
	
	private Vector3 originalposition;
	private Quaternion originalrotation ; 
	private AIDriverController aidriverController;
	private AIDriverMotor aidriverMotor;
	public int minutes, seconds, hundredths;
	int player_lap;
	public GameObject timeText, lapText, best_lap_text;
	public float best_lap ;
	public Texture2D final_lap_texture;
	int final_lap_counter = 0;
	float sw, sh;
	public Font font_for_less_resln, font_for_medium_resln;

	/// <summary>
	/// Static, so this one running sum of sampled speeds is shared by every Lap_count instance.
	/// </summary>
	public static float  Average_speed = 0.0f;
	/// <summary>
	/// Step counter for per-lap speed sampling: checkpoint n samples only when this is n-1, so each
	/// checkpoint adds one sample per lap; it is set back to 0 when a lap completes.
	/// </summary>
	public int go_once;
	public int average_count;

	public float time_to_complete_lap = 0.0f, time_to_complete_lap_1 = 0.0f, time_to_complete_lap_2 = 0.0f,
				 time_to_complete_lap_3 = 0.0f, time_to_complete_lap_4 = 0.0f, time_to_complete_lap_5 = 0.0f, 
				 time_to_complete_lap_6 = 0.0f, time_to_complete_lap_7 = 0.0f, time_to_complete_lap_8 = 0.0f,
				 time_to_complete_lap_9 = 0.0f, time_to_complete_lap_10 = 0.0f, time_to_complete_lap_11 = 0.0f,
				 time_to_complete_lap_12 = 0.0f, time_to_complete_lap_13 = 0.0f, time_to_complete_lap_14 = 0.0f,
				 time_to_complete_lap_15 = 0.0f;
				 
	public float total_time = 0.0f ;
	public int  bonus = 0 ;
	int Avg_speed_count_for_once = 0;
	
	// Use this for initialization
	void Start () {

		Avg_speed_count_for_once = 0;
		Average_speed = 0.0f;
		bonus = 0;
		// One percent of the screen width and height, used to place GUI elements in proportion to
		// the screen.
		sw = Screen.width / 100f;
		sh = Screen.height / 100f;


		timeText = GameObject.Find("TimeText");
		lapText = GameObject.Find("LapText");
		best_lap_text = GameObject.Find("best_lap_text");
		if ("PlayerCar" == this.gameObject.name ) {
			if(Screen.width > 900)
			{
				timeText.guiText.font	  = font_for_medium_resln ;
				lapText.guiText.font  	  = font_for_medium_resln ;
				best_lap_text.guiText.font      = font_for_medium_resln ;
			}
			else{
				timeText.guiText.font	  = font_for_less_resln ;
				lapText.guiText.font  	  = font_for_less_resln ;
				best_lap_text.guiText.font      = font_for_less_resln ;
			}
		}

		// Offsets are applied for every car, not only PlayerCar, so the three named text objects
		// must exist in the scene.
		timeText.guiText.pixelOffset = new Vector2 (sw*1.6208f, sh*2.4f );
		lapText.guiText.pixelOffset  = new Vector2 (sw*82.5208f, sh*(-3.6f)  );
		best_lap_text.guiText.pixelOffset = new Vector2 (sw*6.03125f, sh*6.4f);

		Total_lap = 5;					// total number of lap for race
		lap_count = 1;
		is_lap_1_true = false;			// Set all 5 lap flag  to false when program starts
		is_lap_2_true = false;
		is_lap_3_true = false;
		is_lap_4_true = false;
		is_lap_5_true = false;
		counter = new int[5];		// counter to use folp indicator
		final_lap_counter = 0;
		
	}
	void OnGUI()
	{

		if("PlayerCar" == this.gameObject.name )
		{
		if(lap_count == Total_lap){
			if(final_lap_counter < 60  )
			{
				final_lap_counter++;
			// Drawn only for the first 60 OnGUI calls of the final lap; OnGUI can run more than
			// once per frame, so this is not 60 frames.
			GUI.DrawTexture( ScaleRect.scaledRect(sw*39.0625f,sh*26.5625f,sw*21.770832f,sh*8.90625f), final_lap_texture);
			}
		}
		}

	}
	
	// Update is called once per frame
	void Update () {

		// Latch the start time on the first frame the start lights report playStart; check_first
		// stops it from being set again.
		if (check_first == false && Main_cam.GetComponent<Start_light>().playStart == true) {
			startTime = Time.time;
			check_first = true;
		} 

		if (check_first == true && Race_completed == false) {
			ellapsedTime_to_show = Time.time- startTime;
		}
		
		// A lap counts only when all five checkpoints have been hit; TimerStart runs before
		// lap_count is incremented, so it stores the split of the lap just finished.
		if (is_lap_1_true == true && is_lap_2_true == true && is_lap_3_true == true&& is_lap_4_true == true&& is_lap_5_true == true) {
			
			TimerStart();
			lap_count++;
			go_once = 0;

			if(Avg_speed_count_for_once == 0 && average_count > 0){
				// The cast happens before the multiply: an average of 57.8 gives 57 * 10 = 570.
				// This runs once, until checkpoint 2 clears Avg_speed_count_for_once again.
				bonus = (int)(Average_speed / average_count)* 10;
				Avg_speed_count_for_once = 1;
			}


			// With Total_lap at 5, the race completes when the fifth lap finishes and lap_count
			// becomes 6.
			if(lap_count>= (Total_lap +1))
			{
				Race_completed = true;
			}
			
			reset();
			
		}
		
		if ( ("PlayerCar") == this.gameObject.name ) {
			
			player_lap = lap_count;
			// Example: 123.45 s gives 12345 hundredths, so minutes 2, seconds 3 and hundredths 45,
			// shown as 2:3:45 with no zero padding.
			int time_in_hundredths = (int)(ellapsedTime_to_show*100);
			
			minutes = (time_in_hundredths/6000);
			seconds = ((time_in_hundredths%6000)/100);
			hundredths = (time_in_hundredths % 100);
			
			timeText.guiText.text = "" + minutes + ":" + (seconds) + ":" + hundredths;
			
			// After completion, lap_count is one past the last lap, so one is subtracted to show
			// 5/5.
			if (Race_completed == false)
				lapText.guiText.text = "" + player_lap + "/" + Total_lap;
			else
				lapText.guiText.text = "" + (player_lap - 1) + "/" + Total_lap;
			
			
		}
		
		if (Input.GetKeyDown(KeyCode.Escape))
			Application.Quit();
		
	}
	
	void OnTriggerEnter(Collider other) {
		
		// Checkpoint 1 has no gate, so entering it at any time sets counter[0] and allows
		// checkpoint 2 to count.
		if (other.gameObject == Lap_count_1) {
			is_lap_1_true = true;

			if ((this.gameObject.name == "PlayerCar") && (go_once == 0 )) {
				// Speed is read from NewDriving's static currentSpeed at the moment of crossing.
				Average_speed += NewDriving.currentSpeed;
				average_count++;
				go_once = 1;
			}

			counter[0] = 1;
		}
		
		if (other.gameObject == Lap_count_2 && counter[0] == 1) {
			is_lap_2_true = true;
			// Re-arms the one-time bonus calculation in Update for the next lap completion.
			Avg_speed_count_for_once = 0;

			if ((this.gameObject.name == "PlayerCar") && (go_once == 1 )) {
				Average_speed += NewDriving.currentSpeed;
				average_count++;
				go_once = 2;
			}

			counter[1] = 1;
			
		}
		
		if (other.gameObject == Lap_count_3 && counter[1] == 1) {
			is_lap_3_true = true;

			if ((this.gameObject.name == "PlayerCar") && (go_once == 2 )) {
				Average_speed += NewDriving.currentSpeed;
				average_count++;
				go_once = 3;
			}

			counter[2] = 1;
		}
		
		if (other.gameObject == Lap_count_4 && counter[0] == 1 && counter[1] == 1 && counter[2] == 1) {
			is_lap_4_true = true;

			if ((this.gameObject.name == "PlayerCar") && (go_once == 3 )) {
				Average_speed += NewDriving.currentSpeed;
				average_count++;
				go_once = 4;
			}

			counter[3] = 1;
		}
		
		if (other.gameObject == Lap_count_5 && counter[0] == 1 && counter[1] == 1 && counter[2] == 1 && counter[3] == 1) {
			is_lap_5_true = true;

			if ((this.gameObject.name == "PlayerCar") && (go_once == 4 )) {
				Average_speed += NewDriving.currentSpeed;
				average_count++;
				go_once = 5;
			}
		}

		
	}
	
	/// <summary>
	/// Clears all flags and gates, so the next lap must pass the checkpoints again starting from
	/// the first one.
	/// </summary>
	void reset()
	{
		is_lap_1_true = false;
		is_lap_2_true = false;
		is_lap_3_true = false;
		is_lap_4_true = false;
		is_lap_5_true = false;	
		
		counter[0] = 0;
		counter[1] = 0;
		counter[2] = 0;
		counter[3] = 0;
		counter[4] = 0;
		
	}

	void TimerStart()
	{
		// Time since the race started; each lap's split is this value minus the earlier splits
		// summed in total_time. Example: finishing lap 1 at 60 s and lap 2 at 125 s gives splits
		// of 60 and 65.
		ellapsedTime = Time.time- startTime;
		if(Race_completed == false)
		{
			switch (lap_count)
		    {
			    case 1:
			    { 
					time_to_complete_lap_1 = ellapsedTime ;
					total_time = time_to_complete_lap_1;
				    break; 
			    }
			    case 2:
			    {
			    	time_to_complete_lap_2 = ellapsedTime - total_time;
					total_time += time_to_complete_lap_2;
				    break; 
			    }
			    case 3:
			    {
				    time_to_complete_lap_3 = ellapsedTime - total_time;
					total_time += time_to_complete_lap_3;
				    break; 
			    }
			    case 4:
			    {
				    time_to_complete_lap_4 = ellapsedTime - total_time;
					total_time += time_to_complete_lap_4;
				    break; 
			    }
			    case 5:
			    {
				    time_to_complete_lap_5 = ellapsedTime - total_time;
					total_time += time_to_complete_lap_5;
				    break; 
			    }
			    case 6:
			    {
				    time_to_complete_lap_6 = ellapsedTime - total_time;
					total_time += time_to_complete_lap_6;
				    break; 
			    }
			    case 7:
			    {
				    time_to_complete_lap_7 = ellapsedTime - total_time;
					total_time += time_to_complete_lap_7;
				    break; 
			    }
			    case 8:
			    {
				    time_to_complete_lap_8 = ellapsedTime - total_time;
					total_time += time_to_complete_lap_8;
				    break; 
			    }
			    case 9:
			    {
				    time_to_complete_lap_9 = ellapsedTime - total_time;
					total_time += time_to_complete_lap_9;
				    break; 
			    }
			    case 10:
			    {
				    time_to_complete_lap_10 = ellapsedTime - total_time;
					total_time += time_to_complete_lap_10;
				    break; 
			    }
			    case 11:
			    {
				    time_to_complete_lap_11 = ellapsedTime - total_time;
					total_time += time_to_complete_lap_11;
				    break; 
			    }
			    case 12:
			    {
				    time_to_complete_lap_12 = ellapsedTime - total_time;
					total_time += time_to_complete_lap_12;
				    break; 
			    }
			    case 13:
			    {
				    time_to_complete_lap_13 = ellapsedTime - total_time;
					total_time += time_to_complete_lap_13;
				    break; 
			    }
			    case 14:
			    {
				    time_to_complete_lap_14 = ellapsedTime - total_time;
					total_time += time_to_complete_lap_14;
				    break; 
			    }
			    case 15:
			    {
				    time_to_complete_lap_15 = ellapsedTime - total_time;
					total_time += time_to_complete_lap_15;
				    break; 
			    }
		    }
	    }
	}

	/// <summary>
	/// Divides the raw speed sum by a fixed 25 rather than by average_count, and only when the
	/// once-flag has not already been set by the per-lap bonus in Update.
	/// </summary>
	public  void getScore()
	{
		if( ("PlayerCar") == this.gameObject.name  && Avg_speed_count_for_once == 0){

			Average_speed /= 25;
			Avg_speed_count_for_once = 1;
			bonus = ( int ) Average_speed * 10;
		}
	}
}
