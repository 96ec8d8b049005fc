/*
 * On click, sets the shared gear to 0, which ButtonShiftBox shows as forward.
 */
using UnityEngine;

public class ShiftForward : MonoBehaviour
{
	
	void OnClick ()
	{
		Singleton<GameManager>.Instance.currentGear = 0;
	}
}
