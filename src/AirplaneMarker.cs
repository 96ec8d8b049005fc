/*
 * Tracks the object tagged VEHICLE in x and z, keeping its own height, and faces along the
 * vehicle's level heading.
 */
using UnityEngine;

public class AirplaneMarker : MonoBehaviour
{
	Transform player;
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{		
		if (player == null){
			GameObject o = GameObject.FindGameObjectWithTag("VEHICLE");
			if (o != null) player = o.transform;
		} else {
			Vector3 newPosition = transform.position;
			newPosition.z = player.position.z;
			newPosition.x = player.position.x;
			transform.position = newPosition;

			// Gives the vehicle's level backward direction, so pitch never tilts the marker.
			Vector3 back = Vector3.Cross(Vector3.up, player.right);
			transform.rotation = Quaternion.LookRotation(-back, Vector3.up);
		}
	}
}
