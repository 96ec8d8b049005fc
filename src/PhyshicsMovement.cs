/*
 * Drives a rigidbody vehicle from GameManager state each frame. It pushes forward while
 * accelerating and yaws about world up from the accumulated wheel rotation once faster than 1.
 */
using UnityEngine;

public class PhyshicsMovement : MonoBehaviour
{
	private const float MAX_STEER_ANG = 200f;

	private const float STEER_ADJUSTMENT_FACTOR = 0.05f;

	private const float DEFAULT_BRAKE_TORQUE = 10f;

	public float speed = 50000f;

	public float steeringSpeed = 0.00001f;

	private Rigidbody myRigidBody;

	private void Start()
	{
		this.myRigidBody = base.GetComponent<Rigidbody>();
	}

	private void Update()
	{
		if (Singleton<GameManager>.Instance.accelerating)
		{
			// Force is applied along the vehicle's own forward.
			this.myRigidBody.AddForce(this.speed * base.transform.forward);
		}
		if (base.rigidbody.velocity.magnitude > 1f)
		{
			float steerSign = Mathf.Sign(Singleton<GameManager>.Instance.acumWheelRotation);
			float steerAmount = Mathf.Abs(Singleton<GameManager>.Instance.acumWheelRotation);
			// The turn grows with speed. Example: rotation 100, steeringSpeed 0.00001 and speed 20
			// give -0.02. Input beyond ±200 adds no more turn.
			float angle = -1f * steerSign * Mathf.Clamp(steerAmount, 0f, MAX_STEER_ANG) * this.steeringSpeed * base.rigidbody.velocity.magnitude;
			base.transform.RotateAround(Vector3.up, angle);
		}
	}

	public void PressBrake()
	{
		// Stops the vehicle at once by zeroing linear velocity; angular velocity is left as it is.
		this.myRigidBody.velocity = Vector3.zero;
	}
}
