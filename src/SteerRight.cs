/*
 * While the button or Right arrow is held, eases horizontalTilt toward 1 at 2.5 per second;
 * otherwise returns only a positive tilt to 0.
 */
using UnityEngine;

public class SteerRight : MonoBehaviour
{

	bool buttonBeingPressed;
	
	void OnPress (bool isPressed)
	{
		buttonBeingPressed = isPressed; 
	}
	
	void Update ()
	{
		if (buttonBeingPressed || Input.GetKey(KeyCode.RightArrow)) {
			PlaneController.horizontalTilt = Mathf.MoveTowards(PlaneController.horizontalTilt, 1, Time.deltaTime * 2.5f);
		} 
		else if (PlaneController.horizontalTilt > 0) {
			PlaneController.horizontalTilt = Mathf.MoveTowards(PlaneController.horizontalTilt, 0, Time.deltaTime * 2.5f);
		}
	}
}
