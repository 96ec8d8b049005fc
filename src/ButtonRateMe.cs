/*
 * A two-step rate button: the first click swaps the text sprites and arms it, the second logs to
 * analytics, opens the store page, closes the window and restores time scale 1.
 */
using UnityEngine;

public class ButtonRateMe : MonoBehaviour {
	
	public GameObject parentWindow;
	public UISprite spriteTextOne;
	public UISprite spriteTextTwo;
	/// <summary>
	/// Set false to open the store on the first click.
	/// </summary>
	public bool requireConfirm = true;
	
	void Start(){
		if (spriteTextOne != null && spriteTextTwo != null) {
			spriteTextOne.gameObject.SetActiveRecursively (true);
			spriteTextTwo.gameObject.SetActiveRecursively (false);
		}
	}

	void OnClick () {
		// Having both sprites marks the rate popup; without them the click is logged as the
		// back-page rate button.
		if (!requireConfirm) {
			if (spriteTextOne != null && spriteTextTwo != null){
				Analytics.Instance.AnalyticsLogEvent("Rate Screen,Yes");
			}
			else{
				Analytics.Instance.AnalyticsLogEvent("Backpage button click,Rate (Open store)");
			}
			string link = "market://details?id=com.example.PassengerFlight";
			Application.OpenURL (link);
			if ( parentWindow != null){Destroy(parentWindow);}
			Singleton<GameManager>.Instance.setPreClose(false);
			Time.timeScale = 1;
		} else {
			requireConfirm = false;
			if (spriteTextOne != null && spriteTextTwo != null) {
				spriteTextOne.gameObject.SetActiveRecursively (false);
				spriteTextTwo.gameObject.SetActiveRecursively (true);
				}
		}
	}	
}
