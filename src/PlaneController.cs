/*
 * Flies a rigidbody plane by steering its transform and overwriting its velocity on each physics
 * step, instead of simulating lift. FixedUpdate counts grounded wheels, turns forward speed into
 * takeOffPower, and uses it to blend gravity, braking and steering authority. It also merges
 * keyboard, static tilt and accelerometer input into throttle and rotation. Collision callbacks
 * decide whether contact is a landing or a crash. Crash freezes the flight logic until FixedUpdate
 * calls LoadCheckpoint four seconds later. Start must run first, because it finds the CenterOfMass
 * child, the ConstantForce and the camera follower that FixedUpdate relies on.
 */
using UnityEngine;
using System.Collections;

public class PlaneController : MonoBehaviour
{
	/// <summary>
	/// Visual child that is rolled for banking while takeOff is set, without turning the physics
	/// body.
	/// </summary>
	public Transform body;
	/// <summary>
	/// Lags behind idealThrottle, at 0.08 per second going up and 0.04 going down. It selects and
	/// speeds the propeller blade set and sets how fast the start sound's pitch rises.
	/// </summary>
	private float propellerThrottle;
	private ConstantForce force;
	private float initialGravityForce;
	/// <summary>
	/// Forward local speed divided by takeOffSpeed, clamped to 0..1. For example, 60 units/s with
	/// the default 120 gives 0.5.
	/// </summary>
	private float takeOffPower;

	//wheels
	public WheelCollider[] frontWheels;
	public WheelCollider[] rearWheels;
	private float wheelSteer;

	//wheels animation
	public Transform[] wheels;
	/// <summary>
	/// wheelsDown and wheelsIn are read with the same index as wheels, so they must be at least as
	/// long.
	/// </summary>
	public Transform[] wheelsDown;
	public Transform[] wheelsIn;


	//debris
	public ParticleSystem[] crashParticles;
	public GameObject crashedModel;

	//stats velocities
	private Vector3 localVelocity;

	//propeller blades
	public Transform[] regularBlades;
	public Transform[] blurBlades1;
	public Transform[] blurBlades2;

	//Physics-based stats
	public float acceleration = 20; // The next two area about how fast the plane goes faster or slower
	public float brakeForce = 20;
	public float takeOffSpeed = 120;
	public float maxSpeed = 200;

	public float upStrength = 500000;//balance flight
	public float maxUpSpeed = 2;
	public float tiltStrength = 500000;//turn flight
	public float maxTiltSpeed = 3;

	/// <summary>
	/// 1 - takeOffPower, so the downward ConstantForce fades out as the plane nears take-off speed.
	/// </summary>
	private float gravity = 1;

	private Vector3 lastForce = Vector3.zero;

	//blade speeds
	public float regularBladeSpeed = 20;
	public float blurBlades1Speed = 10;
	public float blurBlades2Speed = 2;


	//Physics-based
	private Transform centerOfMass;

	/// <summary>
	/// These statics are shared across all instances. verticalTilt and horizontalTilt are added to
	/// accelerometer input in FixedUpdate, and idealThrottle is the target that throttle chases.
	/// </summary>
	public static float idealThrottle = 0f;//accelerate = 1/decelerate = 0
	public static float verticalTilt = 0;
	public static float horizontalTilt = 0;
	public static float throttle = 0;

	public static bool crashed = false;
	public float startThrottle;
	public bool lockSteering;

	private Vector3 lastVelocity = Vector3.zero;
	/// <summary>
	/// Size of the first child mesh's bounds. Its x is used as the lever arm for the wheel
	/// levelling forces.
	/// </summary>
	private Vector3 planeSize = Vector3.one;

	private Vector3 savePos = Vector3.zero;
	private Quaternion saveRot = Quaternion.identity;
	/// <summary>
	/// Whole number of wheels touching ground on this step.
	/// </summary>
	private int groundFlag;

	/// <summary>
	/// Neutral device tilt, subtracted from Input.acceleration. It is set by Calibrate.
	/// </summary>
	private static Vector3 calibration = Vector3.zero;
	public static float altitude = 0;
	public static float distance = 0;

	/// <summary>
	/// Set while touching a RUNWAY-tagged collider. It makes braking treat the plane as fully
	/// grounded.
	/// </summary>
	private static bool runwayHit = false;
	
	/// <summary>
	/// True once the plane has left the ground away from a runway. It is cleared by any wheel
	/// contact or by LoadCheckpoint.
	/// </summary>
	public static bool takeOff = false;

	public static int cameraMode = 0;
	
