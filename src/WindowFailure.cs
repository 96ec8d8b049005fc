using UnityEngine;

/// <summary>
/// Its only behaviour comes from Window's Awake, which parents it under UIROOT.
/// </summary>
public class WindowFailure : Window
{
	
 
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	void OnDestroy ()
	{
	}
}
