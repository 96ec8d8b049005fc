/*
 * Registers goal triggers with GameManager and ends the level two seconds after the vehicle enters
 * one. Start appends this transform to goalAreas, using the list length before the add as index,
 * and activates nextGoal, whose own Start then registers it. Update publishes the required car to
 * the static car field and runs the delayed victory.
 */
using System;
using UnityEngine;

public class GoalArea : MonoBehaviour
{
	public GoalArea nextGoal;

	public Transform carRequired;

	public GameObject marker;

	public static Transform car;

	private int index;

	private bool ended;

	private float endTimeStart;

	private void Start()
	{
		this.index = Singleton<GameManager>.Instance.goalAreas.Count;
		Singleton<GameManager>.Instance.goalAreas.Add(base.transform);
		base.transform.name = "GOAL " + this.index;
		if (this.nextGoal != null)
		{
			this.nextGoal.gameObject.SetActive(true);
		}
	}

	private void Update()
	{
		// Only for goals with a marker, and only while currentGoals is one below this goal's
		// index, for example index 2 after one goal is done.
		if (this.marker != null && Singleton<GameManager>.Instance.currentGoals == this.index - 1)
		{
			GoalArea.car = this.carRequired;
		}
		if (this.ended && Time.time - this.endTimeStart > 2f)
		{
			Singleton<GameManager>.Instance.accelerating = false;
			GameObject.FindGameObjectWithTag("VEHICLE").rigidbody.constraints = (RigidbodyConstraints.FreezeAll);
			Singleton<GameManager>.Instance.IncrementLevel();
			Singleton<GameManager>.Instance.stateManager.PushState(Singleton<GameManager>.Instance.gameStates.victory);
			// Cleared so the victory steps run once per entry.
			this.ended = false;
		}
	}

	private void OnDrawGizmos()
	{
		if (Application.isEditor)
		{
			if (this.nextGoal != null && this.nextGoal.gameObject.activeSelf)
			{
				Vector3 direction = Vector3.Normalize(this.nextGoal.transform.position - base.transform.position);
				float distance = Vector3.Distance(base.transform.position, this.nextGoal.transform.position);
				// Draws the link to nextGoal as 10 segments that shade from red to green.
				for (int i = 0; i < 10; i++)
				{
					Gizmos.color = Color.Lerp(Color.red, Color.green, i / 9f);
					Gizmos.DrawRay(base.transform.position + direction * (distance / 10f) * i, direction * (distance / 10f));
				}
			}
			if (this.carRequired != null)
			{
				Gizmos.color = Color.magenta;
				Gizmos.DrawLine(this.carRequired.position, base.transform.position);
			}
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "VEHICLE")
		{
			this.ended = true;
			this.endTimeStart = Time.time;
		}
	}
}
