// The engine's scenes, built by code as the host's part: the boot object with its prefab windows, and the scenes
// Loading, MainMenu, MapContain and Level001 to Level021 that GameManager loads by name.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// Sets both the number of LevelNNN scenes that Boot registers and the number of level buttons
	/// in the selection window, so changing it changes both together.
	/// </summary>
	public const int Levels = 21;

	static GameObject Make(string name, GameObject parent = null, string tag = "Untagged")
	{
		GameObject go = new GameObject(name) { tag = tag };
		if (parent != null)
			go.transform.parent = parent.transform;
		return go;
	}

	/// <summary>
	/// Sets the local position and scale, relative to the parent when there is one, and returns the
	/// same object so the call can be chained into AddComponent or .transform.
	/// </summary>
	static GameObject Place(GameObject go, Vector3 position, Vector3 scale)
	{
		go.transform.localPosition = position;
		go.transform.localScale = scale;
		return go;
	}

	static UILabel Label(string name, GameObject parent, string text = "")
	{
		UILabel label = Make(name, parent).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	static UISprite Sprite(string name, GameObject parent) { return Make(name, parent).AddComponent<UISprite>(); }

	/// <summary>
	/// Adds any component type, not only buttons, on a fresh child and returns that component so
	/// the caller can set its fields.
	/// </summary>
	static T Button<T>(string name, GameObject parent) where T : Component { return Make(name, parent).AddComponent<T>(); }

	/// <summary>
	/// Red at 0 blends to green at 1, opaque at both ends; each call makes a new Gradient, so the
	/// camera pointer and the HUD arrow never share one.
	/// </summary>
	static Gradient RedToGreen()
	{
		Gradient gradient = new Gradient();
		gradient.SetKeys(new[] { new GradientColorKey(Color.red, 0f), new GradientColorKey(Color.green, 1f) },
			new[] { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) });
		return gradient;
	}

	/// <summary>Registers the scenes, then builds the boot scene: GameManager, SoundManager and DontDestroyOnLoad on one object.</summary>
	public static GameManager Boot()
	{
		// Loading is a single root object tagged LOADING with no components.
		Host.Scene("Loading", () => Make("Loading", null, "LOADING"));
		Host.Scene("MainMenu", MainMenu);
		Host.Scene("MapContain", MapContain);
		// i.ToString("000") pads to three digits, so 1 gives Level001 and 21 gives Level021; every
		// level name uses the same Level builder, so all levels have one layout.
		for (int i = 1; i <= Levels; i++)
			Host.Scene("Level" + i.ToString("000"), Level);
		GameManager manager = null;
		// Build runs the lambda at once and wakes the live objects only after it returns, so
		// GameManager's Awake already sees the prefab windows that Windows stored in
		// manager.prefabs; manager is set inside the lambda and is filled by the time it is
		// returned.
		Host.Build(() => {
			GameObject boot = Make("GameManager");
			manager = boot.AddComponent<GameManager>();
			boot.AddComponent<SoundManager>();
			boot.AddComponent<DontDestroyOnLoad>();
			Windows(manager.prefabs);
		});
		return manager;
	}

	/// <summary>
	/// The window is marked a prefab before its component is added, so it stays out of the running
	/// scene and only copies made of it wake and run.
	/// </summary>
	static GameObject Window<T>(string name) where T : Component
	{
		GameObject window = Host.Prefab(Make(name));
		window.AddComponent<T>();
		return window;
	}

	static void Windows(Prefabs prefabs)
	{
		// The chained assignment stores the window in prefabs and also keeps it here, because the
		// settings, selection and other windows link back to it.
		GameObject menu = prefabs.windowMainMenu = Window<WindowMainMenu>("WindowMainMenu");
		Button<ButtonAccept>("ButtonPlay", menu).parentWindow = menu;
		ButtonSound sound = Button<ButtonSound>("ButtonSound", menu);
		sound.spriteOn = Sprite("SoundOn", sound.gameObject);
		sound.spriteOff = Sprite("SoundOff", sound.gameObject);
		Button<ButtonSelectVehicle>("ButtonVehicle", menu);
		for (int i = 0; i < 3; i++)
			Button<ButtonChooseColor>("ButtonColor" + i, menu).colorIndex = i;

		// The settings window gets both the generic Window and WindowSettings components and is
		// stored in no prefabs field; it is reached only through ButtonSettings' nextWindow.
		GameObject settings = Window<Window>("WindowSettings");
		WindowSettings ticks = settings.AddComponent<WindowSettings>();
		ticks.tickTouch = Make("TickTouch", settings);
		ticks.tickTilt = Make("TickTilt", settings);
		Button<ButtonSetTouch>("ButtonTouch", settings);
		Button<ButtonSetAccelerometer>("ButtonTilt", settings);
		ticks.calibrateButton = Button<ButtonCalibrate>("ButtonCalibrate", settings).gameObject;
		ButtonNext done = Button<ButtonNext>("ButtonDone", settings);
		done.parentWindow = settings;
		done.nextWindow = menu;
		// A link to another window's tree, as nextWindow or backWindow, lies outside the tree a
		// copy is made from, so a copy of the menu still points at the settings prefab itself,
		// while links to its own root, as parentWindow, point at the copy.
		ButtonNext open = Button<ButtonNext>("ButtonSettings", menu);
		open.parentWindow = menu;
		open.nextWindow = settings;

		GameObject selection = prefabs.windowLevelSelection = Window<WindowLevelSelection>("WindowLevelSelection");
		selection.GetComponent<WindowLevelSelection>().parentWindow = selection;
		for (int i = 1; i <= Levels; i++) {
			// The button names use two digits, Level01 to Level21, unlike the three-digit scene
			// names, and levelIndex runs from 1 to 21 to match the scene numbers.
			ButtonPlay play = Button<ButtonPlay>("Level" + i.ToString("00"), selection);
			play.parentWindow = selection;
			play.levelIndex = i;
			// The lock is a plain child object with no components, handed to the button as its
			// lockedSprite.
			play.lockedSprite = Make("Lock", play.gameObject);
		}
		ButtonBack back = Button<ButtonBack>("ButtonBack", selection);
		back.parentWindow = selection;
		back.backWindow = menu;

		GameObject victory = prefabs.windowVictory = Window<WindowVictory>("WindowVictory");
		Button<ButtonNextLevel>("ButtonNextLevel", victory);
		Button<ButtonBackToMenu>("ButtonMenu", victory);
		// The end-game window reuses the WindowVictory component but gets only a menu button, with
		// no next-level button.
		GameObject end = prefabs.windowEndGame = Window<WindowVictory>("WindowEndGame");
		Button<ButtonBackToMenu>("ButtonMenu", end);
		GameObject failure = prefabs.windowFailure = Window<WindowFailure>("WindowFailure");
		Button<ButtonRetry>("ButtonRetry", failure);
		Button<ButtonBackToMenu>("ButtonMenu", failure);

		GameObject preClose = prefabs.windowPreClose = Window<WindowPreClose>("WindowPreClose");
		preClose.GetComponent<WindowPreClose>().parentWindow = preClose;
		// Resume is a ButtonNext with a parentWindow and no nextWindow set.
		Button<ButtonNext>("ButtonResume", preClose).parentWindow = preClose;
		Button<ButtonCloseGame>("ButtonQuit", preClose);
		ButtonRateMe rateNow = Button<ButtonRateMe>("ButtonRate", preClose);
		rateNow.parentWindow = preClose;
		// This rate button skips the confirmation, while the pop-up's button below keeps its
		// default and gets the two text sprites.
		rateNow.requireConfirm = false;

		GameObject rate = prefabs.popUpRateMe = Window<PopUpRateMe>("PopupRateMe");
		ButtonRateMe rateMe = Button<ButtonRateMe>("ButtonRate", rate);
		rateMe.parentWindow = rate;
		rateMe.spriteTextOne = Sprite("AskText", rateMe.gameObject);
		rateMe.spriteTextTwo = Sprite("ConfirmText", rateMe.gameObject);
		Button<ButtonCloseWindow>("ButtonClose", rate).parentWindow = rate;
	}

	static void MainMenu()
	{
		Make("UIRoot", null, "UIROOT");
		// It is tagged MainCamera and has a Camera component, so Camera.main finds it while it is
		// enabled.
		Make("MainCamera", null, "MainCamera").AddComponent<Camera>();
		RotatingTractor tractor = Make("Tractor", null, "ROTATING").AddComponent<RotatingTractor>();
		tractor.chasisRenderer = Make("Chassis", tractor.gameObject).AddComponent<Renderer>();
		// Three fresh materials replace the single one a Renderer starts with.
		tractor.chasisRenderer.materials = new[] { new Material(), new Material(), new Material() };
		// Resources returns a blank placeholder named after the last part of the path, Tractor_1
		// here, and gives the same object for the same path on each later load.
		tractor.materialSet_1 = Resources.Load<Texture2D>("Textures/Tractor_1");
		tractor.materialSet_2 = Resources.Load<Texture2D>("Textures/Tractor_2");
		tractor.materialSet_3 = Resources.Load<Texture2D>("Textures/Tractor_3");
	}

	static void MapContain()
	{
		GameObject camera = Make("MainCamera", null, "MainCamera");
		camera.AddComponent<Camera>();
		// ~0 sets every bit of the mask.
		camera.AddComponent<SmoothFollow>().mask = ~0;
		CameraArrow pointer = Make("CameraArrow", camera).AddComponent<CameraArrow>();
		pointer.arrow = Make("Pointer", pointer.gameObject).transform;
		pointer.colorElement = pointer.arrow.gameObject.AddComponent<Renderer>();
		pointer.compass = Make("Needle", pointer.gameObject).transform;
		pointer.arrowGradient = RedToGreen();

		// The HUD hangs under a second root, a UIRoot tagged UIROOT that is made inline.
		GameObject hud = Make("HUD", Make("UIRoot", null, "UIROOT"));
		Label("Altitude", hud).gameObject.AddComponent<AltitudeText>();
		Label("Distance", hud).gameObject.AddComponent<DistanceText>();
		Label("TimeLeft", hud).gameObject.AddComponent<TimerText>();
		Label("Time", hud).gameObject.AddComponent<Timer>();
		Label("Delivery", hud).gameObject.AddComponent<DeliveryText>();
		// The title text reads currentLevelIndex at the moment MapContain is built, so a build
		// with index 3 shows "Level 3"; the index has to be set before this scene loads.
		Label("LevelTitle", hud, "Level " + GameManager.Instance.currentLevelIndex).gameObject.AddComponent<LevelText>().curve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
		UISprite hint = Sprite("TakeoffHint", hud);
		hint.gameObject.AddComponent<TakeoffDeactivator>();
		Sprite("TakeoffGlow", hint.gameObject).gameObject.AddComponent<UIChild>();
		// The throttle slider is a separate HUD child, given to the hint's SliderDeactivator; the
		// console's slide command finds it by the name Throttle and sets its value.
		Sprite("SliderHint", hud).gameObject.AddComponent<SliderDeactivator>().slider = Make("Throttle", hud).AddComponent<UISlider>();
		TipText tips = Make("Tips", hud).AddComponent<TipText>();
		// types, labels and arrows are filled in step, so index 0 in each list belongs to the
		// camera tip.
		tips.types.Add("camera");
		tips.labels.Add(Label("CameraTip", tips.gameObject, "Tap the camera button to change the view"));
		tips.arrows.Add(Sprite("CameraTipArrow", tips.gameObject));
		Arrow arrow = Make("Arrow", hud).AddComponent<Arrow>();
		arrow.arrowGradient = RedToGreen();
		Sprite("ArrowSprite", arrow.gameObject);
		Make("Compass", hud).AddComponent<Compass>();
		Make("MapMarker", hud).AddComponent<AirplaneMarker>();

		ControlsPicker picker = Make("Controls", hud).AddComponent<ControlsPicker>();
		// The four steering buttons are the touch controls; the calibrate button below is the only
		// tilt control.
		picker.touchControls = new[] {
			Button<SteerUp>("SteerUp", picker.gameObject).gameObject, Button<SteerDown>("SteerDown", picker.gameObject).gameObject,
			Button<SteerLeft>("SteerLeft", picker.gameObject).gameObject, Button<SteerRight>("SteerRight", picker.gameObject).gameObject };
		picker.accelerometerControls = new[] { Button<ButtonCalibrate>("ButtonCalibrate", picker.gameObject).gameObject };
		Button<ButtonSwitchCamera>("ButtonCamera", hud);
		Button<cameraMovement>("CameraDrag", hud).turnSpeedLimit = 10f;
	}

	/// <summary>
	/// A ring is centred at height 2 on the z axis at distance z, scaled 80 by 80 by 20, with a
	/// trigger collider, and it points to the checkpoint that comes after it.
	/// </summary>
	static Checkpoint Ring(string name, float z, Checkpoint next)
	{
		GameObject ring = Place(Make(name), new Vector3(0f, 2f, z), new Vector3(80f, 80f, 20f));
		ring.AddComponent<Collider>().isTrigger = true;
		ring.AddComponent<Renderer>();
		Make("Sparks", ring).AddComponent<ParticleSystem>();
		Checkpoint checkpoint = ring.AddComponent<Checkpoint>();
		checkpoint.next = next;
		checkpoint.normalColor = new Color(1f, 1f, 1f);
		checkpoint.activeColor = Color.green;
		checkpoint.inactiveColor = new Color(0.5f, 0.5f, 0.5f);
		checkpoint.activeText = Label("Text", ring, name);
		return checkpoint;
	}

	static Checkpoint Airport(string name, float z, Checkpoint next, Transform startPoint)
	{
		Checkpoint airport = Ring(name, z, next);
		// The airport rescales the ring to a flat, wide 100 by 30 by 100, replacing the 80 by 80
		// by 20 that Ring set.
		airport.transform.localScale = new Vector3(100f, 30f, 100f);
		airport.gameObject.AddComponent<AirportCheckpoint>().startPoint = startPoint;
		return airport;
	}

	/// <summary>A runway, the plane on it and a chain of two rings and two airport goals straight ahead.</summary>
	static void Level()
	{
		Place(Make("Ground"), new Vector3(0f, -1f, 0f), new Vector3(20000f, 1f, 20000f)).AddComponent<Collider>();
		// The runway is scaled 1000 along z around its centre at z 500; the plane starts on it at
		// z 20.
		Place(Make("Runway", null, "RUNWAY"), new Vector3(0f, 0f, 500f), new Vector3(60f, 1f, 1000f)).AddComponent<Collider>();
		// The chain is built from its end, since each checkpoint needs its next one: in flying
		// order it is Checkpoint1 at z 1500, Airport1 at 2000, Checkpoint2 at 2700 and Airport2 at
		// 3200, whose null next ends it.
		Checkpoint second = Airport("Airport2", 3200f, null, null);
		second = Ring("Checkpoint2", 2700f, second);
		// Airport1's start point, Airport1Exit, lies 200 beyond it at z 2200; Airport2 has none.
		second = Airport("Airport1", 2000f, second, Place(Make("Airport1Exit"), new Vector3(0f, 2f, 2200f), Vector3.one).transform);
		Ring("Checkpoint1", 1500f, second);
		Plane();
	}

	/// <summary>
	/// A light plane without gravity: the plain physics has no collision response to hold a heavy one on the runway,
	/// so it rolls and flies level until it is steered.
	/// </summary>
	static void Plane()
	{
		GameObject plane = Place(Make("Plane", null, "VEHICLE"), new Vector3(0f, 2f, 20f), Vector3.one);
		Rigidbody body = plane.AddComponent<Rigidbody>();
		body.useGravity = false;
		body.isKinematic = true;
		plane.AddComponent<Collider>();
		plane.AddComponent<ConstantForce>();
		AudioSource[] sounds = new AudioSource[6];
		for (int i = 0; i < sounds.Length; i++)
			sounds[i] = plane.AddComponent<AudioSource>();
		PlaneController controller = plane.AddComponent<PlaneController>();
		controller.startSound = sounds[1];
		controller.idleSound = sounds[2];
		controller.flySound = sounds[3];
		controller.takeOffSound = sounds[4];
		controller.landSound = sounds[5];
		controller.upStrength = controller.tiltStrength = 30f;
		controller.throttleCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
		Make("CenterOfMass", plane);
		controller.body = Make("Body", plane).transform;
		controller.body.gameObject.AddComponent<Renderer>();
		// The body's mesh carries only bounds, a 10 by 3 by 10 box around the body's origin.
		controller.body.gameObject.AddComponent<MeshFilter>().sharedMesh = new Mesh { bounds = new Bounds(Vector3.zero, new Vector3(10f, 3f, 10f)) };
		WheelCollider[] wheels = new WheelCollider[4];
		for (int i = 0; i < wheels.Length; i++)
			wheels[i] = Place(Make("Wheel" + i, plane), new Vector3(i % 2 == 0 ? -1f : 1f, -1f, i < 2 ? 1f : -1f), Vector3.one).AddComponent<WheelCollider>();
		controller.frontWheels = new[] { wheels[0], wheels[1] };
		controller.rearWheels = new[] { wheels[2], wheels[3] };
		List<Transform> gear = new List<Transform>(), down = new List<Transform>(), up = new List<Transform>();
		// There is one gear leg per side, at x -1 and +1; each gets a down mark at height -1,
		// where the leg starts, and an up mark at -0.2.
		foreach (float side in new[] { -1f, 1f }) {
			gear.Add(Place(Make("Gear", plane), new Vector3(side, -1f, 0f), Vector3.one).transform);
			down.Add(Place(Make("GearDown", plane), new Vector3(side, -1f, 0f), Vector3.one).transform);
			up.Add(Place(Make("GearUp", plane), new Vector3(side, -0.2f, 0f), Vector3.one).transform);
		}
		controller.wheels = gear.ToArray();
		controller.wheelsDown = down.ToArray();
		controller.wheelsIn = up.ToArray();
		GameObject propeller = Make("Propeller", plane);
		controller.regularBlades = new[] { Make("Blade", Make("Blades", propeller)).transform };
		controller.blurBlades1 = new[] { Make("Blur", Make("Blur1", propeller)).transform };
		controller.blurBlades2 = new[] { Make("Blur", Make("Blur2", propeller)).transform };
		controller.crashParticles = new[] { Make("Smoke", plane).AddComponent<ParticleSystem>() };
		// The debris is a prefab, so only copies made of it take part in the scene.
		GameObject debris = Host.Prefab(Make("Debris"));
		debris.AddComponent<Rigidbody>();
		debris.AddComponent<Renderer>();
		controller.crashedModel = debris;
	}
}
