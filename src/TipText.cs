/*
 * Fades out tutorial tips, with each index linking a type string to a label and an arrow. A tip
 * starts fading once its type's condition holds and keeps fading once its label alpha drops below
 * 1; after victory or defeat every tip fades. With no tips left, the component disables itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class TipText : MonoBehaviour
{

	public List<string> types;
	
	public List<UISprite> arrows;
	
	public List<UILabel> labels;
	
	private float timeSinceLevelLoad;
	
	private bool levelEnded;
	
	
	void Update ()
	{
		if(Singleton<GameManager>.Instance.stateManager.GetCurrentState () == Singleton<GameManager>.Instance.gameStates.victory ||
				Singleton<GameManager>.Instance.stateManager.GetCurrentState () == Singleton<GameManager>.Instance.gameStates.defeat){
			if(!levelEnded){
				levelEnded = true;
			}
		}
		 
		timeSinceLevelLoad += Time.deltaTime;
		 
		if (types.Count > 0) {
			for (int c = 0; c < types.Count; c++) {
				if(!levelEnded){
					switch (types [c]) { 
					case "accelerator":
						if ((timeSinceLevelLoad >= 5 && Singleton<GameManager>.Instance.accelerating) || labels[c].alpha < 1) {
							hide (c);
						}
						break;
					case "break":
						if ((timeSinceLevelLoad >= 5 && Singleton<GameManager>.Instance.breaking) || labels[c].alpha < 1) {
							hide (c);
						}
						break;
					case "camera":
						// Camera tips fade once more than 5 s have passed, whatever the camera.
						if ((timeSinceLevelLoad >= 5 && Singleton<GameManager>.Instance.GetCurrentCameraIndex() != 0) || (timeSinceLevelLoad > 5 || labels[c].alpha < 1)) {
							hide (c);
						}
						break;
					case "steering":
						if ((timeSinceLevelLoad >= 5 && Singleton<GameManager>.Instance.steer != 0) || labels[c].alpha < 1) {
							hide (c);
						}
						break;
					case "gearbox":
						// Gearbox tips fade on reverse after 5 s, or after 7 s regardless.
						if ((timeSinceLevelLoad >= 5 && Singleton<GameManager>.Instance.currentGear == 1) || (timeSinceLevelLoad > 7 || labels[c].alpha < 1)) {
							hide (c);
						}
						break;
					case "timed":
						if (timeSinceLevelLoad >= 12) { 
							hide (c);
						}
						break;
					}
				}
				else{
					hide(c);
				}
			}
		} else {
			enabled = false;
		}
	}
 

	//when a tool tip is finished, remove it
	private void hide (int id)
	{
		// Each call lowers alpha by 0.01 plus the frame time, so at 60 fps a tip fades in about 38
		// frames.
		labels [id].alpha = arrows [id].alpha -= 0.01f + ( Time.deltaTime * 1) ;
		
		if (labels[id].alpha <= 0) {
			// All three lists are trimmed at the same index to keep them aligned.
			types.RemoveAt (id);
			labels.RemoveAt (id);
			arrows.RemoveAt (id);

		}
	}
}
