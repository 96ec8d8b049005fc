using UnityEngine;

public class SliderDeactivator : MonoBehaviour {
	public UISlider slider;
	public float value = 0.9f;
	
	private bool state = true;
	
	UISprite sprite;
	
	// Use this for initialization
	void Start () {
	
		sprite = GetComponent<UISprite>();
	
	}
	
	// Update is called once per frame
	void Update () {
		
		if ( slider.value >= value && state ){
			sprite.alpha = Mathf.MoveTowards(sprite.alpha,0,Time.deltaTime * 2);
			if ( sprite.alpha == 0){
				state = false;
			}
		}
	}
}
