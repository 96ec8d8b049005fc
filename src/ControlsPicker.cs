using UnityEngine;

public class ControlsPicker : MonoBehaviour
{
	public GameObject[] touchControls;

	public GameObject[] accelerometerControls;

	/// <summary>
	/// Cached so Update re-applies controls only when the type changes.
	/// </summary>
	private string ctr = string.Empty;

	private void Start()
	{
		this.ctr = GameManager.controlType;
		// Only the exact string "accelerometer" selects tilt; any other value, empty included,
		// selects touch.
		if (GameManager.controlType == "accelerometer")
		{
			// Hides one set before showing the other, so both sets are never active together.
			GameObject[] array = this.touchControls;
			for (int i = 0; i < array.Length; i++)
			{
				GameObject gameObject = array[i];
				gameObject.SetActive(false);
			}
			GameObject[] array2 = this.accelerometerControls;
			for (int i = 0; i < array2.Length; i++)
			{
				GameObject gameObject2 = array2[i];
				gameObject2.SetActive(true);
			}
		}
		else
		{
			GameObject[] array3 = this.touchControls;
			for (int i = 0; i < array3.Length; i++)
			{
				GameObject gameObject3 = array3[i];
				gameObject3.SetActive(true);
			}
			GameObject[] array4 = this.accelerometerControls;
			for (int i = 0; i < array4.Length; i++)
			{
				GameObject gameObject4 = array4[i];
				gameObject4.SetActive(false);
			}
		}
	}

	private void Update()
	{
		// Lets a control type change at run time swap the controls without reloading.
		if (this.ctr != GameManager.controlType)
		{
			this.ctr = GameManager.controlType;
			if (GameManager.controlType == "accelerometer")
			{
				GameObject[] array = this.touchControls;
				for (int i = 0; i < array.Length; i++)
				{
					GameObject gameObject = array[i];
					gameObject.SetActive(false);
				}
				GameObject[] array2 = this.accelerometerControls;
				for (int i = 0; i < array2.Length; i++)
				{
					GameObject gameObject2 = array2[i];
					gameObject2.SetActive(true);
				}
			}
			else
			{
				GameObject[] array3 = this.touchControls;
				for (int i = 0; i < array3.Length; i++)
				{
					GameObject gameObject3 = array3[i];
					gameObject3.SetActive(true);
				}
				GameObject[] array4 = this.accelerometerControls;
				for (int i = 0; i < array4.Length; i++)
				{
					GameObject gameObject4 = array4[i];
					gameObject4.SetActive(false);
				}
			}
		}
	}
}
