using UnityEngine;

/// <summary>
/// Only Window's Awake runs here, placing it under UIROOT at the origin.
/// </summary>
public class WindowVictory : Window
{
	
	// Use this for initialization 
	void Start ()
	{
	}
	
	void OnDestroy ()
	{
	}
}
