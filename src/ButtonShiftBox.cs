/*
 * Toggles the shared gear between 0 and 1 and shows the matching forward or reverse sprite; Start
 * syncs the sprites to the current gear.
 */
using UnityEngine;

public class ButtonShiftBox : MonoBehaviour {

	public UISprite forward;
	public UISprite reverse;
	
	void Start(){
		if(Singleton<GameManager>.Instance.currentGear == 1){
			forward.gameObject.SetActiveRecursively(false);
			reverse.gameObject.SetActiveRecursively(true);
		}
		else if(Singleton<GameManager>.Instance.currentGear == 0){
			forward.gameObject.SetActiveRecursively(true);
			reverse.gameObject.SetActiveRecursively(false);
		}
	}
	
	void OnPress(bool isPressed){
		// Acts on release only; a gear other than 0 or 1 leaves both the gear and the sprites
		// unchanged.
		if(!isPressed){
			if(Singleton<GameManager>.Instance.currentGear == 0 ){
				Singleton<GameManager>.Instance.currentGear = 1;
				forward.gameObject.SetActiveRecursively(false);
				reverse.gameObject.SetActiveRecursively(true);
			}
			else if(Singleton<GameManager>.Instance.currentGear == 1 ){
				Singleton<GameManager>.Instance.currentGear = 0;
				forward.gameObject.SetActiveRecursively(true);
				reverse.gameObject.SetActiveRecursively(false);
			}
		}
	}
}
