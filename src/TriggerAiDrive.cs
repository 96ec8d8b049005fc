/*
 * On the first trigger entry only, sets motor torque on every listed AI wheel by level: 80 for
 * level index 10, 25 for 15, unchanged otherwise.
 */
using UnityEngine;
using System.Collections.Generic;

public class triggerAiDrive : MonoBehaviour 
{
	public List<WheelCollider> aiWheel;
	
	private bool triggered;
	
	void OnTriggerEnter () 
	{
		if(!triggered)
		{
			triggered=true;
			foreach (WheelCollider wheel in aiWheel)
		    {
				switch (Singleton<GameManager>.Instance.currentLevelIndex)
				{
				case 10:
						wheel.motorTorque = 80f;
						
						break;
						
				case 15:
						wheel.motorTorque = 25f;
						
						break;
				default:
					break;
				}
			}
		}
	}
}//class
