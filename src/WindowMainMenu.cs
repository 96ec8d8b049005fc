using UnityEngine;

/// <summary>
/// Like the other windows, it is placed under the UIROOT object when it wakes.
/// </summary>
public class WindowMainMenu : Window
{

	public GameObject mainMenuObject;
	// Use this for initialization
	
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