	public AudioSource takeOffSound;
	public AudioSource landSound;
	public AudioSource flySound;
	public AudioSource idleSound;
	public AudioSource startSound;

	/// <summary>
	/// While true, collision callbacks ignore contacts. LateUpdate starts a one-second coroutine on
	/// every frame it is set, so it clears one second after it was first raised.
	/// </summary>
	private bool turnOffProtect;
	private GameObject debris;

	private float saveThrot;

	private float crashTimer;

	private SmoothFollow follower;

	/// <summary>
	/// Ranges 0..1. It adds a downward velocity term and extra braking, and is highest when slow or
	/// close to a runway.
	/// </summary>
	private float landMultiplier;

	public Transform rudder;
	public Transform leftFlap;
	public Transform rightFlap;

	/// <summary>
	/// Maps idealThrottle to the throttle value actually chased.
	/// </summary>
	public AnimationCurve throttleCurve;

	public static AudioSource chatterSource;

	/// <summary>
	/// Loads one of Chatter_1 to Chatter_9 from Resources at call time, because Random.Range with
	/// integers excludes 10. It does nothing while a clip is still playing and needs chatterSource
	/// to have been set by Start.
	/// </summary>
	public static void PlayChatter()
	{
		if(!chatterSource.isPlaying)
		{
			chatterSource.Stop();

			AudioClip sound = Resources.Load<AudioClip>("Sounds/Chatter/Chatter_" + Random.Range(1,10)); //Only load the sounds when needed
			chatterSource.clip = sound;
			chatterSource.Play();
		}
	}

	// Use this for initialization
	void Start()
	{
		// Static, so the last plane to run Start owns the chatter source.
		chatterSource = this.GetComponent<AudioSource>();
		PlayChatter();

		MeshFilter meshFilter = GetComponentInChildren<MeshFilter>();
		planeSize = meshFilter.sharedMesh.bounds.size;

		force = GetComponent<ConstantForce>();
		initialGravityForce = force.force.y;

		// A child named CenterOfMass is required. Its offset is reapplied on every physics step
		// and on respawn.
		centerOfMass = transform.FindChild("CenterOfMass");
		rigidbody.centerOfMass = centerOfMass.localPosition;

		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		// All throttle values start equal, so there is no ramp at spawn.
		propellerThrottle = startThrottle;
		idealThrottle = propellerThrottle;
		throttle = idealThrottle;
		saveThrot = idealThrottle;

		// The spawn pose acts as the first checkpoint.
		savePos = transform.position;
		saveRot = transform.rotation;

		follower = Camera.main.GetComponent<SmoothFollow>();
		follower.target = transform;

		idleSound.volume = 0;
		flySound.volume = 0;
		takeOffSound.volume = 0;
		landSound.volume = 0;

		// Requests a 320x50 banner ad docked at the bottom of the screen.
		AdmobAd.Instance().LoadBannerAd(new Vector2(320,50),AdmobAd.AdLayout.Bottom);

		// Collisions are ignored for the first second so the spawn contact is not judged a crash.
		turnOffProtect = true;

		takeOff = false;

		// Starting on the ground at zero throttle gives a full landMultiplier of 1.
		landMultiplier = 1 - startThrottle;

	}

	void OnDestroy()
	{
		
	}

	public static void Calibrate()
	{
		calibration = Input.acceleration;
	}

