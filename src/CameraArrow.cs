/*
 * Turns a 3D arrow toward the current checkpoint and a compass toward a fixed direction, smoothing
 * both and keeping them level relative to this object. Start stores each part's up vector in this
 * object's local space, so Update can rebuild it as this object turns. Nothing runs until an arrow
 * is assigned, and that includes the compass.
 */
using UnityEngine;

public class CameraArrow : MonoBehaviour
{
	public Transform arrow;

	public Transform compass;

	public Renderer colorElement;

	public Gradient arrowGradient;

	private Vector3 arrowUp;

	private Vector3 compassUp;

	public Vector3 compassOrient = Vector3.forward;

	private void Start()
	{
		this.arrowUp = base.transform.InverseTransformDirection(this.arrow.up);
		this.compassUp = base.transform.InverseTransformDirection(this.compass.up);
	}

	private void Update()
	{
		if (this.arrow)
		{
			Transform target = null;
			if (Checkpoint.current != null)
			{
				target = Checkpoint.current.transform;
			}
			if (target != null)
			{
				this.arrow.gameObject.SetActive(true);
				// Drops the target's height in the arrow's own frame, so the arrow turns only
				// within its local horizontal plane.
				Vector3 position = this.arrow.InverseTransformPoint(target.position);
				position.y = 0f;
				position = this.arrow.TransformPoint(position);
				Quaternion rotation = Quaternion.LookRotation(position - this.arrow.position, base.transform.TransformDirection(this.arrowUp));
				float distance = Vector3.Distance(base.transform.position, target.position) - 1f;
				// At 1001 units t is 0.5, and within 1001 units it is 1.
				float t = Mathf.Clamp01(1000f / distance);
				this.colorElement.material.SetColor("_Color", this.arrowGradient.Evaluate(t));
				this.arrow.rotation = Quaternion.Slerp(this.arrow.rotation, rotation, Time.deltaTime * 20f);
			}
			else
			{
				this.arrow.gameObject.SetActive(false);
			}
			Vector3 orient = this.compass.InverseTransformDirection(this.compassOrient);
			orient.y = 0f;
			orient = this.compass.TransformDirection(orient);
			Quaternion compassRotation = Quaternion.LookRotation(orient, base.transform.TransformDirection(this.compassUp));
			this.compass.rotation = Quaternion.Slerp(this.compass.rotation, compassRotation, Time.deltaTime * 40f);
		}
	}
}
