/*
 * On click, opens the URL stored in the link field.
 */
using UnityEngine;

public class ButtonOpenLink : MonoBehaviour
{
	public string link;
	void OnClick ()
	{
		Application.OpenURL (link);
	}
}
