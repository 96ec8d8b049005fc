/*
 * Sends a click on this object to the static PlaneController.Calibrate.
 */
using UnityEngine;

public class ButtonCalibrate : MonoBehaviour
{
	private void OnClick()
	{
		PlaneController.Calibrate();
	}
}
