/*
 * On click, logs a quit event to analytics and quits the application.
 */
using UnityEngine;

public class ButtonCloseGame : MonoBehaviour
{
	
	// Use this for initialization
	void Start ()
	{
		
	}

	void OnClick ()
	{
		Analytics.Instance.AnalyticsLogEvent("Backpage button click, Yes (Quit)");
		Application.Quit ();
	}
}
