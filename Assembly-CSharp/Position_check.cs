/*
 * While another collider stays inside this trigger, converts its position into this object's local
 * space and tests the sign of each axis.
 */
using UnityEngine;

public class Position_check : MonoBehaviour {

	Vector3 relativePosition;
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerStay ( Collider other)
	{
	    relativePosition = transform.InverseTransformPoint(other.transform.position);
		if (relativePosition.x > 0.0f)
		{
		}
		
		if (relativePosition.y > 0.0f)
		{
		}
		
		if (relativePosition.z > 0.0f)
		{
		}
	}
}
