/*
 * Trigger component whose OnTriggerEnter receives the entering collider and runs no statements.
 */
using UnityEngine;

public class player_car_collision_avoid_script : MonoBehaviour {

	void OnTriggerEnter(Collider other)
    {
       
    }
}
