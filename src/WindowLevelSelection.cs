/*
 * When at most level 1 is unlocked and skipping is allowed, loads level 1 directly and destroys
 * the parent window.
 */
using UnityEngine;

public class WindowLevelSelection : Window
{

	public GameObject parentWindow;

	void Start ()
	{
		if (PlayerInfo.currentUnlockedLevel <= 1 && Singleton<GameManager>.Instance.allowLevelSelectSkip) {
			Singleton<GameManager>.Instance.LoadLevel (1);
			Destroy (parentWindow);
		}
	}
	
	void OnDestroy ()
	{
	}
}
