/*
 * Turns a UI arrow about its z axis toward the current checkpoint, measured against the vehicle's
 * heading, and tints it by distance. The vehicle is found by the VEHICLE tag and cached. Until
 * both it and Checkpoint.current exist, each frame only retries that lookup.
 */
using System;
using UnityEngine;

public class Arrow : MonoBehaviour
{
	private Transform player;

	private UIWidget widget;

	public Gradient arrowGradient;

	private void Start()
	{
		this.widget = this.GetComponentInChildren<UIWidget>();
	}

	private void Update()
	{
		if (this.player != null && Checkpoint.current != null)
		{
			Vector3 toPlayer = this.player.position - Checkpoint.current.transform.position;
			Vector3 flatToPlayer = Vector3.Normalize(new Vector3(toPlayer.x, 0f, toPlayer.z));
			Vector3 flatForward = Vector3.Normalize(new Vector3(this.player.forward.x, 0f, this.player.forward.z));
			// Gives the signed yaw from the flattened heading to the checkpoint-to-vehicle
			// direction. The +180 on the next line flips it, so the arrow points from the vehicle
			// to the checkpoint.
			float angle = this.SignedAngleBetween(flatForward, flatToPlayer, Vector3.up);
			base.transform.localEulerAngles = new Vector3(0f, 0f, -angle + 180f);
			float distance = Vector3.Distance(this.player.position, Checkpoint.current.transform.position) - 1f;
			// Example: at 6001 units, distance is 6000 and t is 0.5. At 3001 units or closer, t is
			// 1.
			float t = Mathf.Clamp01(3000f / distance);
			this.widget.color = this.arrowGradient.Evaluate(t);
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

	private float SignedAngleBetween(Vector3 a, Vector3 b, Vector3 n)
	{
		float angle = Vector3.Angle(a, b);
		float sign = Mathf.Sign(Vector3.Dot(n, Vector3.Cross(a, b)));
		return angle * sign;
	}
}
