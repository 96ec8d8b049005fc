/*
 * Each physics step, moves this camera toward a point offset from the target in the target's own
 * frame, turned by userRotationY about the target's up, and eases its rotation toward the
 * target's. A linecast from the target adjusts the position when masked geometry lies in between.
 * The static Instance lets cameraMovement set userRotationY and lockedView.
 */
using UnityEngine;

public class SmoothFollow : MonoBehaviour
{
	public Transform target;

	public LayerMask mask;

	public Vector3 offset;

	public Vector3 lookOffset;

	public static SmoothFollow Instance;

	public float userRotationY;

	private float correctionOffsetY;

	private float correctionOffsetZ;

	public float positionSpeed = 1f;

	public float rotationSpeed = 1f;

	public bool lockedView = true;

	private Vector3 lastDirection = Vector3.zero;

	private void Awake()
	{
		SmoothFollow.Instance = this;
	}

	private void FixedUpdate()
	{
		if (this.lockedView)
		{
			this.userRotationY = 0f;
		}
		if (this.target != null)
		{
			// offset.z is subtracted along forward, so a positive z places the camera behind the
			// target.
			Vector3 worldOffset = this.offset.x * this.target.right + this.offset.y * this.target.up - this.offset.z * this.target.forward;
			Vector3 desiredPosition = this.target.position + Quaternion.AngleAxis(this.userRotationY, this.target.up) * worldOffset;
			RaycastHit raycastHit;
			if (Physics.Linecast(this.target.position, desiredPosition, out raycastHit, this.mask))
			{
				float surfaceFacing = Vector3.Dot(raycastHit.normal, this.target.forward);
				float noseUp = Vector3.Dot(this.target.forward, Vector3.up);
				// When the hit surface faces the target's nose and the nose points up, the camera
				// rises by 5 times the pitch and shifts along forward. For example, a pitch of 0.5
				// lifts it by 2.5.
				if (surfaceFacing >= 0.2f && noseUp > 0.2f)
				{
					this.correctionOffsetY = 5f * noseUp;
					this.correctionOffsetZ = this.offset.z * noseUp;
				}
				else
				{
					this.correctionOffsetY = (this.correctionOffsetZ = 0f);
					// Otherwise the camera snaps just in front of the hit surface, and the lerp
					// below starts from there.
					base.transform.position = raycastHit.point + raycastHit.normal * 0.1f;
				}
			}
			else
			{
				this.correctionOffsetY = (this.correctionOffsetZ = 0f);
			}
			// A zero or negative speed places the camera exactly, with no smoothing.
			if (this.positionSpeed > 0f)
			{
				base.transform.position = Vector3.Lerp(base.transform.position, desiredPosition + this.target.up * this.correctionOffsetY + this.target.forward * this.correctionOffsetZ, Time.deltaTime * this.positionSpeed);
			}
			else
			{
				base.transform.position = desiredPosition + this.target.up * this.correctionOffsetY + this.target.forward * this.correctionOffsetZ;
			}
			if (this.rotationSpeed > 0f)
			{
				base.transform.rotation = Quaternion.Slerp(base.transform.rotation, this.target.rotation, Time.deltaTime * this.rotationSpeed);
			}
			else
			{
				base.transform.rotation = this.target.rotation;
			}
		}
	}
}
