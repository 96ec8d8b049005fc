using UnityEngine;

/// <summary>
/// Moves its object through the waypoints at speed; after StopFollow it never moves it again.
/// </summary>
public class PathFollowerBridge : MonoBehaviour
{
	public Transform[] waypoints;
	public float speed = 10f;

	private int current;
	private bool following = true;

	void Update ()
	{
		if (following && current < waypoints.Length) {
			transform.position = Vector3.MoveTowards(transform.position, waypoints[current].position, speed * Time.deltaTime);
			if (transform.position == waypoints[current].position) {
				current++;
			}
		}
	}

	public void StopFollow ()
	{
		following = false;
	}
}
