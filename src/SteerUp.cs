/*
 * While the button or Down arrow is held, eases verticalTilt toward -1 at 2.5 per second;
 * otherwise returns only a negative tilt to 0.
 */
using UnityEngine;

public class SteerUp : MonoBehaviour
{

	bool buttonBeingPressed;
	
	void OnPress (bool isPressed)
	{
		buttonBeingPressed = isPressed; 
	}

	void Update ()
	{
		if (buttonBeingPressed || Input.GetKey(KeyCode.DownArrow)) {
			PlaneController.verticalTilt = Mathf.MoveTowards(PlaneController.verticalTilt, -1, Time.deltaTime * 2.5f);
		} 
		else if (PlaneController.verticalTilt < 0) {
			PlaneController.verticalTilt = Mathf.MoveTowards(PlaneController.verticalTilt, 0, Time.deltaTime * 2.5f);
		}
	}
}
