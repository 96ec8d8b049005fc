/*
 * On click, reloads the level at the current level index.
 */
using UnityEngine;

public class ButtonRetry : MonoBehaviour
{

	void OnClick ()
	{
		Singleton<GameManager>.Instance.LoadLevel (Singleton<GameManager>.Instance.currentLevelIndex);
	}
}
