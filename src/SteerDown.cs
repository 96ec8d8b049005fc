/*
 * While the button or Up arrow is held, eases verticalTilt toward 1 at 1.5 per second; otherwise
 * eases only a positive tilt back to 0.
 */
using UnityEngine;

public class SteerDown : MonoBehaviour
{

	bool buttonBeingPressed;
	
	void OnPress (bool isPressed)
	{
		buttonBeingPressed = isPressed; 
	}

	void Update ()
	{
		if (buttonBeingPressed || Input.GetKey(KeyCode.UpArrow)) {
			PlaneController.verticalTilt = Mathf.MoveTowards(PlaneController.verticalTilt, 1, Time.deltaTime * 1.5f);
		} 
		else if (PlaneController.verticalTilt > 0) {
			PlaneController.verticalTilt = Mathf.MoveTowards(PlaneController.verticalTilt, 0, Time.deltaTime * 1.5f);
		}
	}
}
