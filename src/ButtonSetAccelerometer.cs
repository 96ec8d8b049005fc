/*
 * Pauses time while this object exists; a click selects accelerometer control and saves type 0.
 */
using UnityEngine;

public class ButtonSetAccelerometer : MonoBehaviour
{
	
	void Start(){
		Time.timeScale = 0;
	}

	void OnDestroy(){
		Time.timeScale = 1;
	}
	
	void OnClick ()
	{
		GameManager.controlType = "accelerometer";
		//save the control type
		PlayerPrefs.SetInt("ctrtype",0);
	}
}
