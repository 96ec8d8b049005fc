/*
 * Loads the level at the current level index while that index is below 21, otherwise returns to
 * the menu.
 */
using UnityEngine;

public class ButtonNextLevel : MonoBehaviour
{
	
	void OnClick ()
	{
		if (Singleton<GameManager>.Instance.currentLevelIndex < 21) {
			Singleton<GameManager>.Instance.LoadLevel (Singleton<GameManager>.Instance.currentLevelIndex);
		} else {
			Singleton<GameManager>.Instance.BackToMenu ();
		}
	}
}
