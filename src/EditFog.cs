/*
 * Sets fog distances in RenderSettings and gives the main camera a solid fog-colored background.
 * This runs once in Start if the object has no parent, and otherwise every LateUpdate while it is
 * parented.
 */
using UnityEngine;

public class EditFog : MonoBehaviour
{
	public float startDistance = 2000f;

	public float endDistance = 8000f;

	private void Start()
	{
		if (base.transform.parent == null)
		{
			this.Fog();
		}
	}

	private void Fog()
	{
		Camera.main.clearFlags = CameraClearFlags.SolidColor;
		Camera.main.backgroundColor = RenderSettings.fogColor;
		RenderSettings.fogStartDistance = this.startDistance;
		RenderSettings.fogEndDistance = this.endDistance;
	}

	private void LateUpdate()
	{
		if (base.transform.parent != null)
		{
			this.Fog();
		}
	}
}
