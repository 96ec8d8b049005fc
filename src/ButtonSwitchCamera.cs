/*
 * Each click advances the plane camera mode, wrapping 0, 1, 2 back to 0.
 */
using UnityEngine;

public class ButtonSwitchCamera : MonoBehaviour
{
	
	void OnClick ()
	{
		PlaneController.cameraMode++;
		if (PlaneController.cameraMode > 2) {
			PlaneController.cameraMode = 0;
		}
	}
}
