using UnityEngine;

public class AutoAccelerate : MonoBehaviour
{
	
	// Toogles between true/false, used to turn off or turn on for autoAccelerator
	private bool isActive; 
    
	// When button is clicked..
	void OnClick ()
	{
		isActive = !isActive;
	}

	void Update(){
		if(isActive){
			// Only ever sets accelerating; turning it off leaves clearing it to other scripts.
			Singleton<GameManager>.Instance.accelerating = true;
		}
	}
}
