/*
 * Destroys the parent window on click, first logging a rate-screen decline when its name contains
 * PopupRateMe.
 */
using UnityEngine;

public class ButtonCloseWindow : MonoBehaviour
{
	public GameObject parentWindow;
	
	void OnClick ()
	{
		if(parentWindow.name.Contains("PopupRateMe") ){
			Analytics.Instance.AnalyticsLogEvent("Rate Screen, No");
		}
		Destroy (parentWindow);
	}
}
