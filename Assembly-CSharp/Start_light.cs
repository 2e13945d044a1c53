/*
 * Holds the race start until the intro camera reports its animation is done, then runs a timed
 * countdown and releases the cars. Update polls the animation_camera's animation_support_script
 * each frame, and once its start_animation_complete flag is true it starts numbers on a repeating
 * timer. Each tick shows the next of four countdown objects in numbers_array and plays a sound. On
 * the fifth tick it frees the player and five AI cars to move and sets playStart. Start must have
 * created both audio sources before the first tick, which comes at least 1.5 s after the flag is
 * seen.
 */
using UnityEngine;

public class Start_light : MonoBehaviour
{

	public GameObject[] numbers_array;

	public Material off;

	public Material on;

	public Material red;

	public GameObject[] car;

	public int count = -1;

	/// <summary>
	/// Counts countdown ticks: values 1 to 4 show numbers_array[0] to [3], and 5 releases the cars.
	/// </summary>
	public int no_to_show = 0;

	/// <summary>
	/// Latch: 0 until the countdown has been started, then 1, so it is only started once.
	/// </summary>
	public int a = 0;

	public GameObject Brake_Symbol;

	public GameObject Forward_Symbol;

	public GameObject Reverse_Symbol;

	public GameObject player_car;

	public GameObject car1;

	public GameObject car2;

	public GameObject car3;

	public GameObject car4;

	public GameObject car5;

	public GameObject animation_camera;

	/// <summary>
	/// Goes true only when the cars are released on the fifth tick.
	/// </summary>
	public bool playStart;

	public AudioClip sound_at_countdn;

	public AudioSource sound_at_countdn_AudioSource;

	public AudioClip sound_at_countdn_final;

	public AudioSource sound_at_countdn_final_AudioSource;

	private void Start()
	{
		this.playStart = false;
		// Two separate sources are added so the regular tick and the final tick each keep their
		// own clip.
		this.sound_at_countdn_AudioSource = this.gameObject.AddComponent("AudioSource") as AudioSource;
		this.sound_at_countdn_AudioSource.clip = this.sound_at_countdn;
		this.sound_at_countdn_AudioSource.loop = false;
		this.sound_at_countdn_AudioSource.volume = 1.1f;
		this.sound_at_countdn_final_AudioSource = this.gameObject.AddComponent("AudioSource") as AudioSource;
		this.sound_at_countdn_final_AudioSource.clip = this.sound_at_countdn_final;
		this.sound_at_countdn_final_AudioSource.loop = false;
		this.sound_at_countdn_final_AudioSource.volume = 1.1f;
	}

	private void Update()
	{
		// Without the latch, every frame after completion would add another repeating timer and
		// the ticks would multiply.
		if (this.a == 0 && this.animation_camera.GetComponent<animation_support_script>().start_animation_complete)
		{
			this.count_down();
			this.a = 1;
		}
	}

	private void count_down()
	{
		// First tick after 1.5 s, then one per second: numbers appear at 1.5, 2.5, 3.5 and 4.5 s,
		// and the cars are freed at 5.5 s.
		base.InvokeRepeating("numbers", 1.5f, 1f);
	}

	private void numbers()
	{
		this.no_to_show++;
		if (this.no_to_show == 1)
		{
			this.numbers_array[0].active = true;
			this.sound_at_countdn_AudioSource.Play();
		}
		if (this.no_to_show == 2)
		{
			this.numbers_array[0].active = false;
			this.numbers_array[1].active = true;
			this.sound_at_countdn_AudioSource.Play();
		}
		if (this.no_to_show == 3)
		{
			this.numbers_array[1].active = false;
			this.numbers_array[2].active = true;
			this.sound_at_countdn_AudioSource.Play();
		}
		if (this.no_to_show == 4)
		{
			this.numbers_array[2].active = false;
			this.numbers_array[3].active = true;
			// The fourth number gets the final clip instead of the regular tick.
			this.sound_at_countdn_final_AudioSource.Play();
		}
		if (this.no_to_show == 5)
		{
			// Stops the repeating timer so no_to_show does not climb past 5.
			base.CancelInvoke();
			this.numbers_array[3].active = false;
			// Clearing isKinematic hands each car back to physics; the AI cars also get their
			// AIRespawnController enabled.
			this.player_car.GetComponent<Rigidbody>().isKinematic = false;
			this.car1.GetComponent<Rigidbody>().isKinematic = false;
			this.car1.GetComponent<AIRespawnController>().enabled = true;
			this.car2.GetComponent<Rigidbody>().isKinematic = false;
			this.car2.GetComponent<AIRespawnController>().enabled = true;
			this.car3.GetComponent<Rigidbody>().isKinematic = false;
			this.car3.GetComponent<AIRespawnController>().enabled = true;
			this.car4.GetComponent<Rigidbody>().isKinematic = false;
			this.car4.GetComponent<AIRespawnController>().enabled = true;
			this.car5.GetComponent<Rigidbody>().isKinematic = false;
			this.car5.GetComponent<AIRespawnController>().enabled = true;
			this.playStart = true;
		}
	}
}
