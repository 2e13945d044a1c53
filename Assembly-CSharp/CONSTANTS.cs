/*
 * Public static string IDs for a user, friends, an ignored user, the application, four
 * leaderboards and a wallet callback; LeaderboardScene reads the leaderboard IDs. None of the
 * fields is readonly, so any code can reassign them at runtime.
 */
using UnityEngine;

public class CONSTANTS {

	public static string USER_ID						= "20000001";
	public static string APPLICATION_ID					= "(application ID)";
	public static string FRIEND1_ID						= "20000002";
	public static string FRIEND2_ID						= "20000003";
	public static string FRIEND3_ID						= "20000004";
	public static string FRIEND4_ID						= "20000005";
	public static string IGNORING_ID					= "20000006";
	
	public static string LEADER_BOARD_ID_NUMERICAL_VALUE = "10001499";
	public static string LEADER_BOARD_ID_TIME_SECONDS   = "10001500";
	public static string LEADER_BOARD_ID_TIME_MINUTES   = "10001501";
	public static string LEADER_BOARD_ID_TIME_HOURS     = "10001502";
	public static string WALLET_CALLBACK_URL			= "(callback URL)";
		
		
}
