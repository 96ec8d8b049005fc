/*
 * On click, stores this button's color index in the game manager, then tells the ROTATING-tagged
 * tractor to redraw its chassis.
 */
using UnityEngine;

public class ButtonChooseColor : MonoBehaviour
{

	public int colorIndex;

	private RotatingTractor tractor;
	

	// Use this for initialization
	void Start ()
	{

		tractor = GameObject.FindGameObjectWithTag("ROTATING").GetComponent<RotatingTractor>();
	}

	void OnClick()
	{

		Singleton<GameManager>.Instance.SetVehicleCurrentColor(colorIndex);

		tractor.UpdateChasisColor();
	}
}
