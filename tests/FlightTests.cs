/*
 * Plays the first level through the Scene helpers and checks the plane's flight, controls,
 * crashes, checkpoints, camera and HUD against fixed times, positions and labels. Level boots the
 * game and starts level 1. Most cases then hold W for throttle and run the clock for a number of
 * seconds before reading PlaneController statics, found objects and Log. Wall drops a solid box in
 * the plane's way, which the physics stub turns into collision messages. The settings and
 * goal-area cases boot without Level and tap or build what they need.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The start's level: flying, tilt control, crashes, checkpoints, airport goals, goal areas, camera and HUD.
/// </summary>
public class FlightTests : Scene
{
	/// <summary>
	/// Looked up on every use, so each read sees the object named Plane at that moment.
	/// </summary>
	static Transform Plane { get { return Find("Plane").transform; } }

	static void Level()
	{
		Boot();
		Play(1);
	}

	/// <summary>
	/// Holding W for 3 seconds passes z 300 without taking off. By 6 seconds the plane is airborne
	/// with its gear raised, and by 10 it has the first goal and the second checkpoint. By 15
	/// seconds it has won level 1, unlocked level 2 and removed the blades.
	/// </summary>
	[Fact]
	public void HoldingWTakesOffPastTheRunwayAndFliesThroughBothAirportsToVictory()
	{
		Level();
		Assert.Equal(2, Game.goalAreas.Count);
		Assert.Equal(0.6f, Find("Airport1").transform.position.y, 3);
		Host.Key("W", true);
		Host.Run(3f);
		Assert.True(Plane.position.z > 300f);
		Assert.False(PlaneController.takeOff);
		Host.Run(3f);
		Assert.True(PlaneController.takeOff);
		Assert.True(Find("Gear").transform.localPosition.y > -1f);
		Host.Run(4f);
		Assert.Equal(1, Game.currentGoals);
		Assert.Equal("Checkpoint2", Checkpoint.current.name);
		Assert.True(Plane.position.z > Find("Airport1Exit").transform.position.z);
		Host.Run(5f);
		Assert.IsType<Victory>(State);
		Assert.Contains("[Analytics] Victory level 1", Log);
		Assert.Equal(2, PlayerInfo.currentUnlockedLevel);
		Assert.NotNull(Find("WindowVictory(Clone)"));
		Assert.NotNull(Find("Blur2"));
		Assert.Null(Find("Blades"));
	}

	/// <summary>
	/// After 6 seconds of throttle, half a second of the down arrow gains altitude, and SteerLeft
	/// turns the nose toward negative x. Swapping W for S brings the ideal throttle to 0.5 in half
	/// a second, and the gear drops more than 0.3 in the next half second.
	/// </summary>
	[Fact]
	public void ArrowKeysAndSteerButtonsClimbAndTurnAndSSlowsThePlaneAndLowersItsWheels()
	{
		Level();
		Host.Key("W", true);
		Host.Run(6f);
		float altitude = PlaneController.altitude;
		Host.Key("DownArrow", true);
		Host.Run(0.5f);
		Host.Key("DownArrow", false);
		Host.Press(Find("SteerLeft"), true);
		Host.Run(0.5f);
		Assert.True(PlaneController.altitude > altitude);
		Assert.True(Plane.forward.x < -0.05f);
		Host.Key("W", false);
		Host.Key("S", true);
		Host.Run(0.5f);
		Assert.Equal(0.5f, PlaneController.idealThrottle, 3);
		float gearIn = Find("Gear").transform.localPosition.y;
		Host.Run(0.5f);
		Assert.True(Find("Gear").transform.localPosition.y < gearIn - 0.3f);
	}

	[Fact]
	public void TurnOffHidesAndHoldsThePlaneAndTurnOnRestoresIt()
	{
		Level();
		PlaneController plane = Plane.GetComponent<PlaneController>();
		plane.TurnOff();
		Assert.False(plane.collider.enabled);
		Assert.True(plane.rigidbody.isKinematic);
		Assert.False(Find("Body").GetComponent<Renderer>().enabled);
		plane.TurnOn();
		Assert.True(plane.collider.enabled);
		Assert.False(plane.rigidbody.isKinematic);
		Assert.True(Find("Body").GetComponent<Renderer>().enabled);
	}

	/// <summary>
	/// Tilt saves ctrtype 0 and ticks itself while the settings hold time at scale 0. Touch hides
	/// the calibrate button. After tilt is chosen again and Done is tapped, time runs at 1, and the
	/// level shows the calibrate button but no SteerUp.
	/// </summary>
	[Fact]
	public void SettingsSaveTheControlTypeTickItAndTheLevelShowsItsControls()
	{
		Boot();
		Tap("ButtonSettings");
		Host.Run(0.1f);
		Tap("ButtonTilt");
		Host.Run(0.1f);
		Assert.Equal(0, PlayerPrefs.GetInt("ctrtype"));
		Assert.Equal(0f, Time.timeScale);
		Assert.NotNull(Find("TickTilt"));
		Assert.Null(Find("TickTouch"));
		Tap("ButtonTouch");
		Host.Run(0.1f);
		Assert.Equal("touch", GameManager.controlType);
		Assert.Null(Find("ButtonCalibrate"));
		Tap("ButtonTilt");
		Tap("ButtonDone");
		Host.Run(0.1f);
		Assert.Equal(1f, Time.timeScale);
		Tap("ButtonPlay");
		Host.Run(4f);
		Assert.Null(Find("SteerUp"));
		Assert.NotNull(Find("ButtonCalibrate"));
	}

	/// <summary>
	/// Calibrating at an x tilt of 0.5 makes 0.5 the neutral point, so the heading holds. Dropping
	/// the tilt to 0 then reads as tilting the other way and turns the nose toward negative x.
	/// Changing controlType swaps the steer buttons within one 0.02 second frame.
	/// </summary>
	[Fact]
	public void TiltSteersAwayFromTheCalibrationAndTheControlsSwapAtOnce()
	{
		Level();
		Host.Key("W", true);
		Host.Run(6f);
		GameManager.controlType = "accelerometer";
		Host.Run(0.02f);
		Assert.Null(Find("SteerLeft"));
		Input.acceleration = new Vector3(0.5f, 0f, 0f);
		Tap("ButtonCalibrate");
		Host.Run(0.5f);
		Assert.Equal(0f, Plane.forward.x, 3);
		Input.acceleration = Vector3.zero;
		Host.Run(0.5f);
		Assert.True(Plane.forward.x < -0.05f);
		GameManager.controlType = "touch";
		Host.Run(0.02f);
		Assert.NotNull(Find("SteerLeft"));
	}

	/// <summary>
	/// In the physics stub this box reaches 25 either side in x and y and 2.5 in z, and it is solid
	/// because it is not a trigger.
	/// </summary>
	static GameObject Wall(Vector3 position)
	{
		GameObject wall = new GameObject("Wall");
		wall.transform.position = position;
		wall.transform.localScale = new Vector3(50f, 50f, 5f);
		wall.AddComponent<Collider>();
		return wall;
	}

	/// <summary>
	/// After 8.5 seconds of throttle, a wall 30 ahead wrecks the plane within half a second: the
	/// body is hidden, the rigidbody is kinematic and debris is spawned. The plane is still crashed
	/// 4 seconds on. It must then respawn at Checkpoint1 with the body shown and the debris gone.
	/// </summary>
	[Fact]
	public void AHardHitWrecksThePlaneAndFourSecondsLaterItRespawnsAtTheLastCheckpoint()
	{
		Level();
		Host.Key("W", true);
		Host.Run(8.5f);
		Host.Key("W", false);
		GameObject wall = Wall(Plane.position + Plane.forward * 30f);
		Host.Run(0.5f);
		Assert.True(PlaneController.crashed);
		Assert.False(Find("Body").GetComponent<Renderer>().enabled);
		Assert.True(Plane.GetComponent<Rigidbody>().isKinematic);
		Assert.NotNull(Find("Debris(Clone)"));
		Object.Destroy(wall);
		Host.Run(3.5f);
		Assert.True(PlaneController.crashed);
		// Stepping at most 50 frames of 0.02 seconds bounds the wait at one second, so a plane
		// that never respawns fails the asserts below.
		for (int frame = 0; frame < 50 && PlaneController.crashed; frame++)
			Host.Run(0.02f);
		Assert.Equal(Find("Checkpoint1").transform.position, Plane.position);
		Assert.True(Find("Body").GetComponent<Renderer>().enabled);
		Assert.Null(Find("Debris(Clone)"));
	}

	/// <summary>
	/// A wall placed on the plane before it moves is a soft hit: smoke plays while the body stays
	/// visible and dynamic. The plane recovers between 3.9 and 4.0 seconds later, with the smoke
	/// stopped.
	/// </summary>
	[Fact]
	public void ASoftHitSmokesWithoutWreckingAndRespawnsFourSecondsLater()
	{
		Level();
		GameObject wall = Wall(Plane.position);
		Host.Run(0.1f);
		Assert.True(PlaneController.crashed);
		Assert.True(Find("Smoke").GetComponent<ParticleSystem>().isPlaying);
		Assert.True(Find("Body").GetComponent<Renderer>().enabled);
		Assert.False(Plane.GetComponent<Rigidbody>().isKinematic);
		Object.Destroy(wall);
		Host.Run(3.8f);
		Assert.True(PlaneController.crashed);
		Host.Run(0.2f);
		Assert.False(PlaneController.crashed);
		Assert.False(Find("Smoke").GetComponent<ParticleSystem>().isPlaying);
	}

	/// <summary>
	/// After 8 seconds Airport1 is current. The passed checkpoint is tinted grey 0.5 with its
	/// particles and label off, and the current one is green with both on.
	/// </summary>
	[Fact]
	public void APassedCheckpointGreysOutAndTheNextOneLightsUpWithItsText()
	{
		Level();
		Host.Key("W", true);
		Host.Run(8f);
		GameObject passed = Find("Checkpoint1"), current = Find("Airport1");
		Assert.Same(current.GetComponent<Checkpoint>(), Checkpoint.current);
		Assert.Equal(new Color(0.5f, 0.5f, 0.5f), passed.GetComponent<Renderer>().material.GetColor("_TintColor"));
		Assert.Equal(Color.green, current.GetComponent<Renderer>().material.GetColor("_TintColor"));
		Assert.False(passed.GetComponentInChildren<ParticleSystem>().isPlaying);
		Assert.True(current.GetComponentInChildren<ParticleSystem>().isPlaying);
		Assert.True(current.GetComponentInChildren<UILabel>().enabled);
		Assert.False(passed.GetComponentInChildren<UILabel>().enabled);
	}

	/// <summary>
	/// Moving the plane into Airport1 before Checkpoint1 is passed puts it back at z 20 within 0.1
	/// seconds, and Checkpoint1 stays current.
	/// </summary>
	[Fact]
	public void EnteringAWrongCheckpointReloadsTheSave()
	{
		Level();
		Plane.position = Find("Airport1").transform.position;
		Host.Run(0.1f);
		Assert.Equal(20f, Plane.position.z, 3);
		Assert.Equal("Checkpoint1", Checkpoint.current.name);
	}

	/// <summary>
	/// Both checkpoints require a landing. Checkpoint1, moved onto the plane at rest, still passes,
	/// but ten seconds of throttle never pass the airport, so no goal is counted.
	/// </summary>
	[Fact]
	public void ACheckpointThatRequiresLandingPassesOnlyALandedPlane()
	{
		Level();
		Checkpoint first = Find("Checkpoint1").GetComponent<Checkpoint>(), airport = Find("Airport1").GetComponent<Checkpoint>();
		first.requirePlayerToLand = airport.requirePlayerToLand = true;
		first.transform.position = Plane.position;
		Host.Run(0.1f);
		Assert.Same(airport, Checkpoint.current);
		Host.Key("W", true);
		Host.Run(10f);
		Assert.Same(airport, Checkpoint.current);
		Assert.Equal(0, Game.currentGoals);
	}

	/// <summary>
	/// Boots without Level and builds two goal areas: the first is named GOAL 0, its nextGoal
	/// becomes GOAL 1, and the car becomes GoalArea.car. Once the car is inside the first area's
	/// trigger, the state is still Initial after 1.5 seconds and Victory after 2.1. By then the car
	/// is frozen and the level index is 2.
	/// </summary>
	[Fact]
	public void AVehicleInAGoalAreaWinsTwoSecondsLater()
	{
		Boot();
		GameObject car = new GameObject("Car") { tag = "VEHICLE" };
		car.AddComponent<Rigidbody>().useGravity = false;
		car.AddComponent<Collider>();
		car.transform.position = new Vector3(0f, 0f, -100f);
		GoalArea last = new GameObject("Last").AddComponent<GoalArea>();
		last.gameObject.SetActive(false);
		GoalArea first = new GameObject("First").AddComponent<GoalArea>();
		first.gameObject.AddComponent<Collider>().isTrigger = true;
		first.nextGoal = last;
		first.marker = car;
		first.carRequired = car.transform;
		Host.Run(0.1f);
		Assert.Equal("GOAL 0", first.name);
		Assert.Equal("GOAL 1", last.name);
		Assert.Same(car.transform, GoalArea.car);
		car.transform.position = first.transform.position;
		Host.Run(1.5f);
		Assert.IsType<Initial>(State);
		Host.Run(0.6f);
		Assert.IsType<Victory>(State);
		Assert.Equal(RigidbodyConstraints.FreezeAll, car.GetComponent<Rigidbody>().constraints);
		Assert.Equal(2, Game.currentLevelIndex);
	}

	/// <summary>
	/// The first tap gives a follow offset of (0, 45, 130), and the second puts the camera at the
	/// plane plus (0, 5, 50). The third tap returns to mode 0, where after 3 seconds the camera
	/// sits at the plane plus (0, 30, -90), about 94.9 away.
	/// </summary>
	[Fact]
	public void TheCameraButtonCyclesModesThatSetTheFollowAndADragOrbitsIt()
	{
		Level();
		SmoothFollow follow = SmoothFollow.Instance;
		Tap("ButtonCamera");
		Host.Run(0.1f);
		Assert.Equal(new Vector3(0f, 45f, 130f), follow.offset);
		Tap("ButtonCamera");
		Host.Run(0.1f);
		Assert.True(Vector3.Distance(Plane.position + new Vector3(0f, 5f, 50f), follow.transform.position) < 0.01f);
		Tap("ButtonCamera");
		Assert.Equal(0, PlaneController.cameraMode);
		Host.Run(3f);
		Assert.True(Vector3.Distance(Plane.position + new Vector3(0f, 30f, -90f), follow.transform.position) < 0.01f);
		// A wall halfway along that offset, at (0, 15, -45), pulls the camera in to less than 70
		// from the plane.
		Wall(Plane.position + new Vector3(0f, 15f, -45f));
		Host.Run(1f);
		Assert.True(Vector3.Distance(Plane.position, follow.transform.position) < 70f);
		GameObject drag = Find("CameraDrag");
		// Two drags of 5 and one of 50 along x give a user rotation of 15 and unlock the view. A
		// double click then resets the rotation to 0.
		for (int i = 0; i < 3; i++)
			Host.Drag(drag, new Vector2(i < 2 ? 5f : 50f, 5f));
		Assert.Equal(15f, follow.userRotationY);
		Assert.False(follow.lockedView);
		drag.SendMessage("OnDoubleClick");
		Host.Run(0.1f);
		Assert.Equal(0f, follow.userRotationY);
	}

	/// <summary>
	/// After 2 seconds the altitude label is the altitude × 3.28, rounded, with ft, so 10 shows
	/// 33ft. The distance label is the distance over 100 times 0.54 to two places, with m. Setting
	/// the throttle slider to 1 and running 4 more seconds fades the takeoff and slider hints,
	/// hides the delivery label and disables the tips.
	/// </summary>
	[Fact]
	public void TheHudLabelsFollowTheFlight()
	{
		Level();
		Host.Key("W", true);
		Host.Run(2f);
		Assert.Equal(Mathf.Round(PlaneController.altitude * 3.28f) + "ft", Find("Altitude").GetComponent<UILabel>().text);
		Assert.Equal((PlaneController.distance / 100f * 0.54f).ToString("n2") + "m", Find("Distance").GetComponent<UILabel>().text);
		Assert.StartsWith("4:5", Find("TimeLeft").GetComponent<UILabel>().text);
		Assert.StartsWith("TIME 00:0", Find("Time").GetComponent<UILabel>().text);
		Assert.Equal("Recovered 1/2", Find("Delivery").GetComponent<UILabel>().text);
		Assert.Null(Find("LevelTitle"));
		Assert.Equal(1f, Find("TakeoffHint").GetComponent<UISprite>().alpha);
		Find("Throttle").GetComponent<UISlider>().value = 1f;
		Host.Run(4f);
		Assert.Equal(0f, Find("TakeoffHint").GetComponent<UISprite>().alpha);
		Assert.Equal(0f, Find("TakeoffGlow").GetComponent<UISprite>().alpha);
		Assert.Equal(0f, Find("SliderHint").GetComponent<UISprite>().alpha);
		Assert.False(Find("Delivery").GetComponent<UILabel>().enabled);
		Assert.True(Find("CameraTip").GetComponent<UILabel>().alpha <= 0f);
		Assert.False(Find("Tips").GetComponent<TipText>().enabled);
	}

	/// <summary>
	/// Placing the plane at z 900 with a yaw of 90 degrees turns the arrow and compass to 90 on z.
	/// The map marker keeps the plane's z, and the arrow and pointer are shown in green.
	/// </summary>
	[Fact]
	public void TheHudPointersFollowThePlaneAndTheCurrentCheckpoint()
	{
		Level();
		Plane.position = new Vector3(0f, 2f, 900f);
		Plane.rotation = Quaternion.Euler(0f, 90f, 0f);
		Host.Run(0.1f);
		Assert.Equal(Color.green, Find("ArrowSprite").GetComponent<UISprite>().color);
		Assert.Equal(90f, Find("Arrow").transform.localEulerAngles.z, 1);
		Assert.Equal(90f, Find("Compass").transform.localEulerAngles.z, 1);
		Assert.Equal(Plane.position.z, Find("MapMarker").transform.position.z);
		Assert.Equal(Color.green, Find("Pointer").GetComponent<Renderer>().material.GetColor("_Color"));
	}
}
