/*
 * While the button or Left arrow is held, eases horizontalTilt toward -1 at 1.5 per second;
 * otherwise returns only a negative tilt to 0.
 */
using UnityEngine;

public class SteerLeft : MonoBehaviour
{

	bool buttonBeingPressed;
	
	void OnPress (bool isPressed)
	{
		buttonBeingPressed = isPressed; 
	}

	void Update ()
	{
		if (buttonBeingPressed || Input.GetKey(KeyCode.LeftArrow)) {
			PlaneController.horizontalTilt = Mathf.MoveTowards(PlaneController.horizontalTilt, -1, Time.deltaTime * 1.5f);
		} 
		else if (PlaneController.horizontalTilt < 0) {
			PlaneController.horizontalTilt = Mathf.MoveTowards(PlaneController.horizontalTilt, 0, Time.deltaTime * 1.5f);
		}
	}

}
