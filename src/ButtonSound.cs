/*
 * Toggles sound: a click flips PlayerInfo.soundOn, sets both the game manager and NGUI volumes to
 * 0 or 1, swaps the on/off sprites and saves the values.
 */
using UnityEngine;

public class ButtonSound : MonoBehaviour {

	public UISprite spriteOn;
	public UISprite spriteOff;

	/// <summary>
	/// Start only mirrors the stored flag in the sprites; it does not change any volume.
	/// </summary>
	void Start(){
		if(PlayerInfo.soundOn){
			spriteOn.gameObject.SetActiveRecursively(true);
			spriteOff.gameObject.SetActiveRecursively(false);
		}else{
			spriteOn.gameObject.SetActiveRecursively(false);
			spriteOff.gameObject.SetActiveRecursively(true);
		}
	}

	void OnClick(){
		if(PlayerInfo.soundOn){
			Singleton<GameManager>.Instance.soundVolume = 0;
			NGUITools.soundVolume = 0;
			PlayerInfo.soundOn = false;
			spriteOn.gameObject.SetActiveRecursively(false);
			spriteOff.gameObject.SetActiveRecursively(true);
		}else{
			Singleton<GameManager>.Instance.soundVolume = 1;
			NGUITools.soundVolume = 1;
			PlayerInfo.soundOn = true;
			spriteOn.gameObject.SetActiveRecursively(true);
			spriteOff.gameObject.SetActiveRecursively(false);
		}
		PlayerInfo.SaveValues();
	}

}
