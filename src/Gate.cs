/*
 * Animates a gate from its starting pose to a target pose once its SwitchReceiver reports on. The
 * animation takes 1/speed seconds and is shaped by animationCurve. While it runs, an optional view
 * camera is enabled above the main camera, and a full-screen overlay texture is drawn.
 */
using UnityEngine;

public class Gate : MonoBehaviour
{	
	public float speed = 1.0f;
	public Vector3 targetPosition = Vector3.zero;
	public bool keepPosition = true;
	public Vector3 targetRotation = Vector3.zero;
	public Camera viewCamera;
	public AnimationCurve animationCurve;
	public bool keepRotation;
	
	SwitchReceiver receiver;
	float animTime;
	Vector3 initialPosition = Vector3.zero;
	Vector3 initialRotation = Vector3.zero;
	Texture2D overlay;

	// Use this for initialization
	void Start ()
	{
		initialPosition = transform.position;
		initialRotation = transform.eulerAngles;
		// keepPosition makes the target equal the start, so only the rotation animates.
		if (keepPosition)
			targetPosition = initialPosition;
		if (keepRotation)
			targetRotation = initialRotation;
		receiver = GetComponent<SwitchReceiver>();
		if (receiver == null) {
			receiver = gameObject.AddComponent<SwitchReceiver>();
		}
		if (viewCamera != null) {
			// A higher depth than the main camera makes this view render on top of it.
			viewCamera.depth = Camera.main.depth + 10.0f;
		}
		overlay = Resources.Load<Texture2D>("camera_overlay");
	}
	
	// Update is called once per frame
	void Update ()
	{		
		if (receiver.Get() && animTime < 1.0f)
		{
			if (viewCamera != null) {
				viewCamera.enabled = true;
			}
			// animTime runs from 0 to 1. At speed 0.5 the move takes 2 seconds, and after that the
			// else branch keeps the camera disabled.
			animTime = Mathf.MoveTowards(animTime, 1.0f, Time.deltaTime * speed);			
			transform.position = Vector3.Lerp(initialPosition, targetPosition, animationCurve.Evaluate(animTime));
			Vector3 euler = transform.eulerAngles;
			// LerpAngle takes the short way around 360 degrees, so 350 to 10 passes through 0.
			euler.x = Mathf.LerpAngle(initialRotation.x, targetRotation.x, animationCurve.Evaluate(animTime));
			euler.y = Mathf.LerpAngle(initialRotation.y, targetRotation.y, animationCurve.Evaluate(animTime));
			euler.z = Mathf.LerpAngle(initialRotation.z, targetRotation.z, animationCurve.Evaluate(animTime));
			transform.eulerAngles = euler;
			transform.eulerAngles = Vector3.Lerp(initialRotation, targetRotation, animationCurve.Evaluate(animTime));
		}
		else {
			if (viewCamera != null) {
				viewCamera.enabled = false;
			}
		}
	}
	
	void OnGUI()
	{
		if (viewCamera != null && viewCamera.enabled) {
			GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), overlay, ScaleMode.StretchToFill);
		}
	}
}
