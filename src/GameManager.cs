using UnityEngine;
using System.Collections;

[System.Serializable]
public class Prefabs 
{
	public GameObject windowMainMenu;
	public GameObject windowLevelSelection;
	public GameObject windowVehicleSelection;
	public GameObject windowVictory;
	public GameObject windowFailure;
	public GameObject windowEndGame;
	public GameObject fxCrash;
	public GameObject fxGoal;
	public GameObject fxPipeSmoke;
	public GameObject fxTrail;
	public GameObject popUpRateMe;
	public GameObject windowPreClose;
}

public class GameManager : Singleton<GameManager> 
{
	public bool skipStart = false;
	public Prefabs prefabs;
	public int currentLevelIndex;
	public int currentVehicleIndex;
	private int currentCameraIndex;
	private int currentColorIndex;
	public int currentGear;
	public float acumWheelRotation;
	public bool accelerating;
	public bool wheelie;
	public bool nitro;
	public float wheelieRecharge;
	public bool breaking;
	private float currentTime;
	public int score;
	public int carsCrashed;
	private const float MIN_LOADING_TIME = 0.1f;
	public StateManager stateManager;
	public GameStates gameStates;
	private bool preCloseStatus;
	private bool interstitialPending;
	public int defeatCrashAmount;
	public float soundVolume = 1.0f;
	public GameObject[] troops;
	private string[] preBannerURL = {string.Empty, string.Empty, string.Empty, string.Empty};
	private string[] preBannerImageURL = {string.Empty, string.Empty, string.Empty, string.Empty};
	private Texture[] preBannerTextures = new Texture[4];
	private string[] bannerURL = {string.Empty, string.Empty, string.Empty, string.Empty, string.Empty};
	private string[] bannerImageURL = {string.Empty, string.Empty, string.Empty, string.Empty, string.Empty};
	private Texture[] bannerTextures = new Texture[5];
	public bool allowLevelSelectSkip = true;
	public int defeatInterstitialAmount = 3; // each X defeats an interstitial will pop up
	public static string controlType = "touch";
	public  System.Collections.Generic.List<Transform> goalAreas = new System.Collections.Generic.List<Transform>();
	public int currentGoals = -1;
	public float steer = 100;

	public float gameTimer = 300;
	
