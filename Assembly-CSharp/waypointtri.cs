using UnityEngine;

public class waypointtri : MonoBehaviour {
	
	
	//The waypoints and anything else you would need from the Player script:
	public GameObject player;
	float temp;
	
	
	void Start()
	{
	}
	
	
	
	void Update()
	{
	}
}
