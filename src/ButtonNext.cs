/*
 * On click, closes the parent window, opening the next window at the root's pose if one is set,
 * then restores time scale 1 and clears the pre-close flag.
 */
using UnityEngine;

public class ButtonNext : MonoBehaviour
{
	
	public GameObject parentWindow;
	public GameObject nextWindow = null;
	
	void OnClick ()
	{
		
		
		// A restart window is only closed, even when a next window is set.
		if (parentWindow != null && parentWindow.name.Contains("WindowRestart")){
			
			Analytics.Instance.AnalyticsLogEvent("Button Clicked, Restart level");
			Destroy(parentWindow);
			Time.timeScale = 1;
		}
		else if (nextWindow != null) {
	
			Instantiate (nextWindow,this.transform.root.position,this.transform.root.rotation);
			Destroy (parentWindow);
			Time.timeScale = 1;
		} 
		else {
			Destroy(parentWindow);
			Time.timeScale = 1;
		}
		
		
		
		Singleton<GameManager>.Instance.setPreClose(false);
	}
	
}
