/*
 * Spins a VEHICLE around this object's up while it stays inside, with direction set on entry by
 * its heading and strength ramping up from zero.
 */
using UnityEngine;

public class Spinner : MonoBehaviour {
	
	public float rotationSpeed = 10.0f;
	
	private float multi = 1.0f;
	private float force = 0;
	
	void OnTriggerEnter(Collider col ){
		if ( col.tag == "VEHICLE" ) {
			
			multi = 1.0f;
			if ( Vector3.Dot ( col.transform.forward,transform.forward ) < 0.0f)
				multi = -1.0f;
			
		}
	}
	
	private void OnTriggerExit (Collider col){
		if ( col.tag == "VEHICLE" ){
			force = 0.0f;
		}
	}
	
	private void OnTriggerStay ( Collider col ){
		
		if ( col.tag == "VEHICLE" ){
		
			col.rigidbody.AddTorque( transform.up * rotationSpeed * Time.deltaTime * Mathf.Clamp01(Vector3.Dot(col.transform.up,transform.up)) * multi * force , ForceMode.VelocityChange );
			// force reaches 1 after half a second inside and drops back to 0 on exit.
			force = Mathf.MoveTowards(force,1.0f,Time.deltaTime * 2);
		}
		
	}
}