	void FixedUpdate()
	{
		rigidbody.centerOfMass = centerOfMass.localPosition;

		// Shown in units of three world units. For example, y = 150 gives an altitude of 50.
		altitude = Mathf.Round(transform.position.y / 3);
		if(Checkpoint.current != null)
		{
			distance = Mathf.Round(Vector3.Distance(transform.position, Checkpoint.current.transform.position) / 3);
		}
		

		// Camera settings are rewritten on every step, so a change of cameraMode takes effect
		// right away. Values other than 0, 1 and 2 leave the previous settings in place.
		if(cameraMode == 0)
		{
			follower.offset = new Vector3(0,30,90);
			follower.lookOffset = new Vector3(0,2,0);
			follower.positionSpeed = 25;
			follower.rotationSpeed = 10;
		}

		if(cameraMode == 1)
		{
			follower.offset = new Vector3(0,45,130);
			follower.lookOffset = new Vector3(0,3.8f,0);
			follower.positionSpeed = 25;
			follower.rotationSpeed = 8;
		}

		if(cameraMode == 2)
		{
			follower.offset = new Vector3(0,5,-50);
			follower.lookOffset = new Vector3(0,0,0);
			follower.positionSpeed = 0;
			follower.rotationSpeed = 0;
		}



		// groundFlag keeps the count, and groundedWheels becomes a fraction. For example, 3 of 4
		// wheels gives 0.75.
		float groundedWheels = 0;
		for (int i = 0; i < frontWheels.Length; i++)
		{
			if (frontWheels[i].isGrounded)
				groundedWheels++;
		}
		for (int i = 0; i < rearWheels.Length; i++)
		{
			if (rearWheels[i].isGrounded)
				groundedWheels++;
		}
		groundFlag = Mathf.RoundToInt(groundedWheels);
		
		groundedWheels /= (frontWheels.Length + rearWheels.Length);

		// Restarts the engine start sound at pitch 0.4 on each step where throttle is still zero
		// after idealThrottle passes 0.1. The pitch then climbs toward 1 at propellerThrottle /
		// 0.3 per second.
		if(throttle == 0 && idealThrottle > 0.1f)
		{
			startSound.Stop();
			startSound.Play();
			startSound.pitch = 0.4f;
		}

		if(startSound.isPlaying)
		{
			startSound.pitch = Mathf.MoveTowards(startSound.pitch,1,(Time.deltaTime * propellerThrottle)/0.3f);
		}


		// In the air, the gear retracts toward wheelsIn only at full takeOffPower with throttle at
		// least 0.7. It extends when idealThrottle drops below 0.6 and otherwise stays put. On the
		// ground it always extends, and faster.
		if(groundFlag == 0)
		{
			if(takeOffPower >= 1 && throttle >= 0.7f)
			{
				for (int i = 0; i < wheels.Length; i++)
				{
					wheels[i].localPosition = Vector3.MoveTowards(wheels[i].localPosition, wheelsIn[i].localPosition,Time.deltaTime * 0.5f);
					wheels[i].localRotation = Quaternion.RotateTowards(wheels[i].localRotation, wheelsIn[i].localRotation,Time.deltaTime * 20);
				}
			}
			else if(idealThrottle < 0.6f)
			{
				for (int i = 0; i < wheels.Length; i++)
				{
					wheels[i].localPosition = Vector3.MoveTowards(wheels[i].localPosition, wheelsDown[i].localPosition,Time.deltaTime * 1);
					wheels[i].localRotation = Quaternion.RotateTowards(wheels[i].localRotation, wheelsDown[i].localRotation,Time.deltaTime * 30);
				}
			}
		}
		else
		{
			for (int i = 0; i < wheels.Length; i++)
			{
				wheels[i].localPosition = Vector3.MoveTowards(wheels[i].localPosition, wheelsDown[i].localPosition,Time.deltaTime * 2);
				wheels[i].localRotation = Quaternion.RotateTowards(wheels[i].localRotation, wheelsDown[i].localRotation,Time.deltaTime * 50);
			}
		}

		//Dead?
		if (crashed)
		{
			if (crashTimer < Time.time)
				LoadCheckpoint();

			return;
		}

		// A kinematic body comes from a hard crash or TurnOff. Its velocity must not be driven.
		if (rigidbody.isKinematic)
			return;
		
		// dotUp is 1 when level. dotForward is positive when the nose points above the horizon.
		float dotUp = Vector3.Dot(transform.up, Vector3.up);
		float absDotUp = Mathf.Abs(dotUp);
		
		float dotForward = Vector3.Dot(transform.forward, Vector3.up);
		float absDotForward = Mathf.Abs(dotForward);
		
		//Local velocities
		localVelocity = transform.InverseTransformDirection(rigidbody.velocity);

		// Airborne case. Any grounded wheel ends takeOff, and a runway within 200 units below
		// starts the approach behaviour.
		if(takeOff)
		{
			if(groundFlag > 0)
			{
				takeOff = false;
			}

			RaycastHit hit;
			if(Physics.Raycast(transform.position, -Vector3.up, out hit, 200f))
			{
				// Over a runway, when the nose points against the ground normal, the plane's up
				// axis is partly turned to the normal. The share is distMult, so a runway 50 units
				// below gives 0.75 of the correction, blended in at half speed.
				if(Vector3.Dot(transform.forward, hit.normal) < 0 && hit.transform.tag == "RUNWAY")
				{
					Quaternion qTmp = Quaternion.FromToRotation(transform.up, hit.normal);
					Quaternion targetRotation = qTmp * transform.rotation;

					float distMult = 1 - Mathf.Clamp01(hit.distance/200);

					landMultiplier = Mathf.MoveTowards(landMultiplier, (distMult + takeOffPower)/2, Time.deltaTime);

					transform.rotation = Quaternion.Slerp(transform.rotation , Quaternion.Slerp(transform.rotation , targetRotation, distMult), Time.deltaTime * 0.5f);

					takeOffPower = Mathf.Clamp01(localVelocity.z / takeOffSpeed);
				}
				else
				{
					takeOffPower = Mathf.MoveTowards(takeOffPower, Mathf.Clamp01(localVelocity.z / takeOffSpeed), Time.deltaTime);
				}
			}
			else
			{
				// Nothing within 200 units below: takeOffPower rises toward 1 at 1 per second.
				takeOffPower = Mathf.MoveTowards(takeOffPower, 1, Time.deltaTime);
			}
		}
		else
		{
			// On the ground, landMultiplier heads for 1 - 1.5 × takeOffPower. That is 0.4 at
			// takeOffPower 0.4 and 0 from about 0.67 upward.
			landMultiplier = Mathf.MoveTowards(landMultiplier, 1 - Mathf.Clamp01(takeOffPower * 1.5f), Time.deltaTime*2);

			// Becomes takeOff only when no wheel touches, takeOffPower is at least 0.5, and no
			// runway lies within 100 units below.
			if(groundFlag == 0 && takeOffPower >= 0.5f)
			{
				RaycastHit hit;
				if(Physics.Raycast(transform.position, -Vector3.up, out hit, 100f))
				{
					if(hit.transform.tag != "RUNWAY")
					{
						takeOff = true;
					}
				}
				else
				{
					takeOff = true;
				}
			}

			takeOffPower = Mathf.Clamp01(localVelocity.z / takeOffSpeed);
		}


		gravity = 1 - takeOffPower;
		// Nose tilt also cuts gravity. For example, takeOffPower 0.2 with the nose level keeps 0.8
		// of the initial downward force.
		float amount = Mathf.Clamp01(gravity - 0.5f * absDotForward);
		force.force = new Vector3(force.force.x , 
		                          initialGravityForce * amount , 
		                          force.force.z);
		
		//Engines
		if(idealThrottle > propellerThrottle)
		{
			// At 0.08 per second, spinning up from 0 to 1 takes 12.5 seconds, and spinning down
			// takes twice as long.
			propellerThrottle = Mathf.MoveTowards(propellerThrottle, idealThrottle, Time.deltaTime * 0.08f);
		}
		else
		{
			propellerThrottle = Mathf.MoveTowards(propellerThrottle, idealThrottle, Time.deltaTime * 0.04f);
		}

		// The W and S keys move idealThrottle by 1 per second, staying within 0..1.
		if (Input.GetKey(KeyCode.W))
		{
			idealThrottle = Mathf.MoveTowards(idealThrottle, 1, Time.deltaTime);
		}
		if (Input.GetKey(KeyCode.S))
		{
			idealThrottle = Mathf.MoveTowards(idealThrottle, 0, Time.deltaTime);
		}

		// Each ratio is the suspension travel still open, (hit depth - radius) /
		// suspensionDistance, with 1 for a wheel off the ground. Index 1 is compared against index
		// 0 on both axles, so each array needs at least two wheels.
		if(groundedWheels > 0)
		{
			WheelHit hit;

			float frontWheelF = 1;
			float frontWheelR = 1;
			float rearWheelF = 1;
			float rearWheelR = 1;

			bool frontWheelFGrounded = frontWheels[0].GetGroundHit(out hit);

			if(frontWheelFGrounded)
			{
				frontWheelF = (-frontWheels[0].transform.InverseTransformPoint(hit.point).y - frontWheels[0].radius) / frontWheels[0].suspensionDistance;
			}

			bool frontWheelRGrounded = frontWheels[1].GetGroundHit(out hit);
			if(frontWheelRGrounded)
			{
				frontWheelR = (-frontWheels[1].transform.InverseTransformPoint(hit.point).y - frontWheels[1].radius) / frontWheels[1].suspensionDistance;
			}

			bool rearWheelFGrounded = rearWheels[0].GetGroundHit(out hit);
			if(rearWheelFGrounded)
			{
				rearWheelF = (-rearWheels[0].transform.InverseTransformPoint(hit.point).y - rearWheels[0].radius) / rearWheels[0].suspensionDistance;
			}

			bool rearWheelRGrounded = rearWheels[1].GetGroundHit(out hit);
			if(rearWheelRGrounded)
			{
				rearWheelR = (-rearWheels[1].transform.InverseTransformPoint(hit.point).y - rearWheels[1].radius) / rearWheels[1].suspensionDistance;
			}


			float hPitch = ((frontWheelR - frontWheelF) + (rearWheelR - rearWheelF))/2;

			// A negative difference pushes down on the -right side, and a positive one pushes down
			// on the +right side. Both are scaled by mass and by the plane's width.
			if(hPitch < 0)
			{
				rigidbody.AddForceAtPosition(transform.up * hPitch * 100 * rigidbody.mass,transform.position - transform.right * planeSize.x , ForceMode.Force);
			}
			if(hPitch > 0)
			{
				rigidbody.AddForceAtPosition(-transform.up * hPitch * 100 * rigidbody.mass,transform.position + transform.right * planeSize.x , ForceMode.Force);
			}
		}

		 


		if(runwayHit)
		{
			groundedWheels = 1;
		}

		// Speeding up moves at acceleration × 0.1 per second, 2 with the default. Slowing moves at
		// brakeForce × 0.1 × (1 + groundedWheels + landMultiplier), which is 6 per second with all
		// wheels down and landMultiplier 1.
		if(idealThrottle > throttle)
		{
			throttle = Mathf.MoveTowards(throttle, throttleCurve.Evaluate(idealThrottle), Time.deltaTime * acceleration * 0.1f);
		}
		else
		{
			throttle = Mathf.MoveTowards(throttle, throttleCurve.Evaluate(idealThrottle), Time.deltaTime * (brakeForce * 0.1f + brakeForce*0.1f*(groundedWheels + landMultiplier)));
		}


		// Once airborne in takeOff, throttle cannot fall below 0.3.
		if(groundFlag == 0 && takeOff)
		{
			throttle = Mathf.Clamp(throttle,0.3f,1f);
		}

		// With the nose up, throttle bleeds toward 0.2. With the nose down, it gains toward 1.2,
		// scaled by idealThrottle. Both rates grow with mass and pitch, and pitches with
		// |dotForward| under 0.1 are ignored.
		if(absDotForward >= 0.1f)
		{
			if(dotForward > 0)
			{
				if(throttle > 0.2f)
				{
					throttle = Mathf.MoveTowards(throttle, 0.2f, Time.deltaTime * rigidbody.mass * 0.000004f * (absDotForward * 3));
				}
			}
			else
			{
				throttle = Mathf.MoveTowards(throttle, 1.2f, Time.deltaTime * rigidbody.mass * 0.00002f * absDotForward * idealThrottle);
			}
		}

		//Rotate according to tilt
		Vector3 acc = (Input.acceleration - calibration);

		if(GameManager.controlType != "accelerometer")
		{
			acc = Vector3.zero;
		}
		else
		{
			acc.x = Mathf.Round(acc.x * 1000)/1000;
			if(Mathf.Abs(acc.x) <= 0.05f)
			{
				acc.x = 0;
			}
			
			acc.y = Mathf.Round(acc.y * 1000)/1000;
			if(Mathf.Abs(acc.y) <= 0.05f)
			{
				acc.y = 0;
			}
			
			acc.z = Mathf.Round(acc.z * 1000)/1000;
			if(Mathf.Abs(acc.z) <= 0.05f)
			{
				acc.z = 0;
			}
		}

		if(lockSteering)
		{
			horizontalTilt = 0;
			acc.x = 0;
		}


		// Accelerometer input counts double, and the sum is clamped to -1..1.
		float vertTilt = Mathf.Clamp(verticalTilt + acc.y*2,-1,1);
		float horTilt = Mathf.Clamp(-horizontalTilt + -acc.x*2,-1,1);

		//visual rudder
		if(rudder != null)
		{
			// Rudder deflection reaches 20 degrees at full takeOffPower, on top of a fixed -30
			// degree base about x.
			rudder.localRotation = Quaternion.AngleAxis(20 * horTilt * takeOffPower, transform.InverseTransformDirection(rudder.up)) * Quaternion.AngleAxis(-30,Vector3.right);
		}

		if(leftFlap != null && rightFlap != null)
		{
			// The flaps keep a ±25 degree splay and pitch by up to 45 degrees with vertical input.
			leftFlap.transform.localEulerAngles = Vector3.up * -25 + -Vector3.right * 45 * vertTilt * takeOffPower;
			rightFlap.transform.localEulerAngles = Vector3.up *  25 + -Vector3.right * 45 * vertTilt * takeOffPower;
		}


		// Stays 0 until takeOffPower reaches 0.5, then rises linearly to 1. For example, 0.75
		// gives 0.5, so pitch and yaw input cannot rotate a slow plane.
		float tiltError = Mathf.Clamp01((takeOffPower - 0.5f)/0.5f);

		float tiltFactor = vertTilt * upStrength * tiltError;
		transform.Rotate(Vector3.right * tiltFactor * Time.deltaTime, Space.Self);


		tiltFactor = -horTilt * tiltStrength * tiltError;
		transform.Rotate(Vector3.up * tiltFactor * Time.deltaTime, Space.Self);


		// Banks the visual body up to 20 degrees while flying, and eases it back to level
		// otherwise.
		if(takeOff)
		{
			Vector3 bodyRot = body.localEulerAngles;
			bodyRot.z = Mathf.LerpAngle(bodyRot.z, 20 * horTilt * Mathf.Clamp01(throttle*2*tiltError), Time.deltaTime * 1);
			body.localEulerAngles = bodyRot;
		}
		else
		{
			Vector3 bodyRot = body.localEulerAngles;
			bodyRot.z = Mathf.LerpAngle(bodyRot.z, 0, Time.deltaTime * 5);
			body.localEulerAngles = bodyRot;
		}

		// When banked past the 0.9 threshold, a torque about world up turns the plane toward the
		// lowered wing.
		float dotRight = Vector3.Dot(transform.right, Vector3.up);
		if(absDotUp < 0.9f)
		{
			rigidbody.AddTorque(Vector3.up * (1 - absDotUp) * 150000 * -dotRight);
		}
		
		// Velocity is replaced, not added to, on every step. For example, throttle 0.5 gives 100
		// units/s forward with the default maxSpeed, minus a sink term from landMultiplier and
		// mass.
		rigidbody.velocity = transform.forward * maxSpeed * throttle - Vector3.up * landMultiplier * rigidbody.mass * 0.002f;
		
		// wheelSteer chases -horTilt, tripled and clamped when horizontalTilt is non-negative. It
		// moves at 0.4 or 0.8 per second depending on the signs of wheelSteer and horizontalTilt.
		if(wheelSteer > 0)
		{
			if(horizontalTilt >= 0)
			{
				wheelSteer = Mathf.MoveTowards(wheelSteer, Mathf.Clamp(- horTilt * 3,-1,1), Time.deltaTime * 0.4f);
			}
			else
			{
				wheelSteer = Mathf.MoveTowards(wheelSteer, - horTilt, Time.deltaTime * 0.8f);
			}
		}
		else
		{
			if(horizontalTilt >= 0)
			{
				wheelSteer = Mathf.MoveTowards(wheelSteer, Mathf.Clamp(- horTilt * 3,-1,1) , Time.deltaTime * 0.8f);
			}
			else
			{
				wheelSteer = Mathf.MoveTowards(wheelSteer, - horTilt , Time.deltaTime * 0.4f);
			}
		}


		for (int i = 0; i < frontWheels.Length; i++) {
			// Nose-wheel angle reaches 45 degrees and fades to 0 as takeOffPower nears 2/3.
			frontWheels[i].steerAngle = wheelSteer * 45 * Mathf.Clamp01(1 - 1.5f*takeOffPower);
		}
	
		// Slowly rolls the plane back to wings level while its up axis is not near horizontal.
		if(absDotUp > 0.1f)
		{
			Quaternion levelRotation = Quaternion.LookRotation(transform.forward, Vector3.up);
			transform.rotation = Quaternion.Slerp(transform.rotation, levelRotation, Time.deltaTime * 0.5f);
		}
	}


