/*
 * Drives single game features through the Scene helpers for booting, tapping, keys, drags and
 * timed runs, then checks the objects that result, the static Game state and the text in Log. The
 * helper methods build props from plain GameObjects. Made places an object with one component,
 * Vehicle adds a VEHICLE-tagged rigidbody without gravity, and Trigger makes a large trigger box
 * carrying an AudioSource. Several cases rely on the physics stub sizing boxes by scale, so the
 * positions and scales chosen here decide what overlaps. Log lines are counted by Said, which
 * matches text literally.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// Sound, vehicle and colour, car controls, level props, effects, Util and ConnectionMGR.
/// </summary>
public class ExtrasTests : Scene
{
	/// <summary>
	/// Counts literal occurrences in Log. Regex.Escape keeps the brackets in "[Sound]" from being
	/// read as a character class. A shorter line also counts inside a longer one, so "[Sound] Horn"
	/// matches "[Sound] Horn volume 1".
	/// </summary>
	int Said(string line) { return Regex.Matches(Log, Regex.Escape(line)).Count; }

	/// <summary>
	/// Returns the GameObject rather than the component, so callers reach T through GetComponent.
	/// </summary>
	static GameObject Made<T>(string name, Vector3 position) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.position = position;
		go.AddComponent<T>();
		return go;
	}

	/// <summary>
	/// Gravity is off, so the vehicle moves only through what the code under check does to it. The
	/// Collider added by Made gives it a box for trigger and collision messages.
	/// </summary>
	static Rigidbody Vehicle(Vector3 position, float mass = 1f)
	{
		GameObject vehicle = Made<Collider>("Vehicle", position);
		vehicle.tag = "VEHICLE";
		Rigidbody body = vehicle.AddComponent<Rigidbody>();
		body.useGravity = false;
		body.mass = mass;
		return body;
	}

	/// <summary>
	/// The trigger sits at the origin scaled by ten, so in the physics stub its box spans -5 to 5
	/// on each axis. The AudioSource is what the forcer's audio check later reads as playing.
	/// </summary>
	static T Trigger<T>() where T : Component
	{
		GameObject trigger = Made<AudioSource>(typeof(T).Name, Vector3.zero);
		trigger.transform.localScale = Vector3.one * 10f;
		trigger.AddComponent<Collider>().isTrigger = true;
		return trigger.AddComponent<T>();
	}

	/// <summary>
	/// Three taps turn sound off, on and off again. Host.Reset and a second Boot over the same
	/// prefs file must then read the off state back, so the file is deleted only after that Boot.
	/// </summary>
	[Fact]
	public void TheSoundButtonFlipsSoundAndItsSpritesAndTheNextStartReadsItBack()
	{
		string file = Path.GetTempFileName();
		PlayerPrefs.Open(file);
		Boot();
		Tap("ButtonSound");
		Assert.Equal(0f, NGUITools.soundVolume);
		Assert.Equal(0f, Game.soundVolume);
		Assert.NotNull(Find("SoundOff"));
		Assert.Null(Find("SoundOn"));
		Tap("ButtonSound");
		Assert.Equal(1f, Game.soundVolume);
		Assert.NotNull(Find("SoundOn"));
		Tap("ButtonSound");
		Host.Reset();
		PlayerPrefs.Open(file);
		Boot();
		File.Delete(file);
		Assert.False(PlayerInfo.soundOn);
		Assert.NotNull(Find("SoundOff"));
		Assert.Null(Find("SoundOn"));
	}

	/// <summary>
	/// Five requests for one name log only four plays, each at volume 2, and leave four sources
	/// under the target. After 1.1 seconds those sources are gone, and a new play is logged again.
	/// GUI_Click and Horn log at volume 1, and Horn also plays with a null target.
	/// </summary>
	[Fact]
	public void PlaySoundHoldsFourOfANameUntilTheClipEndsAndDoublesAllButGuiSounds()
	{
		Boot();
		GameObject target = new GameObject("Target");
		for (int i = 0; i < 5; i++)
			SoundManager.Instance.PlaySound("Crash_small", target);
		Assert.Equal(4, Said("[Sound] Crash_small volume 2"));
		Assert.Equal(4, target.GetComponentsInChildren<AudioSource>().Length);
		Host.Run(1.1f);
		Assert.Empty(target.GetComponentsInChildren<AudioSource>());
		SoundManager.Instance.PlaySound("Crash_small", target);
		Assert.Equal(5, Said("[Sound] Crash_small volume 2"));
		SoundManager.Instance.PlaySound("GUI_Click", target);
		SoundManager.Instance.PlaySound("Horn", null);
		Assert.Equal(1, Said("[Sound] GUI_Click volume 1"));
		Assert.Equal(1, Said("[Sound] Horn volume 1"));
		SoundManager.Instance.StopSound();
		SoundManager.Instance.PlaySound("Horn", null);
		// The count stays at one because "[Sound] Horn" already matches the earlier "Horn volume
		// 1" line, so the play after StopSound adds no log line.
		Assert.Equal(1, Said("[Sound] Horn"));
	}

	/// <summary>
	/// The manager's second AudioSource is read as the music source. Pausing at 0.5 seconds and
	/// running 0.5 more keeps the music time at 0.5. After Flight is played and stopped,
	/// ResumeMusic returns to Menu at the game volume. A fade brings the volume under 1 within a
	/// second and stops play by 2.5 seconds.
	/// </summary>
	[Fact]
	public void MusicPausesResumesFromTheStackAndFades()
	{
		Boot();
		SoundManager sound = SoundManager.Instance;
		AudioSource music = sound.GetComponentsInChildren<AudioSource>()[1];
		sound.PlayMusic("Menu");
		Host.Run(0.5f);
		sound.PauseMusic();
		Host.Run(0.5f);
		Assert.Equal(0.5f, sound.GetMusicTime(), 2);
		sound.ResumeMusic();
		Assert.True(music.isPlaying);
		sound.PlayMusic("Flight", 0.5f);
		sound.StopMusic();
		Assert.False(sound.GetMusicState());
		sound.ResumeMusic();
		Assert.Equal("Menu", music.clip.name);
		Assert.Equal(Game.soundVolume, music.volume);
		sound.UpdateMusicPitch(0.5f);
		Assert.Equal(0.5f, sound.GetMusicPitch());
		sound.FadeOutMusic();
		Host.Run(1f);
		Assert.True(music.volume < 1f);
		Host.Run(1.5f);
		Assert.False(music.isPlaying);
	}

	/// <summary>
	/// Vehicle index 2 and colour button 2 put the texture Tractor_3 on chassis materials 0 and 2.
	/// </summary>
	[Fact]
	public void VehicleAndColourButtonsChooseAndTheTractorTurns()
	{
		Boot();
		Find("ButtonVehicle").GetComponent<ButtonSelectVehicle>().vehicleIndex = 2;
		Tap("ButtonVehicle");
		Assert.Equal(2, Game.currentVehicleIndex);
		Tap("ButtonColor2");
		Material[] chassis = Find("Chassis").GetComponent<Renderer>().materials;
		Assert.Equal("Tractor_3", chassis[0].mainTexture.name);
		Assert.Same(chassis[0].mainTexture, chassis[2].mainTexture);
		Vector3 heading = Find("Tractor").transform.forward;
		Host.Run(1f);
		// A 57.3 degree turn in one second is one radian, so the tractor spins at about one radian
		// a second.
		Assert.Equal(57.3f, Vector3.Angle(heading, Find("Tractor").transform.forward), 1);
	}

	/// <summary>
	/// After W is released, accelerating is still true at 0.1 seconds but false by 0.3, so the
	/// release takes effect inside that window. Holding S also counts as accelerating and gives
	/// gear 1. The Forward and Reverse buttons set gears 0 and 1, and AutoAccelerate keeps
	/// accelerating with no key held.
	/// </summary>
	[Fact]
	public void PedalsAndGearButtonsSetAcceleratingAndTheGear()
	{
		Boot();
		GameObject pedals = Made<Accelerator>("Pedals", Vector3.zero);
		pedals.AddComponent<Brake>();
		Host.Key("w", true);
		Host.Run(0.1f);
		Assert.True(Game.accelerating);
		Host.Key("w", false);
		Host.Run(0.1f);
		Assert.True(Game.accelerating);
		Host.Run(0.2f);
		Assert.False(Game.accelerating);
		Host.Key("s", true);
		Host.Run(0.1f);
		Assert.True(Game.accelerating);
		Assert.Equal(1, Game.currentGear);
		Host.Tap(Made<ShiftForward>("Forward", Vector3.zero));
		Assert.Equal(0, Game.currentGear);
		Host.Tap(Made<ShiftReverse>("Reverse", Vector3.zero));
		Assert.Equal(1, Game.currentGear);
		Host.Key("s", false);
		Host.Tap(Made<AutoAccelerate>("Auto", Vector3.zero));
		Host.Run(1f);
		Assert.True(Game.accelerating);
	}

	/// <summary>
	/// Tapping the box reveals the reverse sprite only for gear 1, and leaves a gear of 2
	/// unchanged.
	/// </summary>
	[Fact]
	public void TheShiftBoxTogglesOnlyBetweenGearsZeroAndOne()
	{
		Boot();
		ButtonShiftBox box = Made<ButtonShiftBox>("Shift", Vector3.zero).GetComponent<ButtonShiftBox>();
		box.forward = Made<UISprite>("Forward", Vector3.zero).GetComponent<UISprite>();
		box.reverse = Made<UISprite>("Reverse", Vector3.zero).GetComponent<UISprite>();
		Host.Run(0.02f);
		Assert.False(box.reverse.gameObject.activeSelf);
		Host.Tap(box.gameObject);
		Assert.Equal(1, Game.currentGear);
		Assert.True(box.reverse.gameObject.activeSelf);
		Assert.False(box.forward.gameObject.activeSelf);
		Game.currentGear = 2;
		Host.Tap(box.gameObject);
		Assert.Equal(2, Game.currentGear);
		Assert.True(box.reverse.gameObject.activeSelf);
	}

	/// <summary>
	/// With 2.1 seconds of recharge left, space does nothing, and after one 0.02 second frame the
	/// label reads 3, so just over two seconds shows as 3. Once the recharge has run out, the held
	/// key starts the wheelie and hides the recharge label.
	/// </summary>
	[Fact]
	public void WheelieWaitsOutItsRechargeThenFollowsTheSpaceKey()
	{
		Boot();
		Wheelie wheelie = Made<Wheelie>("Wheelie", Vector3.zero).GetComponent<Wheelie>();
		wheelie.label = Made<UILabel>("Seconds", Vector3.zero).GetComponent<UILabel>();
		wheelie.rechargeLabel = new GameObject("Recharge");
		Game.wheelieRecharge = 2.1f;
		Host.Key("space", true);
		Host.Run(0.02f);
		Assert.False(Game.wheelie);
		Assert.Equal("3", wheelie.label.text);
		Assert.True(wheelie.rechargeLabel.activeSelf);
		Host.Run(2.1f);
		Assert.True(Game.wheelie);
		Assert.False(wheelie.rechargeLabel.activeSelf);
	}

	/// <summary>
	/// A (100, 100) drag turns the wheel to 50 degrees and marks the touch as no click. A (700,
	/// 700) drag that would carry it out of range leaves it at 50. Once released, it falls from 50
	/// to 40 in 0.1 seconds, about 100 degrees a second, and holds at 40 while pressed. After 0.6
	/// more released seconds it is back at 0, which at that rate takes only 0.4.
	/// </summary>
	[Fact]
	public void TheSteeringWheelTurnsWithinAFullTurnAndReturnsToZero()
	{
		Boot();
		Game.stateManager.SetState(Game.gameStates.actionPhase);
		GameObject wheel = Made<SteeringWheel>("Wheel", Vector3.zero);
		Host.Drag(wheel, new Vector2(100f, 100f));
		Assert.Equal(50f, Game.acumWheelRotation);
		Assert.Equal(50f, wheel.transform.localEulerAngles.z, 2);
		Assert.Equal(UICamera.ClickNotification.None, UICamera.currentTouch.clickNotification);
		Host.Drag(wheel, new Vector2(700f, 700f));
		Assert.Equal(50f, Game.acumWheelRotation);
		Host.Press(wheel, false);
		Host.Run(0.1f);
		Assert.Equal(40f, wheel.transform.localEulerAngles.z, 1);
		Host.Press(wheel, true);
		Host.Run(0.2f);
		Assert.Equal(40f, Game.acumWheelRotation, 1);
		Host.Press(wheel, false);
		Host.Run(0.6f);
		Assert.Equal(0f, Game.acumWheelRotation);
	}

	/// <summary>
	/// With the wheel at 300, the car standing still does not turn in 0.1 seconds. Accelerating at
	/// speed 100 on a mass of 1 gives more than 20 along z in 0.5 seconds and turns the car toward
	/// negative x. PressBrake then zeroes the velocity at once.
	/// </summary>
	[Fact]
	public void PhysicsMovementPushesWhileAcceleratingSteersOnlyWhenMovingAndBrakes()
	{
		Boot();
		Rigidbody car = Vehicle(Vector3.zero);
		car.gameObject.AddComponent<PhyshicsMovement>().speed = 100f;
		Game.acumWheelRotation = 300f;
		Host.Run(0.1f);
		Assert.Equal(0f, car.transform.forward.x);
		Game.accelerating = true;
		Host.Run(0.5f);
		Assert.True(car.velocity.z > 20f);
		Assert.True(car.transform.forward.x < -0.1f);
		Assert.True(car.velocity.x < 0f);
		car.GetComponent<PhyshicsMovement>().PressBrake();
		Assert.Equal(0f, car.velocity.magnitude);
	}

	/// <summary>
	/// The vehicle at the origin lies inside each trigger box. ForcerX pushes it along z and plays
	/// its audio. After the forcer is destroyed and the vehicle reset, Spinner gives it a positive
	/// y spin. JumpSpinner and the vehicle are both moved to z 30, and with gravity off one 0.02
	/// second step leaves exactly 10 on y.
	/// </summary>
	[Fact]
	public void ForcersJumpersAndSpinnersPushAVehicleInside()
	{
		Boot();
		ForcerX forcer = Trigger<ForcerX>();
		Rigidbody vehicle = Vehicle(Vector3.zero);
		Host.Run(0.5f);
		Assert.True(vehicle.velocity.z > 0f);
		Assert.True(forcer.audio.isPlaying);
		Object.Destroy(forcer.gameObject);
		vehicle.velocity = vehicle.transform.position = Vector3.zero;
		Trigger<Spinner>();
		Host.Run(0.5f);
		Assert.True(vehicle.angularVelocity.y > 0f);
		Trigger<JumpSpinner>().transform.position = new Vector3(0f, 0f, 30f);
		vehicle.transform.position = new Vector3(0f, 0f, 30f);
		Host.Run(0.02f);
		Assert.Equal(10f, vehicle.velocity.y);
	}

	/// <summary>
	/// No Boot here, and GetComponent finds a SwitchReceiver although only Gate was added. The
	/// curve runs linearly from 0 to 1 over a second toward a target y of 10. The gate stays at 0
	/// until the switch is on, is near 5 half a second later and reaches 10 after 1.1 seconds.
	/// </summary>
	[Fact]
	public void AGateMovesOnlyOnceItsSwitchIsOn()
	{
		Gate gate = Made<Gate>("Gate", Vector3.zero).GetComponent<Gate>();
		gate.keepPosition = false;
		gate.targetPosition = new Vector3(0f, 10f, 0f);
		gate.animationCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
		Host.Run(0.5f);
		Assert.Equal(0f, gate.transform.position.y);
		gate.GetComponent<SwitchReceiver>().switchOn = true;
		Host.Run(0.5f);
		Assert.Equal(5f, gate.transform.position.y, 1);
		Host.Run(0.6f);
		Assert.Equal(10f, gate.transform.position.y, 3);
	}

	/// <summary>
	/// After 0.3 seconds the cross's local y equals sin(6t) × 0.3 at the current time. EditFog
	/// makes the main camera clear to the fog colour and sets the fog end distance it was given.
	/// </summary>
	[Fact]
	public void TheCrossBobsAndFogSettingsReachTheCamera()
	{
		Boot();
		Transform cross = Made<Cross>("Cross", Vector3.zero).transform;
		Made<EditFog>("Fog", Vector3.zero).GetComponent<EditFog>().endDistance = 5000f;
		Host.Run(0.3f);
		Assert.Equal(Mathf.Sin(Time.time * 6f) * 0.3f, cross.localPosition.y, 3);
		Assert.Equal(CameraClearFlags.SolidColor, Camera.main.clearFlags);
		Assert.Equal(RenderSettings.fogColor, Camera.main.backgroundColor);
		Assert.Equal(5000f, RenderSettings.fogEndDistance);
	}

	/// <summary>
	/// The 1000-mass vehicle starts at y 0.45, on top of the Flat car. Within 1.5 seconds that car
	/// flattens to a y scale of 0.2, and the crash count is still 1 after another half second of
	/// contact.
	/// </summary>
	[Fact]
	public void ACarUnderTheVehicleFlattensAndCountsOnce()
	{
		Boot();
		GameObject flat = Made<Collider>("Flat", Vector3.zero);
		flat.AddComponent<CarFlatter>().flatScale = new Vector3(1f, 0.2f, 1f);
		Vehicle(new Vector3(0f, 0.45f, 0f), 1000f);
		Host.Run(1.5f);
		Assert.Equal(0.2f, flat.transform.localScale.y, 3);
		Host.Run(0.5f);
		Assert.Equal(1, Game.carsCrashed);
	}

	/// <summary>
	/// Three kinematic cars 100 apart each follow a path to a waypoint 100 ahead, and each has
	/// covered 10 in the first second. Four Crash calls at 30, 30, 15 and 5 along x log one big,
	/// two medium and one small crash sound. The crashed car takes the given velocity plus 5 upward
	/// and stops being kinematic. It stays at z 10, so its path no longer moves it.
	/// </summary>
	[Fact]
	public void CarCrasherPicksTheSoundTierCrashesOnceAndStopsThePath()
	{
		Boot();
		Rigidbody truck = Vehicle(Vector3.zero, 2000f);
		CarCrasher[] cars = new CarCrasher[3];
		for (int i = 0; i < cars.Length; i++) {
			Rigidbody body = Vehicle(new Vector3(100f * i, 0f, 0f), 1000f);
			body.isKinematic = true;
			PathFollowerBridge path = body.gameObject.AddComponent<PathFollowerBridge>();
			path.waypoints = new[] { Made<Transform>("Waypoint", body.transform.position + new Vector3(0f, 0f, 100f)).transform };
			cars[i] = body.gameObject.AddComponent<CarCrasher>();
		}
		Host.Run(1f);
		Assert.Equal(10f, cars[0].transform.position.z, 3);
		cars[0].Crash(truck, new Vector3(30f, 0f, 0f));
		cars[0].Crash(truck, new Vector3(30f, 0f, 0f));
		cars[1].Crash(truck, new Vector3(15f, 0f, 0f));
		cars[2].Crash(truck, new Vector3(5f, 0f, 0f));
		Assert.Equal(1, Said("[Sound] Crash_big"));
		Assert.Equal(2, Said("[Sound] Crash_medium"));
		Assert.Equal(1, Said("[Sound] Crash_small"));
		Assert.Equal(new Vector3(30f, 5f, 0f), cars[0].rigidbody.velocity);
		Assert.False(cars[0].rigidbody.isKinematic);
		Host.Run(1f);
		Assert.Equal(10f, cars[0].transform.position.z, 3);
	}

	/// <summary>
	/// The ground box's top face is at y 0. The wheel at y 0.5 casts 0.8 down (radius 0.5 plus
	/// suspension 0.3), so it is grounded, and that cast ignores the car's own box. Setting z to 0
	/// and then -20 moves the car in and out of the trigger box at the origin, first on level 10
	/// and then on level 15. After those passes the wheel has a motor torque of 80.
	/// </summary>
	[Fact]
	public void AiCarsStartOnceOnTheirLevelsAndWheelsFollowTheirColliders()
	{
		Boot();
		Made<Collider>("Ground", new Vector3(0f, -0.5f, 0f)).transform.localScale = new Vector3(100f, 1f, 100f);
		Rigidbody car = Vehicle(new Vector3(0f, 1f, 0f));
		WheelCollider wheel = Made<WheelCollider>("WheelCollider", new Vector3(0f, 0.5f, 0f)).GetComponent<WheelCollider>();
		wheel.transform.parent = car.transform;
		Trigger<triggerAiDrive>().aiWheel.Add(wheel);
		Game.currentLevelIndex = 10;
		foreach (float z in new[] { 0f, -20f, 0f, -20f }) {
			car.transform.position = new Vector3(0f, 1f, z);
			Host.Run(0.1f);
			Game.currentLevelIndex = 15;
		}
		Assert.Equal(80f, wheel.motorTorque);
		WheelAlignScript mesh = Made<WheelAlignScript>("WheelMesh", Vector3.zero).GetComponent<WheelAlignScript>();
		mesh.CorrespondingCollider = wheel;
		mesh.SlipPrefab = Host.Prefab(new GameObject("Skid"));
		car.velocity = new Vector3(0f, 0f, 5f);
		Host.Run(0.5f);
		Assert.True(mesh.RotationValue > 0f);
		Assert.Null(Find("Skid(Clone)"));
		// Rolling at 5 along z gives a positive RotationValue and no skid. Moving 5 sideways makes
		// a sideways slip of 5, and a Skid clone appears.
		car.velocity = new Vector3(5f, 0f, 0f);
		Host.Run(0.1f);
		Assert.NotNull(Find("Skid(Clone)"));
	}

	/// <summary>
	/// PlayEffect returns the particle duration of 2 and parents a clone at the target plus the
	/// prefab's offset, giving (5, 1, 0). Of the three parented effects, the 0.5-second one is gone
	/// by 0.6 seconds and the 2-second one by 2.1, which leaves the looping one. Both unparented
	/// clones, one at the target's x of 5 and one at x 0, are gone once their 2 seconds are up.
	/// </summary>
	[Fact]
	public void EffectsAreDestroyedAfterTheirDurationOrTheGivenTimeButNotWhenLooping()
	{
		GameObject prefab = Host.Prefab(new GameObject("Sparks"));
		prefab.AddComponent<ParticleSystem>().duration = 2f;
		prefab.transform.position = Vector3.up;
		GameObject target = new GameObject("Target");
		target.transform.position = new Vector3(5f, 0f, 0f);
		Assert.Equal(2f, EffectManager.PlayEffect(prefab, target));
		Assert.True(EffectManager.IsEffectPlaying(prefab, target));
		Assert.Equal(new Vector3(5f, 1f, 0f), target.transform.FindChild("Sparks").position);
		EffectManager.PlayEffect(prefab, target, 0.5f);
		EffectManager.PlayEffect(prefab, target, 0f, true);
		EffectManager.PlayUnparentedEffect(prefab, target);
		EffectManager.PlayUnparentedEffect(prefab, new Vector3(0f, 0f, 9f));
		Assert.Equal(new[] { 5f, 0f }, Host.Objects().Where(go => go.transform.parent == null && go.name == "Sparks").Select(go => go.transform.position.x));
		Host.Run(0.6f);
		Assert.Equal(2, target.transform.Cast<Transform>().Count());
		Host.Run(1.5f);
		Assert.Single(target.transform.Cast<Transform>());
		Assert.True(EffectManager.IsEffectPlaying(prefab, target));
		Assert.DoesNotContain(Host.Objects(), go => go.transform.parent == null && go.name == "Sparks");
	}

	/// <summary>
	/// Every listed character is removed wherever it stands, not only at the ends, and a string
	/// made only of those characters becomes empty.
	/// </summary>
	[Fact]
	public void TrimCharactersRemovesEveryGivenCharacterAndLeavesOthers()
	{
		Assert.Equal("abc", Util.TrimCharacters("a-b_-c", "-_"));
		Assert.Equal("abc", Util.TrimCharacters("abc", "-"));
		Assert.Equal("", Util.TrimCharacters("--", "-"));
	}

	/// <summary>
	/// Runs without Boot. Where no connectivity service answers, check leaves HasInternet false and
	/// logs the reason.
	/// </summary>
	[Fact]
	public void ThereIsNoInternetWhereNoConnectivityServiceAnswers()
	{
		ConnectionMGR.check();
		Assert.False(ConnectionMGR.HasInternet);
		Assert.Contains("[ConnectionMGR] - no connectivityManager", Log);
	}
}
