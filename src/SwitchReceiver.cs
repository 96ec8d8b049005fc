using UnityEngine;

/// <summary>
/// Holds whether its switch is on; a scene or a switch sets it, and Gate asks Get().
/// </summary>
public class SwitchReceiver : MonoBehaviour
{
	public bool switchOn;

	public bool Get ()
	{
		return switchOn;
	}
}