	/// <summary>
	/// Stores the pose and throttle that the next LoadCheckpoint restores.
	/// </summary>
	public void CheckpointSave(Vector3 pos, Quaternion rot, float minThrottle)
	{
		savePos = pos;
		saveRot = rot;
		saveThrot = minThrottle;
	}

	public void LoadCheckpoint()
	{
		transform.position = savePos;
		transform.rotation = saveRot;

		RaycastHit hit;
		// A low-throttle checkpoint above a runway within 1000 units is dropped to 4 units over
		// the surface.
		if(saveThrot <= 0.1f && Physics.Raycast(transform.position, -Vector3.up, out hit, 1000f))
		{
			if(hit.transform.tag == "RUNWAY")
			{
				transform.position = hit.point + hit.normal * 4;
			}
		}

		landMultiplier = 1 - saveThrot;

		// Snaps the camera 5 units behind the plane so it does not sweep across the level.
		Camera.main.transform.position = transform.position - transform.forward * 5;


		// Removes the debris spawned by a hard crash, re-enables the renderers and collider, and
		// clears the physics state.
		if(debris != null)
			Destroy(debris);
		debris = null;
		

		crashed = false;
		collider.enabled = true;
		rigidbody.isKinematic = false;
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;
		rigidbody.centerOfMass = centerOfMass.localPosition;

		lastForce = transform.forward * maxSpeed * saveThrot;
		
		throttle = idealThrottle = saveThrot;

		Renderer[] allr = GetComponentsInChildren<Renderer>();
		foreach (Renderer one in allr)
			one.enabled = true;

		foreach (ParticleSystem one in crashParticles)
			one.Stop();

		// Re-arms the one-second collision grace period after respawn.
		turnOffProtect = true;

		runwayHit = false;
		takeOff = false;
	}

