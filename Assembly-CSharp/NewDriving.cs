/*
 * The player car's driving state that the race scripts read: its speed in km/h from the Rigidbody, its
 * rank from the laps of every car's Lap_count, the race number that its track scene sets, and the
 * background music and motor sound.
 */
using UnityEngine;

public class NewDriving : MonoBehaviour {

	public static float currentSpeed;
	public static string my_rank = "1";
	public static int guiDepth;
	public int Race_no;
	public AudioSource BackGroundAudioSource;
	public AudioClip motor_clip;
	public AudioSource motorSound;

	void Start () {
		if (MenuGUI.is_sound_on) {
			BackGroundAudioSource.Play();
			InitSound();
		}
	}

	void Update () {
		currentSpeed = GetComponent<Rigidbody>().velocity.magnitude * 3.6f;

		// One more than the number of cars that have run more laps than the player.
		int rank = 1;
		int laps = GetComponent<Lap_count>().lap_count;
		foreach (Lap_count car in FindObjectsOfType<Lap_count>())
			if (car.lap_count > laps)
				rank++;
		my_rank = "" + rank;
	}

	public void InitSound () {
		motorSound = gameObject.AddComponent<AudioSource>();
		motorSound.clip = motor_clip;
		motorSound.loop = true;
		motorSound.Play();
	}
}
