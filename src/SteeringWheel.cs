/*
 * Drags rotate the on-screen wheel and add the same angle to the game manager's accumulated
 * rotation, capped below 360 degrees either way. Releasing the wheel during the action phase eases
 * the wheel and the total back to zero over half a second.
 */
using UnityEngine;

public class SteeringWheel : MonoBehaviour
{
	
	public float speed = 0.25f;
	
	void OnDrag (Vector2 delta)
	{
		// Keeps the drag from also counting as a click on release.
		UICamera.currentTouch.clickNotification = UICamera.ClickNotification.None;

		// Axes flip by which side of center the touch is on; for example, dragging right above
		// center gives a negative rotation.
		if (UICamera.lastHit.point.x < this.transform.position.x) {
			delta.y = -delta.y;
		}
		
		if (UICamera.lastHit.point.y > this.transform.position.y) {
			delta.x = -delta.x;
		}

		float rotation = delta.x * speed + delta.y * speed;

		// A step that would bring the total's magnitude to 360 or more is dropped whole.
		if (Mathf.Abs(Singleton<GameManager>.Instance.acumWheelRotation + rotation) < MAX_ACUM_ANGLE)
		{
			transform.localRotation = Quaternion.Euler (0, 0, rotation) * transform.localRotation;

			Singleton<GameManager>.Instance.acumWheelRotation += rotation;
		}
		 

		// Each drag restarts the ease from the current angle and total.
		lerpToZero = false;
		timeToLerp = 0;
		lerpStartAngle = transform.localRotation.eulerAngles.z;
		lerpStartAcum = Singleton<GameManager>.Instance.acumWheelRotation;
	}

	void OnPress(bool isPressed){
		if(!isPressed){
		 	lerpToZero = true;
		}
		this.isPressed = isPressed;
	}

	private const float TIME_TO_RESET_ANGLE = 0.5f;
	private const float TIME_TO_START_LERP = 0.1f;
	private const float TOTAL_LERP_TIME = 0.5f;
	private const float MAX_ACUM_ANGLE = 360;
	private bool isPressed;
	private bool lerpToZero;
	private float timeToLerp;
	private float lerpStartAngle;
	private float lerpStartAcum;
	
	void Update()
	{
		if (Singleton<GameManager>.Instance.stateManager.GetCurrentState () == Singleton<GameManager>.Instance.gameStates.actionPhase) {
			if (isPressed == false) {
				if (lerpToZero) {
					// Over 0.5 s the total eases to 0, and the angle eases to 360 if the total was
					// negative, otherwise to 0.
					if (timeToLerp <= 1) {
						timeToLerp += Time.deltaTime / TOTAL_LERP_TIME;
						float angle = transform.localRotation.eulerAngles.z;
						if(lerpStartAcum < 0)
							angle = Mathf.Lerp (lerpStartAngle, MAX_ACUM_ANGLE, timeToLerp);
						else
							angle = Mathf.Lerp (lerpStartAngle, 0, timeToLerp);
						transform.localRotation = Quaternion.Euler (0, 0, angle);
						Singleton<GameManager>.Instance.acumWheelRotation = Mathf.Lerp (lerpStartAcum, 0, timeToLerp);
					}
				} 
			}
		}
	}
}
