/*
 * Each frame copies the parent widget's enabled state and alpha onto this widget, and its color
 * too when color is true.
 */
using UnityEngine;

public class UIChild : MonoBehaviour 
{
	public bool color = true;
	
	UIWidget uiparent;
	UIWidget widget;
	
	void Start () 
	{
		uiparent = transform.parent.GetComponent<UIWidget>();
		widget = GetComponent<UIWidget>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		widget.enabled = uiparent.enabled;
		widget.alpha = uiparent.alpha;
		
		if (color)
			widget.color = uiparent.color;
	}
}
