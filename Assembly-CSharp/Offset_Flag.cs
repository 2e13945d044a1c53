/*
 * A component whose Start and Update methods contain no statements.
 */
using UnityEngine;

public class Offset_Flag : MonoBehaviour {

	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}
}
