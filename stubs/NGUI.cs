// Stand-in for the NGUI user-interface package: the widgets keep their colour, text and value and draw nothing;
// the host delivers NGUI's events (OnPress, OnClick, OnDrag) by SendMessage and sets the touch they come from.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;

	public float alpha { get { return color.a; } set { color.a = value; } }
}

public class UILabel : UIWidget
{
	public string text = "";
	public int fontSize = 16;
}

public class UISprite : UIWidget
{
}

public class UISlider : MonoBehaviour
{
	public float value;
}

public class UICamera : MonoBehaviour
{
	public enum ClickNotification
	{
		None,
		BasedOnDelta,
	}

	/// <summary>The touch an event comes from; a drag sets clickNotification to None to cancel the click.</summary>
	public class MouseOrTouch
	{
		public ClickNotification clickNotification = ClickNotification.BasedOnDelta;
	}

	public static MouseOrTouch currentTouch;
	public static RaycastHit lastHit;
}

public static class NGUITools
{
	public static float soundVolume = 1f;
}
