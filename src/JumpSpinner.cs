/*
 * Launches a VEHICLE that enters along this object's up, clearing its spin and adding yaw torque
 * signed by its heading; Update adds a tenth-strength follow-up torque 0.15 s later.
 */
using UnityEngine;

public class JumpSpinner : MonoBehaviour {
	public float jumpForce = 10.0f;
	public float rotationSpeed = 10.0f;
	
	private float multi = 1.0f;
	private Rigidbody rig;
	
	private float waitTimer = 0;
	
	void OnTriggerEnter (Collider col ){
		if ( col.tag == "VEHICLE" ) {
			col.rigidbody.angularVelocity = Vector3.zero;
			col.rigidbody.AddForce( transform.up * jumpForce, ForceMode.VelocityChange );
			audio.Play();
			multi = 1.0f;
			
			if ( Vector3.Dot ( col.transform.forward,transform.forward ) < 0.0f)
				multi = -1.0f;
			
			// Clamp01 drops the torque to zero once the vehicle is tilted 90 degrees or more from
			// this up.
			col.rigidbody.AddTorque( transform.up * rotationSpeed * Mathf.Clamp01(Vector3.Dot(col.transform.up,transform.up)) * multi, ForceMode.VelocityChange );
			rig = col.rigidbody;
			waitTimer = Time.time + 0.15f;
		}
	}
	
	void Update (){
		if ( rig && waitTimer < Time.time ) {
			rig.AddTorque( transform.up * rotationSpeed * 0.1f *  Mathf.Clamp01(Vector3.Dot(rig.transform.up,transform.up)) * multi, ForceMode.VelocityChange );
			rig = null;
		}
	}	
}