	/// <summary>
	/// Shows one of three blade sets by propellerThrottle: up to 0.2, up to 0.55, or above. Each
	/// set is toggled through the parent of its first element. For example, 0.4 spins blurBlades1
	/// at (0.4 - 0.05) / 0.35 = 1 times its speed.
	/// </summary>
	void Update()
	{
		if(propellerThrottle <= 0.2f)
		{
			if(blurBlades1.Length > 0)
				blurBlades1[0].parent.gameObject.SetActive(false);

			if(blurBlades2.Length > 0)
				blurBlades2[0].parent.gameObject.SetActive(false);
			
			if(regularBlades.Length > 0)
				regularBlades[0].parent.gameObject.SetActive(true);
			
			foreach(Transform one in regularBlades)
			{
				one.Rotate(Vector3.forward * regularBladeSpeed * (propellerThrottle/0.1f) * Time.deltaTime, Space.Self);
			}

		}
		else if(propellerThrottle <= 0.55f)
		{
			if(regularBlades.Length > 0)
				regularBlades[0].parent.gameObject.SetActive(false);

			if(blurBlades2.Length > 0)
				blurBlades2[0].parent.gameObject.SetActive(false);

			if(blurBlades1.Length > 0)
				blurBlades1[0].parent.gameObject.SetActive(true);

			foreach(Transform one in blurBlades1)
			{
				one.Rotate(Vector3.forward * blurBlades1Speed * ((propellerThrottle - 0.05f)/0.35f) * Time.deltaTime, Space.Self);
			}

		}
		else
		{
			if(regularBlades.Length > 0)
				regularBlades[0].parent.gameObject.SetActive(false);

			if(blurBlades1.Length > 0)
				blurBlades1[0].parent.gameObject.SetActive(false);
			
			if(blurBlades2.Length > 0)
				blurBlades2[0].parent.gameObject.SetActive(true);


			foreach(Transform one in blurBlades2)
			{
				one.Rotate(Vector3.forward * blurBlades2Speed * ((propellerThrottle - 0.4f)/0.45f)  * Time.deltaTime, Space.Self);
			}
		}
	}

