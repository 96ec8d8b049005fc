/*
 * Starting half a second after Start, shrinks the label font from 150 to 1 along the curve over
 * about one second, then destroys the object.
 */
using UnityEngine;

public class LevelText : MonoBehaviour {

	private UILabel label;

	public AnimationCurve curve;
	private float move;
	private float timeStart;

	// Use this for initialization
	void Start () 
	{
		label = GetComponent<UILabel>();
		timeStart = Time.time;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(move == 1){
			Destroy(gameObject);
		}
		
		label.fontSize = Mathf.RoundToInt(Mathf.Lerp(150,1,curve.Evaluate(move)));
		
		if(Time.time - timeStart > .5f){
			move = Mathf.MoveTowards(move,1,Time.deltaTime);
		}
	}
}
