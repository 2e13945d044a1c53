/*
 * The splash screen's script; the name of the player that pauseMenu thanks is kept here.
 */
using UnityEngine;

public class SpalshTimer : MonoBehaviour {

	public static string username;
}
