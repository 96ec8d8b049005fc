/*
 * Turns a UI compass about its z axis by the signed yaw between the vehicle's flattened heading
 * and compassOrient. It looks the vehicle up by the VEHICLE tag until one is found.
 */
using System;
using UnityEngine;

public class Compass : MonoBehaviour
{
	private Transform player;

	public Vector3 compassOrient = Vector3.forward;

	private void Start()
	{
	}

	private void Update()
	{
		if (this.player != null)
		{
			Vector3 flatForward = Vector3.Normalize(new Vector3(this.player.forward.x, 0f, this.player.forward.z));
			float angle = this.SignedAngleBetween(flatForward, this.compassOrient, Vector3.up);
			base.transform.localEulerAngles = new Vector3(0f, 0f, -angle);
		}
		else
		{
			GameObject vehicle = GameObject.FindGameObjectWithTag("VEHICLE");
			if (vehicle != null)
			{
				this.player = vehicle.transform;
			}
		}
	}

	/// <summary>
	/// Takes the angle from Vector3.Angle and signs it by which side of n the cross product a×b
	/// falls on.
	/// </summary>
	private float SignedAngleBetween(Vector3 a, Vector3 b, Vector3 n)
	{
		float angle = Vector3.Angle(a, b);
		float sign = Mathf.Sign(Vector3.Dot(n, Vector3.Cross(a, b)));
		return angle * sign;
	}
}
