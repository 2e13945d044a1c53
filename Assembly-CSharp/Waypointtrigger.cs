/*
 * Reacts to colliders entering its trigger by checking whether they carry the Player tag.
 */
using UnityEngine;

public class Waypointtrigger : MonoBehaviour
{
	public GameObject player;

	private void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "Player")
		{
		}
	}

	private void Start()
	{
	}

	private void Update()
	{
	}
}
