using UnityEngine;

public class ButtonSetTouch : MonoBehaviour
{
	
	void OnClick ()
	{
		// Saved as 1 in ctrtype; the accelerometer button saves 0.
		GameManager.controlType = "touch";
		//save the control type
		PlayerPrefs.SetInt("ctrtype",1);
	}
}
