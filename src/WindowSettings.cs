/*
 * Each frame shows the tilt tick and calibrate button when the control type is accelerometer, and
 * otherwise only the touch tick.
 */
using UnityEngine;

public class WindowSettings : MonoBehaviour {
	
	public GameObject tickTouch;
	public GameObject tickTilt;
	public GameObject calibrateButton;
	
	void Update () {
		if ( GameManager.controlType == "accelerometer" ){
			tickTilt.SetActive(true);
			tickTouch.SetActive(false);
			calibrateButton.SetActive(true);
		}
		else {
			tickTilt.SetActive(false);
			tickTouch.SetActive(true);
			calibrateButton.SetActive(false);
		}
	}
}
