/*
 * Spins the object about its own up axis at 120 degrees per second, while one sine wave bobs it up
 * and down and pulses its size.
 */
using UnityEngine;

public class Cross : MonoBehaviour {

	private Vector3 initPos;
	private float initScale;

	// Use this for initialization
	void Start () {
	
		initPos = transform.localPosition;
		initScale = transform.localScale.magnitude;

	}
	
	// Update is called once per frame
	void Update () {

		transform.Rotate(Vector3.up * Time.deltaTime * 120,Space.Self);

		float arg = Mathf.Sin(Time.time * 6);


		transform.localPosition = initPos + Vector3.up * arg * 0.3f;
		// Because arg runs from -1 to 1, each scale axis swings between 2.2 and 4.2 times
		// initScale.
		transform.localScale = Vector3.one * 3.2f * initScale + Vector3.one * (arg * 1 * initScale);
	
	}
}
