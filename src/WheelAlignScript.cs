using UnityEngine;

/// <summary>
/// Keeps a wheel mesh aligned with its WheelCollider and spins it by the collider's rpm.
/// </summary>
public class WheelAlignScript : MonoBehaviour {
	public WheelCollider CorrespondingCollider;
	public GameObject SlipPrefab;
	public float RotationValue = 0;

	// Update is called once per frame
	void Update () {
		WheelHit Hit = new WheelHit();
		//the wheel follows the collider's rotation plus its own accumulated spin
		transform.rotation = CorrespondingCollider.transform.rotation * Quaternion.Euler(RotationValue,0,0) ;

		//we will need the rotation value again and therefore put it in an attribute
		//the rpm is scaled into a spin angle
		//time.deltatime makes the value framerate independent
		RotationValue += CorrespondingCollider.rpm * 0.25f * 6 * Time.deltaTime;
		CorrespondingCollider.GetGroundHit(out Hit);
		// A slip prefab spawns every frame that sideways slip exceeds 1.5 either way, and only if
		// a prefab is assigned.
		if (Mathf.Abs(Hit.sidewaysSlip) > 1.5f && SlipPrefab) {
			Instantiate(SlipPrefab, Hit.point, Quaternion.identity);
		}
	}
}
