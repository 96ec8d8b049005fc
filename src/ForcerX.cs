/*
 * Pushes VEHICLE-tagged objects along this trigger's forward axis while they stay inside, and
 * plays the attached audio when one enters.
 */
using UnityEngine;

public class ForcerX : MonoBehaviour
{
	public float force = 80;
	
	private float timer = 0;
	
	private void OnTriggerStay (Collider col){
		if ( col.tag == "VEHICLE" ){
			Vector3 forward = col.transform.forward;
			
			if ( col.rigidbody != null )
				 forward = Vector3.Normalize(col.rigidbody.velocity);
				 
			// The push is scaled by deltaTime, so force 80 at a 0.02 s step adds 1.6 to the
			// velocity per step.
			col.rigidbody.AddForce (  transform.forward * force * Time.deltaTime,ForceMode.VelocityChange);
			
			// For headings 60 to 120 degrees off this forward, the vehicle gets a small lift and
			// is rolled toward this up.
			if ( Mathf.Abs(Vector3.Dot(transform.forward,col.transform.forward)) <= 0.5f ){
				col.rigidbody.AddForce (  transform.up * force * Time.deltaTime * 0.2f , ForceMode.VelocityChange);
				col.transform.rotation = Quaternion.Slerp(col.transform.rotation,Quaternion.LookRotation(col.transform.forward,transform.up),Time.deltaTime * 20);
			}
		}
	}
	
	private void OnTriggerEnter ( Collider col ){
		if ( col.tag == "VEHICLE" && audio != null ){
			audio.Play();
		}
	}
}