	void LateUpdate()
	{
		// Read by OnCollisionEnter, so crash severity uses the speed from before the impact step.
		lastVelocity = rigidbody.velocity;

		if (turnOffProtect)
			StartCoroutine(WearOffprotection());
	}

	IEnumerator WearOffprotection()
	{
		yield return new WaitForSeconds(1f);
		turnOffProtect = false;
	}

	void OnCollisionExit(Collision col)
	{
		if(col.transform.tag == "RUNWAY")
		{
			runwayHit = false;
		}
	}

	/// <summary>
	/// An impact is judged by the ground normal found by a 5 unit ray cast down from 1 unit above
	/// the first contact, or world up if the ray hits nothing.
	/// </summary>
	void OnCollisionEnter(Collision col)
	{
		if (turnOffProtect)
			return;
		
		if (!crashed)
		{
			if(col.transform.tag == "RUNWAY")
			{
				runwayHit = true;
			}

			RaycastHit hit;
			Vector3 groundNrm = Vector3.zero;

			Vector3 checkPos = transform.position;
			if(col.contacts.Length > 0)
			{
				checkPos = col.contacts[0].point;
			}
		
			if (Physics.Raycast(checkPos + Vector3.up, - Vector3.up, out hit, 5f))
				groundNrm = hit.normal;
			else
				groundNrm = Vector3.up;


			float dotForward = Vector3.Dot(groundNrm, transform.forward); //If we stand straight on a runway, this is 0, if not, we fell headlong

			// A nose pointing into the ground is snapped so that up matches the ground normal.
			if(dotForward < 0)
			{
				Quaternion qTmp = Quaternion.FromToRotation(transform.up, groundNrm);
				Quaternion targetRotation = qTmp * transform.rotation;
				transform.rotation = targetRotation;
			}


			// Crashes on any non-runway contact, a steep nose-down angle (below -0.5), or a milder
			// one (below -0.1) at throttle of at least 0.5. The crash is hard if the last speed
			// reached takeOffSpeed.
			if(col.transform.tag != "RUNWAY" || dotForward < -0.5f || dotForward < -0.1f && throttle >= 0.5f)
			{
				if(lastVelocity.magnitude >= takeOffSpeed)
				{
					Crash(true);
				}
				else
				{
					Crash(false);
				}
			}

			// Also runs after a crash: it removes spin and vertical velocity when the nose is not
			// rising away from the ground.
			if(dotForward <= 0)
			{
				rigidbody.angularVelocity = Vector3.zero;

				Vector3 vel = rigidbody.velocity;
				vel.y = 0;

				rigidbody.velocity = vel;
			}


		}
	}

