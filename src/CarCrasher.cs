/*
 * Knocks a car loose once when it is hit. It stops path following, plays a crash sound sized by
 * hit speed and switches the rigidbody to gravity-driven physics with launch forces.
 */
using UnityEngine;

public class CarCrasher : MonoBehaviour
{
	public bool crashed;

	public void Crash(Rigidbody crasher, Vector3 vel)
	{
		// The flag makes this one-shot, and it is set even when there is no rigidbody.
		if (!this.crashed)
		{
			PathFollowerBridge pathFollower = base.GetComponent<PathFollowerBridge>();
			if (pathFollower != null)
			{
				pathFollower.StopFollow();
			}
			this.crashed = true;
			if (base.rigidbody != null)
			{
				if (vel.magnitude >= 20f)
				{
					SoundManager.Instance.PlaySound("Crash_medium", base.gameObject);
					SoundManager.Instance.PlaySound("Crash_big", base.gameObject);
				}
				else if (vel.magnitude >= 12f)
				{
					SoundManager.Instance.PlaySound("Crash_medium", base.gameObject);
				}
				else
				{
					SoundManager.Instance.PlaySound("Crash_small", base.gameObject);
				}
				base.rigidbody.isKinematic = false;
				base.rigidbody.useGravity = true;
				base.rigidbody.AddForce(vel, ForceMode.VelocityChange);
				// The upward kick is scaled by the mass ratio. Example: speed 30, own mass 1000
				// and crasher mass 2000 give 30/3*0.5 = 5.
				base.rigidbody.AddForce(Vector3.up * vel.magnitude / 3f * base.rigidbody.mass / crasher.mass, ForceMode.VelocityChange);
				base.rigidbody.AddTorque(Quaternion.AngleAxis(90f, base.transform.up) * Quaternion.AngleAxis(90f, base.transform.right) * vel * base.rigidbody.mass / crasher.mass, ForceMode.VelocityChange);
				base.transform.parent = null;
			}
		}
	}
}
