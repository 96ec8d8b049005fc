/*
 * Shows PlaneController.distance each frame, scaled by 0.0054, so 1000 displays as 5.40m.
 */
using UnityEngine;

public class DistanceText : MonoBehaviour
{
	private UILabel label;

	private void Start()
	{
		this.label = base.GetComponent<UILabel>();
	}

	private void Update()
	{
		this.label.text = (PlaneController.distance / 100f * 0.54f).ToString("n2") + "m";
	}
}
