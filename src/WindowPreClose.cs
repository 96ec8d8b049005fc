/*
 * Escape logs a resume event, closes the parent window, clears the pre-close flag and restores
 * time scale 1.
 */
using UnityEngine;

public class WindowPreClose : Window
{
	
	public GameObject parentWindow;
	
	public void Update ()
	{
	
		if (Input.GetKeyDown (KeyCode.Escape)) {
			Analytics.Instance.AnalyticsLogEvent("Backpage button click,No (Resume)");
			Destroy(parentWindow);
			Singleton<GameManager>.Instance.setPreClose(false);
			Time.timeScale = 1;
		}
	}
}
