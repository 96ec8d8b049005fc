/*
 * Shows either the touch controls or the accelerometer controls, according to
 * GameManager.controlType. Start applies the choice. Update applies it again only when the type
 * string differs from the last one applied.
 */
using UnityEngine;

public class ControlsPicker : MonoBehaviour
{
	public GameObject[] touchControls;

	public GameObject[] accelerometerControls;

	/// <summary>
	/// Holds the last applied control type. Start fills it so that Update does not repeat the same
	/// switch.
	/// </summary>
	private string ctr = string.Empty;

	private void Start()
	{
		this.ctr = GameManager.controlType;
		// Any value other than "accelerometer" selects touch controls.
		if (GameManager.controlType == "accelerometer")
		{
			foreach (GameObject control in this.touchControls)
			{
				control.SetActive(false);
			}
			foreach (GameObject control in this.accelerometerControls)
			{
				control.SetActive(true);
			}
		}
		else
		{
			foreach (GameObject control in this.touchControls)
			{
				control.SetActive(true);
			}
			foreach (GameObject control in this.accelerometerControls)
			{
				control.SetActive(false);
			}
		}
	}

	private void Update()
	{
		if (this.ctr != GameManager.controlType)
		{
			this.ctr = GameManager.controlType;
			if (GameManager.controlType == "accelerometer")
			{
				foreach (GameObject control in this.touchControls)
				{
					control.SetActive(false);
				}
				foreach (GameObject control in this.accelerometerControls)
				{
					control.SetActive(true);
				}
			}
			else
			{
				foreach (GameObject control in this.touchControls)
				{
					control.SetActive(true);
				}
				foreach (GameObject control in this.accelerometerControls)
				{
					control.SetActive(false);
				}
			}
		}
	}
}
