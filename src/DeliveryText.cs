/*
 * Shows "Recovered n/total" for three seconds whenever the goal count changes, then hides the
 * label.
 */
using UnityEngine;

public class DeliveryText : MonoBehaviour {

	private UILabel label;
	private float capTime;
	private int lastGoals = -1;

	// Use this for initialization
	void Start () 
	{
		label = GetComponent<UILabel>();
		lastGoals = -1;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(lastGoals != Singleton<GameManager>.Instance.currentGoals)
		{
			capTime = Time.time + 3;
			lastGoals = Singleton<GameManager>.Instance.currentGoals;
		}
		if(Time.time < capTime){
			label.enabled = true;
			// The label shows lastGoals + 1, so a goal count of 0 reads "Recovered 1/total".
			label.text = "Recovered " + (lastGoals + 1) + "/" + Singleton<GameManager>.Instance.goalAreas.Count;
		}
		else{
			label.enabled = false;
		}
	}
}
