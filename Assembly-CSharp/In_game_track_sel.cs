/*
 * Switches the track to wet weather at load when switch_environment is set. It does this by
 * swapping in the wet skybox, turning the fog grey and turning on the wet lighting. When the flag
 * is clear, the scene keeps its current settings.
 */
using UnityEngine;

public class In_game_track_sel : MonoBehaviour
{

	public GameObject rain_drap;

	public GameObject Rain_full;

	public Material skybox_wet;

	public Material skybox_dry;

	public Material roadcolor;

	public Material Roadref;

	public GameObject Road;

	public GameObject Dry_light;

	public GameObject Wet_Light;

	public bool switch_environment;

	private void Start()
	{
		if (this.switch_environment)
		{
			RenderSettings.skybox = this.skybox_wet;
			RenderSettings.fogColor = Color.grey;
			// Activates the Wet_Light object along with all of its children.
			this.Wet_Light.SetActiveRecursively(true);
		}
	}
}
