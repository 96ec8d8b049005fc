/*
 * Game states that GameManager drives through a stack-based StateManager, calling the current
 * state's Update every frame. Loading is pushed during scene loads, ActionPhase while driving, and
 * Victory, Defeat and Pause freeze Time.timeScale until they are exited. The states share the
 * interstitial flag on GameManager: Victory and Defeat raise it, and Loading shows the advert once
 * it is ready and lowers the flag. Lowering the flag also ends the waits in GameManager's loading
 * coroutines.
 */
using System.Collections.Generic;
using UnityEngine;

public class ActionPhase : IGameState
{
	//===============================================================
	//=================== Constructors ==============================
	//===============================================================
	
	public ActionPhase()
	{
		
	}
	
	//===============================================================
	//=================== Public Methods ============================
	//===============================================================
	
	public void Initialize( int index )
	{
		
	}
	
	//===============================================================
	//=================== IGameState methods ========================
	//===============================================================
	
	public void OnEnter()
	{
		// Restores normal time, since Victory, Defeat and Pause set timeScale to 0. This runs
		// again whenever a state above ActionPhase is popped, because PopState re-enters the state
		// beneath.
		Time.timeScale = 1.0f;
		Analytics.Instance.AnalyticsLogEvent("Play level " + GameManager.Instance.currentLevelIndex);
	}
	
	public void OnExit()
	{
		
	}
	
	public void Update()
	{
		// MoveTowards counts down by frame time and stops at exactly 0, so GameManager.Update's
		// test gameTimer == 0 can trigger the defeat. For example, 300 seconds at 60 frames per
		// second runs out after 18000 frames.
		GameManager.Instance.gameTimer = Mathf.MoveTowards(GameManager.Instance.gameTimer, 0, Time.deltaTime);
	}
}

public class Victory : IGameState
{
	//===============================================================
	//=================== Constructors ==============================
	//===============================================================
	
	public Victory()
	{
		
	}
	
	//===============================================================
	//=================== Public Methods ============================
	//===============================================================
	
	public void Initialize( int index )
	{
		
	}

	//===============================================================
	//=================== IGameState methods ========================
	//===============================================================
	
	public void OnEnter()
	{
		Analytics.Instance.AnalyticsLogEvent("Victory level " + (GameManager.Instance.currentLevelIndex - 1));
		Time.timeScale = 0.0f;
		GameObject result;
		// Level indices up to 21 open the normal victory window, and any higher index opens the
		// end-game window.
		if (GameManager.Instance.currentLevelIndex <= 21) {
			result = Object.Instantiate(GameManager.Instance.prefabs.windowVictory) as GameObject;
		} else {
			result = Object.Instantiate(GameManager.Instance.prefabs.windowEndGame) as GameObject;
		}
		SoundManager.Instance.StopLoopedSound();
		// Requests an interstitial only when none is already pending. The flag is set even when
		// offline, which leaves Loading to show the advert on the next scene load.
		if (GameManager.Instance.isInterstitialPending() == false) {
			if (ConnectionMGR.HasInternet) {
				AdmobAdListener.DisplayAdvert();
			}
			GameManager.Instance.setInterstitialPending(true);
		}
	}	
	
	public void OnExit()
	{
		Time.timeScale = 1.0f;
	}
	
	public void Update()
	{

	}
}

public class Defeat : IGameState
{
	//===============================================================
	//=================== Constructors ==============================
	//===============================================================
	
	public Defeat()
	{
		
	}

	//===============================================================
	//=================== Public Methods ============================
	//===============================================================
	
	public void Initialize( int attackIndex )
	{
		
	}

	//===============================================================
	//=================== IGameState methods ========================
	//===============================================================
	
	public void OnEnter()
	{
		Time.timeScale = 0.0f;
		Object.Instantiate(GameManager.Instance.prefabs.windowFailure);
		// The count is raised before the check. With defeatInterstitialAmount 3, the third defeat
		// gives 3 % 3 == 0 and qualifies, then the sixth, and so on.
		GameManager.Instance.IncDefeatCount();
		if (GameManager.Instance.ShowDefeatInterstitial() && GameManager.Instance.isInterstitialPending() == false ) {
			if (ConnectionMGR.HasInternet) {
				AdmobAdListener.DisplayAdvert();
			}
			GameManager.Instance.setInterstitialPending(true);
		}
	}	
	
	public void OnExit()
	{
		Time.timeScale = 1.0f;
	}
	
