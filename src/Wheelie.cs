/*
 * While wheelieRecharge is positive, shows the recharge label with the remaining time rounded up
 * and forces wheelie off; otherwise wheelie follows the button or Space.
 */
using UnityEngine;

public class Wheelie : MonoBehaviour {

	bool buttonBeingPressed;
	public UILabel label;
	public GameObject rechargeLabel;
	
	void OnPress (bool isPressed)
	{
		buttonBeingPressed = isPressed; 
	}
	
	void Update ()
	{
		if(Singleton<GameManager>.Instance.wheelieRecharge > 0)
		{
			rechargeLabel.SetActive(true);
			Singleton<GameManager>.Instance.wheelie = false;
			// Rounded up, so 2.1 shows 3.
			label.text = Mathf.Ceil(Singleton<GameManager>.Instance.wheelieRecharge).ToString();
		}
		else
		{
			rechargeLabel.SetActive(false);

			if (buttonBeingPressed || Input.GetKey ("space"))
			{
				Singleton<GameManager>.Instance.wheelie = true;
			}
			else
			{
				Singleton<GameManager>.Instance.wheelie = false;
			}
		}
	}
}
