/*
 * While the button or the S key is held, each frame sets accelerating, selects gear 1 and zeroes
 * Accelerator's release timer.
 */
using UnityEngine;

public class Brake : MonoBehaviour
{
	
    bool buttonBeingPressed; 
	
	void OnPress (bool isPressed)
	{
		buttonBeingPressed = isPressed; 
	}
	
	void Update ()
	{
		if (buttonBeingPressed || Input.GetKey ("s")) {
			Singleton<GameManager>.Instance.accelerating = true;
			Singleton<GameManager>.Instance.currentGear = 1;
			Accelerator.accelerationTimer = 0;
		}
 	}
}
