/*
 * Squashes an object's scale toward flatScale while a vehicle or another weighted flattener
 * presses on it. Collision callbacks turn contact direction, mass and falling speed into
 * flatAmount. Update subtracts flatAmount from the scale each frame and decays it at 5 per second.
 * flatWeight passes weight on to flatteners below. works goes false once the object is fully flat,
 * which counts one crashed car.
 */
using System;
using UnityEngine;

public class CarFlatter : MonoBehaviour
{
	public float flatWeight;

	private float flatAmount;

	public Vector3 flatScale = Vector3.one;

	public float flatSpeed = 1f;

	private bool works = true;

	private void OnCollisionStay(Collision col)
	{
		CarFlatter otherFlatter = col.gameObject.GetComponent<CarFlatter>();
		Vector3 contactCenter = Vector3.zero;
		for (int i = 0; i < col.contacts.Length; i++)
		{
			contactCenter += col.contacts[i].point;
		}
		// The dir passed below runs from the average contact point to this object's origin.
		contactCenter /= col.contacts.Length;
		if (col.transform.tag == "VEHICLE")
		{
			this.Flat(base.transform.position - contactCenter, col.rigidbody.mass, col.rigidbody.velocity.y, true);
		}
		else if (otherFlatter && otherFlatter.flatWeight > 0f && !col.rigidbody.isKinematic)
		{
			this.Flat(base.transform.position - contactCenter, col.rigidbody.mass + otherFlatter.flatWeight, col.rigidbody.velocity.y, false);
		}
	}

	private void OnCollisionExit(Collision col)
	{
		if (col.transform.tag == "VEHICLE")
		{
			this.flatWeight = 0f;
		}
	}

	private void Update()
	{
		if (this.flatAmount > 0f)
		{
			base.transform.localScale -= Vector3.Normalize(this.flatScale) * this.flatAmount;
			Vector3 localScale = base.transform.localScale;
			localScale.x = Mathf.Clamp(localScale.x, this.flatScale.x, 1f);
			localScale.y = Mathf.Clamp(localScale.y, this.flatScale.y, 1f);
			localScale.z = Mathf.Clamp(localScale.z, this.flatScale.z, 1f);
			// Clamp returns the bound exactly, so equality marks full flattening, and works keeps
			// the count to one.
			if (localScale.x == this.flatScale.x && localScale.y == this.flatScale.y && localScale.z == this.flatScale.z && this.works)
			{
				this.works = false;
				Singleton<GameManager>.Instance.carsCrashed++;
			}
			base.transform.localScale = localScale;
			this.flatAmount = Mathf.MoveTowards(this.flatAmount, 0f, Time.deltaTime * 5f);
		}
	}

	/// <summary>
	/// Keeps only the strongest pending squash rather than summing hits.
	/// </summary>
	private void AddFlat(float speed)
	{
		if (speed > this.flatAmount)
		{
			this.flatAmount = speed;
		}
	}

	private void Flat(Vector3 dir, float weight, float ySpeed, bool isPlayer)
	{
		Vector3 direction = Vector3.Normalize(Vector3.one - this.flatScale);
		Vector3 squashAxis = base.transform.TransformDirection(direction);
		if (this.works)
		{
			// Turns falling speed into a positive value kept within 1..100, so resting contact
			// still squashes.
			ySpeed = Mathf.Clamp(-ySpeed, 1f, 100f);
			// This is 1 when the contact lies straight along the squash axis, and 0.5 or more
			// takes the stronger branch.
			float alignment = Vector3.Dot(Vector3.Normalize(-dir), squashAxis);
			float push = 0f;
			if (alignment >= 0.5f)
			{
				// Example: flatSpeed 1, weight 100, alignment 1 and a fall speed of 2 give push 10
				// and flatAmount 0.02.
				push = this.flatSpeed * weight * Mathf.Clamp01(alignment) * ySpeed * 0.05f;
				this.AddFlat(push * 0.002f);
				this.flatWeight = weight * Mathf.Clamp01(alignment);
			}
			else if (alignment >= 0f)
			{
				push = this.flatSpeed * weight * ySpeed * 0.02f;
				this.AddFlat(push * 0.002f);
			}
		}
		else if (isPlayer)
		{
			this.flatWeight = Mathf.Clamp01(Vector3.Dot(Vector3.Normalize(-dir), squashAxis));
		}
	}
}
