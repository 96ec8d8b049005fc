/*
 * On Awake, puts the window under the UIROOT-tagged object at the world origin, restoring the
 * local scale it had before reparenting.
 */
using UnityEngine;

public class Window : MonoBehaviour
{
	
	void Awake ()
	{
		Vector3 localScale = transform.localScale;
		transform.parent = GameObject.FindGameObjectWithTag ("UIROOT").transform;
		transform.position = Vector3.zero;
		transform.localScale = localScale;
	}
}
