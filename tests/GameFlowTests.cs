/*
 * Drives the game's flow end to end through the simulated engine: each test sets PlayerPrefs or
 * statics first, calls Boot, which runs five seconds so the main menu is up, then taps buttons by
 * object name and advances time with Host.Run. Results are read from PlayerPrefs, game statics,
 * the current state's type, windows found by their "(Clone)" names and the captured console log.
 * Host.Run calls are needed wherever a window opens or a level loads, because those only appear
 * after frames pass.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Boot, level selection, loading, victory, defeat, menu, progress, the back key, states and windows.
/// </summary>
public class GameFlowTests : Scene
{
	[Fact]
	public void BootCountsThePlayAppliesSoundAndOpensTheMainMenu()
	{
		Boot();
		Assert.Contains("[Ads] Init", Log);
		// A fresh start has no stored count, so the boot raises it to 1 and saves it.
		Assert.Equal(1, PlayerPrefs.GetInt("CurrentPlay"));
		Assert.Equal(1f, NGUITools.soundVolume);
		Assert.Null(GameObject.FindGameObjectWithTag("LOADING"));
		Assert.NotNull(GameObject.FindGameObjectWithTag("ROTATING"));
		Assert.Equal("UIROOT", Find("WindowMainMenu(Clone)").transform.parent.tag);
		Assert.IsType<Initial>(State);
	}

	[Fact]
	public void BootWrapsTheFifthPlayAndReadsSoundAndControlType()
	{
		// A stored 4 must come back as 1 rather than 5, and zeros for SoundOn and ctrtype give
		// silence and the accelerometer.
		PlayerPrefs.SetInt("CurrentPlay", 4);
		PlayerPrefs.SetInt("SoundOn", 0);
		PlayerPrefs.SetInt("ctrtype", 0);
		Boot();
		Assert.Equal(1, PlayerInfo.currentPlay);
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal(0f, Game.soundVolume);
		Assert.Equal("accelerometer", GameManager.controlType);
		Assert.Null(Find("PopupRateMe(Clone)"));
	}

	[Fact]
	public void TheFourthStartOpensTheRateMePopupOnce()
	{
		// A stored 3 makes this boot the fourth start.
		PlayerPrefs.SetInt("CurrentPlay", 3);
		Boot();
		Assert.NotNull(Find("PopupRateMe(Clone)"));
		Assert.Equal(1, PlayerPrefs.GetInt("RateMe"));
		Host.Reset();
		// Both keys are set again after Host.Reset, so the second boot sees the same fourth start
		// but with RateMe already recorded, and no popup opens.
		PlayerPrefs.SetInt("CurrentPlay", 3);
		PlayerPrefs.SetInt("RateMe", 1);
		Boot();
		Assert.Null(Find("PopupRateMe(Clone)"));
	}

	[Fact]
	public void LevelSelectionLocksLevelsAboveTheUnlockedOneAndLoadsAnUnlockedOne()
	{
		PlayerPrefs.SetInt("CurrentUnlockedLevel", 3);
		Boot();
		Tap("ButtonPlay");
		Host.Run(0.1f);
		Assert.False(Find("Level03").transform.FindChild("Lock").gameObject.activeSelf);
		Assert.True(Find("Level04").transform.FindChild("Lock").gameObject.activeSelf);
		// Tapping the locked Level04 must not start a load: after Back the state is still Initial.
		Tap("Level04");
		Tap("ButtonBack");
		Host.Run(0.1f);
		Assert.IsType<Initial>(State);
		Assert.Null(Find("WindowLevelSelection(Clone)"));
		Tap("ButtonPlay");
		Host.Run(0.1f);
		Tap("Level03");
		// Four seconds covers the loading state before ActionPhase begins.
		Host.Run(4f);
		Assert.Equal(3, Game.currentLevelIndex);
		Assert.IsType<ActionPhase>(State);
	}

	[Fact]
	public void AFirstPlayGoesStraightToLevelOneWithCountersReset()
	{
		Boot();
		// Setting a nonzero crash count first shows that starting play resets it to 0.
		Game.carsCrashed = 5;
		Tap("ButtonPlay");
		Host.Run(4f);
		Assert.IsType<ActionPhase>(State);
		Assert.Equal(1, Game.currentLevelIndex);
		Assert.Equal(0, Game.carsCrashed);
		Assert.False(GameObject.FindGameObjectWithTag("VEHICLE").rigidbody.isKinematic);
		Assert.NotNull(Find("HUD"));
		Assert.Equal(1f, Time.timeScale);
		Assert.Contains("[Analytics] Play level 1", Log);
	}

	[Fact]
	public void VictoryOpensItsWindowStopsTheLoopAndNextLevelLoadsTheNext()
	{
		Boot();
		Play(1);
		// A running loop lets the test see victory stop it.
		SoundManager.Instance.PlayLoopedSound("Engine", 1f);
		// Clearing the flag shows that the victory push itself sets it.
		Game.setInterstitialPending(false);
		// The level is raised before victory, as a win does it.
		Game.IncrementLevel();
		Game.stateManager.PushState(Game.gameStates.victory);
		Assert.NotNull(Find("WindowVictory(Clone)"));
		Assert.False(SoundManager.Instance.GetComponent<AudioSource>().isPlaying);
		Assert.True(Game.isInterstitialPending());
		Assert.Equal(0f, Time.timeScale);
		Tap("ButtonNextLevel");
		Host.Run(4f);
		Assert.Equal(2, Game.currentLevelIndex);
		Assert.IsType<ActionPhase>(State);
	}

	[Fact]
	public void FromLevelTwentyOneNextLevelGoesToTheMenuAndPastItTheGameEnds()
	{
		Boot();
		// Playing 20 and incrementing gives 21, where Next returns to the rotating menu; one more
		// increment makes victory open WindowEndGame instead of WindowVictory.
		Play(20);
		Game.IncrementLevel();
		Game.stateManager.PushState(Game.gameStates.victory);
		Tap("ButtonNextLevel");
		Host.Run(4f);
		Assert.NotNull(GameObject.FindGameObjectWithTag("ROTATING"));
		Game.IncrementLevel();
		Game.stateManager.PushState(Game.gameStates.victory);
		Assert.NotNull(Find("WindowEndGame(Clone)"));
		Assert.Null(Find("WindowVictory(Clone)"));
	}

	[Fact]
	public void TimeRunningOutOpensFailureAndRetryReplaysTheLevel()
	{
		Boot();
		Play(2);
		// Half a second left, run for two: the timer stops at 0 and exactly one failure window
		// opens, not one per frame.
		Game.gameTimer = 0.5f;
		Host.Run(2f);
		Assert.Equal(0f, Game.gameTimer);
		Assert.Single(Host.Objects(), go => go.name == "WindowFailure(Clone)");
		Assert.Equal(1, Game.defeatCrashAmount);
		Tap("ButtonRetry");
		Host.Run(4f);
		Assert.Equal(2, Game.currentLevelIndex);
		Assert.IsType<ActionPhase>(State);
		// Retry restarts the timer near 300; the range allows for frames that run after the
		// reload.
		Assert.InRange(Game.gameTimer, 299f, 300f);
		Assert.Null(Find("WindowFailure(Clone)"));
	}

	[Fact]
	public void EveryThirdDefeatAsksForAnInterstitial()
	{
		Boot();
		// The flag is cleared before each defeat, so only the third push can set it.
		for (int defeat = 1; defeat <= 3; defeat++) {
			Game.setInterstitialPending(false);
			Game.stateManager.PushState(Game.gameStates.defeat);
			Assert.Equal(defeat == 3, Game.isInterstitialPending());
		}
	}

	[Fact]
	public void BackToMenuStopsTheLoopAndOpensLevelSelectionInTheMenu()
	{
		Boot();
		Play(1);
		SoundManager.Instance.PlayLoopedSound("Engine", 1f);
		// With the timer at 0, one frame opens the failure window that holds ButtonMenu.
		Game.gameTimer = 0;
		Host.Run(0.02f);
		Tap("ButtonMenu");
		// Checked before any further frame, so the loop must stop on the tap itself.
		Assert.False(SoundManager.Instance.GetComponent<AudioSource>().isPlaying);
		Host.Run(4f);
		Assert.IsType<Initial>(State);
		Assert.Null(Find("WindowFailure(Clone)"));
		Assert.NotNull(GameObject.FindGameObjectWithTag("ROTATING"));
		Assert.NotNull(Find("WindowLevelSelection(Clone)"));
	}

	[Fact]
	public void AnUnlockedLevelIsSavedAndTheNextStartBeginsThere()
	{
		// A temporary file backs PlayerPrefs, so the unlocked level survives Host.Reset and is
		// read back at the second boot.
		string file = Path.GetTempFileName();
		PlayerPrefs.Open(file);
		Boot();
		Play(1);
		Game.IncrementLevel();
		Assert.Equal(2, PlayerInfo.currentUnlockedLevel);
		Host.Reset();
		PlayerPrefs.Open(file);
		Boot();
		File.Delete(file);
		Assert.Equal(2, Game.currentLevelIndex);
	}

	[Fact]
	public void EscapeOpensPreCloseWithTimeFrozenAndEscapeAgainResumes()
	{
		Boot();
		Host.Key("Escape", true);
		Host.Run(0.1f);
		Assert.NotNull(Find("WindowPreClose(Clone)"));
		Assert.Equal(0f, Time.timeScale);
		Assert.Contains("[Ads] HideBannerAd", Log);
		// The key is released before the next press, so the second Escape counts as its own press.
		Host.Key("Escape", false);
		Host.Key("Escape", true);
		Host.Run(0.1f);
		Assert.Null(Find("WindowPreClose(Clone)"));
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Game.isPreCloseOpen());
	}

	[Fact]
	public void PreCloseResumesOnNextOrRateAndQuitsOnClose()
	{
		Boot();
		Host.Key("Escape", true);
		Host.Run(0.1f);
		Tap("ButtonResume");
		Host.Run(0.1f);
		Assert.Null(Find("WindowPreClose(Clone)"));
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Game.isPreCloseOpen());
		Host.Key("Escape", false);
		Host.Key("Escape", true);
		Host.Run(0.1f);
		Tap("ButtonRate");
		Assert.Contains("Application.OpenURL market://", Log);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Game.isPreCloseOpen());
		Host.Key("Escape", false);
		Host.Key("Escape", true);
		Host.Run(0.1f);
		Tap("ButtonQuit");
		Assert.True(Host.quit);
		Assert.Contains("[Analytics] Backpage button click, Yes (Quit)", Log);
	}

	[Fact]
	public void RateMeAsksOnceThenOpensTheStoreAndClosingAPopupLogsTheRefusal()
	{
		Boot();
		// The first Rate tap only shows ConfirmText; a second tap opens the store.
		Object.Instantiate(Game.prefabs.popUpRateMe);
		Host.Run(0.1f);
		Tap("ButtonRate");
		Assert.DoesNotContain("OpenURL", Log);
		Assert.NotNull(Find("ConfirmText"));
		Tap("ButtonRate");
		Assert.Contains("[Analytics] Rate Screen,Yes", Log);
		Assert.Contains("Application.OpenURL market://", Log);
		Object.Instantiate(Game.prefabs.popUpRateMe);
		Tap("ButtonClose");
		Host.Run(0.1f);
		Assert.Contains("[Analytics] Rate Screen, No", Log);
		Assert.Null(Find("PopupRateMe(Clone)"));
		// ButtonOpenLink on a bare object opens whatever link it holds.
		GameObject link = new GameObject("Link");
		link.AddComponent<ButtonOpenLink>().link = "https://example.com/more";
		Host.Tap(link);
		Assert.Contains("Application.OpenURL https://example.com/more", Log);
	}

	[Fact]
	public void StatesEnterAndExitAsTheyArePushedPoppedAndSet()
	{
		Boot();
		// A separate StateManager: pause freezes time, PopState returns ActionPhase and restores
		// time, and SetState replaces the stack, leaving one entry.
		StateManager states = new StateManager();
		states.PushState(Game.gameStates.actionPhase);
		states.PushState(Game.gameStates.pause);
		Assert.Equal(0f, Time.timeScale);
		Assert.IsType<ActionPhase>(states.PopState());
		Assert.Equal(1f, Time.timeScale);
		states.SetState(Game.gameStates.pause);
		Assert.Single(states.GetStateStack());
		Assert.Equal(0f, Time.timeScale);
	}

	[Fact]
	public void LoadingShowsAnInterstitialOnceOneIsReady()
	{
		Boot();
		Game.stateManager.PushState(Game.gameStates.loading);
		Host.Run(0.1f);
		Assert.True(Game.isInterstitialPending());
		// Loading marks an interstitial as pending; once the listener is ready, one frame later
		// the flag is cleared.
		AdmobAdListener._advertIsReady = true;
		Host.Run(0.02f);
		Assert.False(Game.isInterstitialPending());
	}

	[Fact]
	public void AWindowParentsItselfUnderUIRootKeepingItsScale()
	{
		Boot();
		// The root is scaled to 0.5 and the prefab to 2, and it is spawned at (5,5,5); the window
		// still ends up under UIROOT with local scale 2 at the world origin.
		GameObject.FindGameObjectWithTag("UIROOT").transform.localScale = Vector3.one * 0.5f;
		Game.prefabs.windowVictory.transform.localScale = Vector3.one * 2f;
		GameObject window = (GameObject)Object.Instantiate(Game.prefabs.windowVictory, Vector3.one * 5f, Quaternion.identity);
		Assert.Equal("UIROOT", window.transform.parent.tag);
		Assert.Equal(2f, window.transform.localScale.x);
		Assert.Equal(Vector3.zero, window.transform.position);
	}
}
