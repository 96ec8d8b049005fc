/*
 * Shows the sprite while throttle is at least 0.3 before takeoff; after takeoff it stays hidden
 * for good.
 */
using UnityEngine;

public class TakeoffDeactivator : MonoBehaviour {

	UISprite sprite;
	bool state=true;
	
	void Start () {
		sprite = GetComponent<UISprite>();
	}
	
	void Update () {
	
		if ( state && !PlaneController.takeOff && PlaneController.throttle >= 0.3f ){
			sprite.alpha = 1.0f;
		}
		else {
			sprite.alpha = 0.0f;
			if ( PlaneController.takeOff ) {
				state = false;
			}
		}
	}
}