	/// <summary>
	/// A hard crash hides every renderer except those on crash particle transforms, and replaces
	/// the plane with debris that inherits its velocity. A soft crash halves velocity and plays the
	/// particles. Both schedule a respawn in four seconds.
	/// </summary>
	void Crash(bool hard)
	{
		crashed = true;

		if(hard)
		{
			//effect
			collider.enabled = false;
			
			Renderer[] allr = GetComponentsInChildren<Renderer>();
			foreach(Renderer one in allr)
			{
				bool skip = false;

				for (int i = 0; i < crashParticles.Length; i++)
				{
					skip = false;
					if(one.transform == crashParticles[i].transform)
					{
						skip = true;
						break;
					}
				}

				if(!skip)
				{
					one.enabled = false;
				}
			}
			
			//InstantiateObject
			debris = (GameObject) Instantiate(crashedModel,transform.position, transform.rotation);
			Rigidbody[] allr2 = debris.GetComponentsInChildren<Rigidbody>();
			if(allr2 != null)
			{
				foreach(Rigidbody one in allr2)
				{
					one.velocity = rigidbody.velocity;
				}
			}
			rigidbody.isKinematic = true;
		}
		else
		{
			rigidbody.velocity /= 2;
			foreach (ParticleSystem one in crashParticles)
				one.Play();
		}

		crashTimer = Time.time + 4;
	}

