using UnityEngine;

public class CONSTANTS {

	public static string USER_ID						= "(user ID)";
	public static string APPLICATION_ID					= "(application ID)";
	public static string FRIEND1_ID						= "(friend user ID)";
	public static string FRIEND2_ID						= "(friend user ID)";
	public static string FRIEND3_ID						= "(friend user ID)";
	public static string FRIEND4_ID						= "(friend user ID)";
	public static string IGNORING_ID					= "(ignored user ID)";
	
	public static string LEADER_BOARD_ID_NUMERICAL_VALUE = "10001499";
	public static string LEADER_BOARD_ID_TIME_SECONDS   = "(leader board ID)";
	public static string LEADER_BOARD_ID_TIME_MINUTES   = "(leader board ID)";
	public static string LEADER_BOARD_ID_TIME_HOURS     = "(leader board ID)";
	public static string WALLET_CALLBACK_URL			= "(callback URL)";
		
		
}
