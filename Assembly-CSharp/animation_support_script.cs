/*
 * Plays the intro camera until either anim_complete runs or the Skip button is pressed. Both
 * switch to the main camera and set start_animation_complete, which Start_light polls to begin the
 * countdown. sw and sh are one percent of the screen size, so the button is placed at 43.75%
 * across and 89% down.
 */
using UnityEngine;

public class animation_support_script : MonoBehaviour
{

	public bool start_animation_complete = false;

	public GameObject main_cam;

	public GameObject animation_camera;

	public GUIStyle SkipBtn;

	private float sw;

	private float sh;

	private bool skipped = false;

	private void anim_complete()
	{
		this.start_animation_complete = true;
		this.main_cam.active = true;
		this.animation_camera.active = false;
		// Setting skipped hides the Skip button from then on.
		this.skipped = true;
	}

	private void OnGUI()
	{
		if (!this.skipped && GUI.Button(ScaleRect.scaledRect(this.sw * 43.75f, this.sh * 89f, this.sw * 11.5625f, this.sh * 7.1875f), string.Empty, this.SkipBtn))
		{
			this.start_animation_complete = true;
			this.main_cam.active = true;
			this.animation_camera.active = false;
			this.skipped = true;
		}
	}

	private void Start()
	{
		this.sw = Screen.width / 100f;
		this.sh = Screen.height / 100f;
	}
}