	public void Update()
	{	
		
	}
}

public class Initial : IGameState
{
	//===============================================================
	//=================== Constructors ==============================
	//===============================================================
	
	public Initial()
	{
		
	}

	//===============================================================
	//=================== Public Methods ============================
	//===============================================================
	
	public void Initialize( int index )
	{
		
	}

	//===============================================================
	//=================== IGameState methods ========================
	//===============================================================
	
	public void OnEnter()
	{
		
	}
	
	public void OnExit()
	{
		
	}
	
	public void Update()
	{
		
	}
}

public class Loading : IGameState
{
	//===============================================================
	//=================== Constructors ==============================
	//===============================================================
	
	public Loading()
	{
		
	}

	//===============================================================
	//=================== Public Methods ============================
	//===============================================================
	
	public void Initialize( int index )
	{
		
	}

	//===============================================================
	//=================== IGameState methods ========================
	//===============================================================
	
	public void OnEnter()
	{
		// Shows a pending interstitial as soon as the advert is ready. Clearing the flag ends the
		// wait of up to three seconds in GameManager's loading coroutines, whether or not an
		// advert was shown.
		if (GameManager.Instance.isInterstitialPending() && AdmobAdListener._advertIsReady) {
			if (ConnectionMGR.HasInternet) {
				AdmobAdListener.DisplayAdvert();
			}
			GameManager.Instance.setInterstitialPending(false);
		}
	}
	
	public void OnExit()
	{
		
	}
	
	public void Update()
	{
		// Repeats the OnEnter check on every frame, because the advert may become ready only after
		// Loading was entered.
		if (GameManager.Instance.isInterstitialPending() && AdmobAdListener._advertIsReady) {
			if (ConnectionMGR.HasInternet) {
				AdmobAdListener.DisplayAdvert();
			}
			GameManager.Instance.setInterstitialPending(false);
		}
	}
}

public class Pause : IGameState
{
	//===============================================================
	//=================== Constructors ==============================
	//===============================================================
	
	public Pause()
	{
		
	}

	//===============================================================
	//=================== Public Methods ============================
	//===============================================================
	
	public void Initialize( int index )
	{
		
	}
	//===============================================================
	//=================== IGameState methods ========================
	//===============================================================
	
	public void OnEnter()
	{
		// Freezes every time-scaled timer, including ActionPhase's gameTimer countdown, until the
		// state is exited.
		Time.timeScale = 0.0f;
	}
	
	public void OnExit()
	{
		Time.timeScale = 1.0f;
	}
	
	public void Update()
	{
		
	}
}

/// <summary>
/// Keeps a stack of states whose top is currentState. Pushing calls OnExit on the old top but keeps
/// it on the stack. Popping exits the top and calls OnEnter again on the state beneath.
/// </summary>
public class StateManager
{
	private IGameState currentState;
	private Stack<IGameState> stateStack = new Stack<IGameState>();
	
	public StateManager()
	{
		
	}
	
	public void PushState( IGameState newState )
	{	
		if (currentState != null) {
			currentState.OnExit();
		}
		stateStack.Push(newState);
		currentState = newState;
		currentState.OnEnter();
	}
	
	public IGameState PopState()
	{
		currentState.OnExit();
        stateStack.Pop();
		if (stateStack.Count <= 0) {
			Debug.Log("popping state:  " + currentState.ToString());
		}
		// The state beneath is re-entered, so its OnEnter side effects, such as timeScale resets
		// and analytics events, run again each time play returns to it.
		currentState = stateStack.Peek();
		
		if (currentState != null) {
			currentState.OnEnter();
		}
		
		return currentState;
	}
	
	public void SetState( IGameState newState )
	{
		if (currentState != null) {
			currentState.OnExit();
		}
		
		// Discards the whole history and calls OnExit on each popped state, so afterwards the
		// stack holds only newState.
		while (stateStack.Count > 0) {
			currentState = stateStack.Pop();
			currentState.OnExit();
		}
		currentState = newState;
		stateStack.Push (currentState);
		currentState.OnEnter();
	}
	
	public IGameState GetCurrentState()
	{
		return currentState;
	}
	
	/// <summary>
	/// Returns the live stack rather than a copy, so a caller's pushes or pops change the manager's
	/// own history.
	/// </summary>
	public Stack<IGameState> GetStateStack()
	{
		return stateStack;
	}
}
