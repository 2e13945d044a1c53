/*
 * Works like wheelcollider1, but toggles each tyre's first child (index 0): while the tyre is in
 * this trigger, the child is active only when NewDriving.currentSpeed is not 0, and on exit it is
 * always switched off.
 */
using UnityEngine;

public class wheelcollider2 : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// Runs on each physics step of overlap; a speed of exactly 0 hides child 0 and any other value
	/// shows it, so the tyre needs at least one child.
	/// </summary>
	void OnTriggerStay(Collider collider){
			if(collider.collider.name == "Tyre_FL")
			{
				if(NewDriving.currentSpeed == 0)
				{
					collider.transform.GetChild(0).gameObject.active = false;
				}
				else
				{
					collider.transform.GetChild(0).gameObject.active = true;
				}
			}
			if(collider.collider.name == "Tyre_FR")
			{
				if(NewDriving.currentSpeed == 0)
				{
					collider.transform.GetChild(0).gameObject.active = false;
				}
				else
				{
					collider.transform.GetChild(0).gameObject.active = true;
				}
			}
			if(collider.collider.name == "Tyre_RL")
			{
				if(NewDriving.currentSpeed == 0)
				{
					collider.transform.GetChild(0).gameObject.active = false;
				}
				else
				{
					collider.transform.GetChild(0).gameObject.active = true;
				}
			}
			if(collider.collider.name == "Tyre_RR")
			{
				if(NewDriving.currentSpeed == 0)
				{
					collider.transform.GetChild(0).gameObject.active = false;
				}
				else
				{
					collider.transform.GetChild(0).gameObject.active = true;
				}
			}
	}
	
	
	/// <summary>
	/// On exit, child 0 is hidden for all four tyre names, so nothing stays visible once the tyre
	/// leaves this trigger.
	/// </summary>
	void OnTriggerExit(Collider collider){
			if(collider.collider.name == "Tyre_FL")
			{
				collider.transform.GetChild(0).gameObject.active = false;
			}
			if(collider.collider.name == "Tyre_FR")
			{
				collider.transform.GetChild(0).gameObject.active = false;
			}
			if(collider.collider.name == "Tyre_RL")
			{
				collider.transform.GetChild(0).gameObject.active = false;
			}
			if(collider.collider.name == "Tyre_RR")
			{
				collider.transform.GetChild(0).gameObject.active = false;
			}
	}
	
}
