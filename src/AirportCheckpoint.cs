/*
 * Registers a goal area and, when the vehicle touches it after its checkpoint changes state,
 * splits the work between OnTriggerStay and Update. When a cutscene prefab is set, the trigger
 * turns the vehicle off and spawns the cutscene. Update waits for the cutscene to end, then moves
 * and saves the vehicle at any startPoint and unlocks the next checkpoint. It also counts the goal
 * toward level victory.
 */
using UnityEngine;

public class AirportCheckpoint : MonoBehaviour
{
	Checkpoint next;
	Checkpoint checkpoint;

	public GameObject cutsceneObject;
	Animator cutscene;
	public Transform startPoint;
	
	PlaneController player;
	bool lastState = true;

	void Awake()
	{
		Singleton<GameManager>.Instance.goalAreas.Add(transform);
		Singleton<GameManager>.Instance.currentGoals = 0;
	}
	
	// Use this for initialization
	void Start ()
	{
		transform.localScale *= 2;
		if (startPoint != null && startPoint.parent == transform)
		{
			// Halving offsets the doubled scale so a child start point keeps its world position.
			startPoint.localPosition /= 2;
		}
		
		checkpoint = GetComponent<Checkpoint>();
		next = checkpoint.next;

		if (next != null)
		{
			next.gameObject.SetActive(false);	
		}
		
		RaycastHit hit;
		if (Physics.Raycast(transform.position+transform.up, -transform.up, out hit, 10))
		{
			// Snaps onto ground hit by the downward ray, raised 1.1 units along its normal.
			transform.position = hit.point + hit.normal*1.1f;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (player != null)
		{
			bool isReady = false;
			if (cutscene != null)
			{
				// Ready once layer 0 has left all four named cutscene states.
				if (!cutscene.GetCurrentAnimatorStateInfo(0).IsName("Cutscene1") &&
					!cutscene.GetCurrentAnimatorStateInfo(0).IsName("Cutscene2") &&
					!cutscene.GetCurrentAnimatorStateInfo(0).IsName("Cutscene3") &&
					!cutscene.GetCurrentAnimatorStateInfo(0).IsName("Cutscene4"))
				{
					isReady = true;
				}
			}
			if (cutscene == null || isReady)
			{
				if (cutscene != null)
				{
					Destroy(cutscene.gameObject);
				}
				cutscene = null;
				if (startPoint)
				{
					player.transform.position = startPoint.position;
					player.transform.rotation = startPoint.rotation;
					player.CheckpointSave(player.transform.position, player.transform.rotation, 0);

					if (next != null)
					{
						Checkpoint.current = next;
						next.gameObject.SetActive(true);
					}
				}
				Singleton<GameManager>.Instance.currentGoals++;
				// With 3 registered goals, the third completion brings currentGoals to 3 and
				// triggers victory.
				if (Singleton<GameManager>.Instance.currentGoals == Singleton<GameManager>.Instance.goalAreas.Count)
				{
					Singleton<GameManager>.Instance.IncrementLevel();
					Singleton<GameManager>.Instance.stateManager.PushState(Singleton<GameManager>.Instance.gameStates.victory);
				}
				
				player.TurnOn();
				player = null;
			}
		}
	}
	
	public virtual void OnDrawGizmos()
	{
		if (Application.isEditor)
		{
			Gizmos.color = Color.red;
			if (next != null)
			{
				Gizmos.DrawLine(transform.position, next.transform.position);	
			}
		}
	}
	
	void OnTriggerStay(Collider col){
		// Acts once per checkpoint state change (lastState starts true), not every frame the
		// vehicle stays inside.
		if (checkpoint.GetState() != lastState && col.tag == "VEHICLE")
		{
			lastState = checkpoint.GetState();
			player = col.GetComponent<PlaneController>();

			if (player != null && cutsceneObject != null)
			{
				player.TurnOff();
				GameObject cutsceneObj = (GameObject) Instantiate(cutsceneObject, transform.position, transform.rotation);
				cutscene = cutsceneObj.GetComponent<Animator>();
			}
		}
	}
}
