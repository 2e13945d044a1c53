/*
 * Routes log messages to Unity's Debug console at error, warning or plain level, and the canned
 * notices about platform availability are all logged as warnings through w.
 */
using UnityEngine;

public class GLog
{
	public static void e (string msg)
	{
		Debug.LogError (msg);
	}

	public static void w (string msg)
	{
		Debug.LogWarning (msg);
	}

	public static void i (string msg)
	{
		Debug.Log (msg);
	}

	/// <summary>
	/// Uses the same Debug.Log call as i, so debug and info output look the same in the console.
	/// </summary>
	public static void d (string msg)
	{
		Debug.Log (msg);
	}

	/// <summary>
	/// Prints only android message.
	/// </summary>
	public static void PrintOnlyAndroid ()
	{
		w ("This API is only available on Android.");
	}

	/// <summary>
	/// Prints only ios message.
	/// </summary>
	public static void PrintOnlyIOS ()
	{
		w ("This API is only available on iOS.");
	}

	public static void PrintNotSupported ()
	{
		w ("This API is not available on JALSATO Platform SDK for Unity.");
	}
}
