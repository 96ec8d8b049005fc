/*
 * Holding the on-screen button or the W key sets the shared accelerating flag and gear 0 each
 * frame; after release, the flag clears once more than 0.2 s pass without input.
 */
using UnityEngine;

public class Accelerator : MonoBehaviour
{
	/// <summary>
	/// Brake also zeroes this timer, so holding brake also postpones the release.
	/// </summary>
	public static float accelerationTimer = 0;

	const float ACCEL_WAIT_TIME = 0.2f;
	
	bool buttonBeingPressed;
	
	void OnPress (bool isPressed)
	{
		buttonBeingPressed = isPressed; 
	}
	
	void Update ()
	{
		if (buttonBeingPressed || Input.GetKey ("w")){ 
			Singleton<GameManager>.Instance.accelerating = true;
			Singleton<GameManager>.Instance.currentGear = 0;
			Accelerator.accelerationTimer = 0;
		} else {
			accelerationTimer += Time.deltaTime;
			if (accelerationTimer > ACCEL_WAIT_TIME && Singleton<GameManager>.Instance.accelerating){
			 	Singleton<GameManager>.Instance.accelerating = false;
			}
		}
	}
}
