using UnityEngine;

public class AltitudeText : MonoBehaviour
{
	UILabel label;
	// Use this for initialization
	void Start ()
	{
		label = GetComponent<UILabel>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// 3.28 converts metres to feet: 100 shows 328ft.
		label.text = Mathf.Round(PlaneController.altitude*3.28f)+"ft";
	}
}
