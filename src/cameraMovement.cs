/*
 * Lets the player orbit the SmoothFollow camera by dragging horizontally, with each frame's turn
 * capped at turnSpeedLimit. A double click locks the view again, and SmoothFollow then resets the
 * rotation to zero.
 */
using UnityEngine;

public class cameraMovement : MonoBehaviour
{
	public float turnSpeedLimit;

	private float mouseX;

	private float mouseY;

	private void OnPress(bool isPressed)
	{
		if (!isPressed)
		{
			// Zeroed on release, so the first frame of the next drag only records the position.
			this.mouseX = (this.mouseY = 0f);
		}
	}

	private void OnDoubleClick()
	{
		SmoothFollow.Instance.lockedView = true;
	}

	private void OnDrag()
	{
		SmoothFollow.Instance.lockedView = false;
		if (this.mouseX != 0f && this.mouseY != 0f)
		{
			float turn = UnityEngine.Input.mousePosition.x - this.mouseX;
			if (turn >= this.turnSpeedLimit)
			{
				turn = this.turnSpeedLimit;
			}
			else if (turn <= -this.turnSpeedLimit)
			{
				turn = -this.turnSpeedLimit;
			}
			SmoothFollow.Instance.userRotationY += turn;
		}
		this.mouseX = UnityEngine.Input.mousePosition.x;
		this.mouseY = UnityEngine.Input.mousePosition.y;
	}
}
