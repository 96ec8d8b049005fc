/*
 * On click, sets the shared gear to 1, which ButtonShiftBox shows as reverse.
 */
using UnityEngine;

public class ShiftReverse : MonoBehaviour
{
	void OnClick ()
	{
		Singleton<GameManager>.Instance.currentGear = 1;
	}
}
