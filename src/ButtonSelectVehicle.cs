/*
 * On click, stores this button's vehicle index as the current vehicle.
 */
using UnityEngine;

public class ButtonSelectVehicle : MonoBehaviour
{
	public int vehicleIndex;
	
	void OnClick ()
	{
		Singleton<GameManager>.Instance.currentVehicleIndex = vehicleIndex;
	}
}