	void Awake()
	{
		AdmobAd.Instance().Init("ca-app-pub-0000000000000000/0000000000", "ca-app-pub-0000000000000000/0000000001");
		if (!isInterstitialPending()) {
			AdmobAdListener.DisplayAdvert ();
			AdmobAd.Instance().LoadInterstitialAd (true);
			setInterstitialPending (true);
		}
	}
	void Start () 
	{
		stateManager = new StateManager();
		gameStates.initial = new Initial();
		gameStates.actionPhase = new ActionPhase();
		gameStates.pause = new Pause();
		gameStates.victory = new Victory();
		gameStates.defeat = new Defeat();
		gameStates.loading = new Loading();
		
		if (!skipStart) {
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
			PlayerInfo.Init();
			PlayerInfo.currentPlay += 1;
			if (PlayerInfo.currentPlay > 4) {
				PlayerInfo.currentPlay = 1;
			}
			PlayerInfo.SaveValues();
			if (PlayerInfo.soundOn) {
				NGUITools.soundVolume = 1.0f;
				AudioListener.volume = 1f;
				soundVolume = 1.0f;
			} else {
				NGUITools.soundVolume = 0.0f;
				AudioListener.volume = 0f;
				soundVolume = 0.0f;
			}

			currentLevelIndex = PlayerInfo.currentUnlockedLevel;
			
			stateManager.SetState( gameStates.initial );
			StartCoroutine (InitialLoading ());
		} else {
			stateManager.SetState(gameStates.actionPhase);
		}
		if (PlayerPrefs.HasKey("ctrtype")) controlType = PlayerPrefs.GetInt("ctrtype")==1?"touch":"accelerometer";
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update()
	{
		stateManager.GetCurrentState().Update();
		if(gameTimer == 0 && stateManager.GetCurrentState() == gameStates.actionPhase)
		{
			GameManager.Instance.stateManager.PushState(GameManager.Instance.gameStates.defeat);
			SoundManager.Instance.StopLoopedSound();
			GameManager.Instance.SetCurrentCameraIndex(0);
		}
		if(wheelieRecharge > 0)
		{
			wheelieRecharge -= Time.deltaTime;
		}

		if (Input.GetKeyDown (KeyCode.Escape) && isPreCloseOpen() == false)
		{
			Instantiate(GameManager.Instance.prefabs.windowPreClose);
			setPreClose(true);
			Time.timeScale = 0;
			AdmobAdAndroid.Instance().HideBannerAd();
		}
	}


	/// <summary>
	/// When the game starts, the loading screen is shown and then
	/// the main menu is loaded.
	/// </summary>
	private IEnumerator InitialLoading(){
		stateManager.PushState( gameStates.loading );
		
		Application.LoadLevel("Loading");
		yield return null;
		
		float loadingTime = 0.0f;
		if (interstitialPending) {
			do {
				loadingTime += Time.deltaTime;
				yield return null;
			} while (loadingTime < 3 && interstitialPending);
		}

		AsyncOperation asyncOperation = Application.LoadLevelAdditiveAsync("MainMenu");
		
		// loading the main map of the game
		do {
			loadingTime += Time.deltaTime;
			yield return null;
		} while (!asyncOperation.isDone);
		
		DestroyImmediate( GameObject.FindGameObjectWithTag("LOADING") );
		
		// opening the main menu window
		Instantiate(prefabs.windowMainMenu);
		if (PlayerInfo.currentPlay == 4 && !PlayerInfo.rateMeShown) {
			Instantiate(prefabs.popUpRateMe);
			PlayerInfo.rateMeShown = true;
			PlayerInfo.SaveValues();
		}

		stateManager.PopState();
	}

	/// <summary>
	/// Loads the level based on the index that its past for parameters.
	/// </summary>
	/// <param name="levelIndex">Level index.</param>
	public void LoadLevel(int levelIndex) {
		allowLevelSelectSkip = false;
		GameManager.Instance.currentLevelIndex = levelIndex;
		gameTimer = 300;
		GameManager.Instance.goalAreas.Clear ();
		StartCoroutine(LoadLevelRoutine());

	}

	/// <summary>
	/// Loads the level routine.
	/// </summary>
	/// <returns>The level routine.</returns>
	private IEnumerator LoadLevelRoutine()
	{
		currentGear = 0;
		score = 0;
		carsCrashed = 0;
		accelerating = false;
		wheelie = false;
		breaking = false;
		acumWheelRotation = 0.0f;
		currentTime = 0f;

		stateManager.PushState( gameStates.loading );
		
		Application.LoadLevel("Loading");
		yield return null;
		
		float loadingTime = 0.0f;
		bool adPopExpected = false;
		if (interstitialPending) {
			adPopExpected = true;
			do {
				loadingTime += Time.deltaTime;
				yield return null;
			} while (loadingTime < 3 && interstitialPending); // 3 secs min for pop
		}

		AsyncOperation asyncOperation = Application.LoadLevelAdditiveAsync("MapContain");
		
		// loading the main map of the game
		do {
			loadingTime += Time.deltaTime;
			yield return null;
		} while (!asyncOperation.isDone);
		
		asyncOperation = Application.LoadLevelAdditiveAsync("Level" + GameManager.Instance.currentLevelIndex.ToString("000"));
		
		// loading the main map of the game
		do {
			loadingTime += Time.deltaTime;
			yield return null;
		} while (!asyncOperation.isDone);

		GameObject.FindGameObjectWithTag("VEHICLE").rigidbody.isKinematic = false;

		DestroyImmediate( GameObject.FindGameObjectWithTag("LOADING") );

		stateManager.PushState(gameStates.actionPhase);
	}

	/// <summary>
	/// Another level selection is loaded.
	/// </summary>
	public void BackToMenu() {
		StartCoroutine( BackToMenuRoutine() );
	}

	/// <summary>
	/// Backs to menu routine.
	/// </summary>
	/// <returns>The to menu routine.</returns>
	private IEnumerator BackToMenuRoutine() {
				
		stateManager.PushState( gameStates.loading );
		
		Application.LoadLevel("Loading");
		yield return null;
		
		float loadingTime = 0.0f;
		bool adPopExpected = false;
		if (interstitialPending) {
			adPopExpected = true;
			do {
				loadingTime += Time.deltaTime;
				yield return null;
			} while (loadingTime < 3 && interstitialPending); // 3 secs min for pop
		}
		
		AsyncOperation asyncOperation = Application.LoadLevelAdditiveAsync("MainMenu");
		
		// loading the main map of the game
		do {
			loadingTime += Time.deltaTime;
			yield return null;
		} while (!asyncOperation.isDone);
		
		DestroyImmediate( GameObject.FindGameObjectWithTag("LOADING") );

		stateManager.SetState( gameStates.initial );
		Instantiate(prefabs.windowLevelSelection);
	}

	/// <summary>
	/// Increments the level.
	/// </summary>
	public void IncrementLevel() {
		currentLevelIndex += 1;
		if(currentLevelIndex > PlayerInfo.currentUnlockedLevel) {
			PlayerInfo.currentUnlockedLevel = currentLevelIndex;
			PlayerInfo.SaveValues();
		}
	}

	public bool isPreCloseOpen()
	{
		return preCloseStatus;
	}

	public void setPreClose( bool state )
	{
		preCloseStatus = state;
	}

	public bool isInterstitialPending()
	{
		return interstitialPending;
	}
	
	public void setInterstitialPending( bool state )
	{
		interstitialPending = state;
	}
	
	/// <summary>
	/// Gets the index of the current camera.
	/// </summary>
	/// <returns>The current camera index.</returns>
	public int GetCurrentCameraIndex() {
		return currentCameraIndex;
	}
	
	/// <summary>
	/// Sets the index of the current camera.
	/// </summary>
	/// <param name="index">Index.</param>
	public void SetCurrentCameraIndex(int index) {
		currentCameraIndex = index;
	}
	
	/// <summary>
	/// Gets the index of the vehicle current color.
	/// </summary>
	/// <returns>The vehicle current color.</returns>
	public int GetVehicleCurrentColor() {
		return currentColorIndex;
	}
	
	/// <summary>
	/// Sets the index of the vehicle current color.
	/// </summary>
	/// <param name="colorIndex">Color index.</param>
	public void SetVehicleCurrentColor(int colorIndex) {
		currentColorIndex = colorIndex;
	}
	
	/// <summary>
	/// Gets the current time.
	/// </summary>
	/// <returns>The current time.</returns>
	public float GetCurrentTime() {
		return currentTime;
	}
	
	/// <summary>
	/// Sets the new current time.
	/// </summary>
	/// <param name="newTime">New time.</param>
	public void SetCurrentTime(float newTime) {
		currentTime = newTime;
	}

	/// <summary>
	/// Counts one more defeat.
	/// </summary>
	public void IncDefeatCount() {
		defeatCrashAmount += 1;
	}
	
	/// <summary>
	/// Checks whether an interstitial is due after this defeat.
	/// </summary>
	/// <returns><c>true</c>, if the interstitial should be shown, <c>false</c> otherwise.</returns>
	public bool ShowDefeatInterstitial() {
		if ((defeatCrashAmount % defeatInterstitialAmount) == 0) {
			return true;
		} else
			return false;
	}
}
