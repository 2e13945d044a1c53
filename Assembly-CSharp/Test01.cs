/*
 * Component with a key_board inspector flag; Update tests Application.isEditor with an empty
 * branch.
 */
using UnityEngine;

public class Test01 : MonoBehaviour {
	
	public bool key_board;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (Application.isEditor){
						
		}
	
	}
}