	/// <summary>
	/// Needs at least three of the first two front and rear wheels grounded, throttle at most 0.1,
	/// takeOffPower at most 0.05, and no crash.
	/// </summary>
	public bool IsLanded()
	{
		int numGrounded = 0;
		if(frontWheels[0].isGrounded) numGrounded++;
		if(frontWheels[1].isGrounded) numGrounded++;
		if(rearWheels[0].isGrounded) numGrounded++;
		if(rearWheels[1].isGrounded) numGrounded++;

		return throttle <= 0.1F && numGrounded >=3 && takeOffPower <= 0.05f && !crashed;
	}

	/// <summary>
	/// Hides and freezes the plane and mutes its engine sounds. TurnOn restores the collider,
	/// physics and renderers but not the volumes.
	/// </summary>
	public void TurnOff()
	{
		collider.enabled = false;
		rigidbody.isKinematic = true;

		Renderer[] allr = GetComponentsInChildren<Renderer>();
		foreach (Renderer one in allr)
		{
			one.enabled = false;
		}

		idleSound.volume = 0;
		flySound.volume = 0;
		takeOffSound.volume = 0;
		landSound.volume = 0;

	}

	public void TurnOn()
	{
		turnOffProtect = true;
		
		collider.enabled = true;
		rigidbody.isKinematic = false;
		
		Renderer[] allr = GetComponentsInChildren<Renderer>();
		foreach (Renderer one in allr)
		{
			one.enabled = true;
		}
	}

	/// <summary>
	/// Sustained contact counts as a hard crash when the nose points more than 0.2 into the contact
	/// normal at throttle above 0.3. After a crash, a non-kinematic body slows by 0.3 units/s each
	/// second.
	/// </summary>
	void OnCollisionStay(Collision col)
	{
		if (turnOffProtect)
			return;
		
		if (!crashed)
		{
			Vector3 groundNrm = Vector3.up;
			if(col.contacts.Length > 0)
			{
				groundNrm = col.contacts[0].normal;
			}
			
			//Crash if hit hard!
			if (Vector3.Dot(transform.forward, groundNrm) < -0.2f && throttle > 0.3f)
			{
				Crash(true);
			}
		}
		else
		{
			if(!rigidbody.isKinematic)
				rigidbody.velocity = Vector3.MoveTowards(rigidbody.velocity,Vector3.zero,Time.deltaTime * 0.3f);
		}
	}
}
