using System;
using UnityEngine;

/// <summary>
/// Turns a dial against the player's heading so it keeps pointing at compassOrient.
/// </summary>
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
			Vector3 a = Vector3.Normalize(new Vector3(this.player.forward.x, 0f, this.player.forward.z));
			// Angle from the flattened heading to compassOrient; negated so the dial
			// counter-rotates.
			float num = this.SignedAngleBetween(a, this.compassOrient, Vector3.up);
			base.transform.localEulerAngles = new Vector3(0f, 0f, -num);
		}
		else
		{
			GameObject gameObject = GameObject.FindGameObjectWithTag("VEHICLE");
			if (gameObject != null)
			{
				this.player = gameObject.transform;
			}
		}
	}

	private float SignedAngleBetween(Vector3 a, Vector3 b, Vector3 n)
	{
		float num = Vector3.Angle(a, b);
		float num2 = Mathf.Sign(Vector3.Dot(n, Vector3.Cross(a, b)));
		float result = num * num2;
		return result;
	}
}
