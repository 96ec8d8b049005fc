/*
 * Spins a vehicle model about world up at ROT_SPEED per second and textures its chassis from
 * GameManager's current vehicle color. UpdateChasisColor is public and can be called again.
 */
using UnityEngine;

public class RotatingTractor : MonoBehaviour
{
	public Renderer chasisRenderer;

	public Texture materialSet_1;

	public Texture materialSet_2;

	public Texture materialSet_3;

	private float ROT_SPEED = 1f;

	private void Start()
	{
		this.UpdateChasisColor();
	}

	private void Update()
	{
		base.transform.RotateAround(Vector3.up, Time.deltaTime * this.ROT_SPEED);
	}

	public void UpdateChasisColor()
	{
		int vehicleCurrentColor = Singleton<GameManager>.Instance.GetVehicleCurrentColor();
		// Materials 0 and 2 get the same texture. Colors 0, 1 and 2 map to the three sets, and any
		// other value leaves both unchanged.
		Material material = this.chasisRenderer.materials[0];
		Material material2 = this.chasisRenderer.materials[2];
		if (vehicleCurrentColor == 0)
		{
			material.mainTexture = this.materialSet_1;
			material2.mainTexture = this.materialSet_1;
		}
		else if (vehicleCurrentColor == 1)
		{
			material.mainTexture = this.materialSet_2;
			material2.mainTexture = this.materialSet_2;
		}
		else if (vehicleCurrentColor == 2)
		{
			material.mainTexture = this.materialSet_3;
			material2.mainTexture = this.materialSet_3;
		}
		else if (vehicleCurrentColor == 3)
		{
		}
	}
}
