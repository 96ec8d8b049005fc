/*
 * Shows the lock sprite when this button's level index exceeds the unlocked level; a click loads
 * the level and closes the window only when it is unlocked.
 */
using UnityEngine;

public class ButtonPlay : MonoBehaviour
{
	
	public GameObject parentWindow;
	public int levelIndex;
	public GameObject lockedSprite;
	
	void Start ()
	{
		
		if (PlayerInfo.currentUnlockedLevel < levelIndex) {
			lockedSprite.SetActiveRecursively (true);
		} else {
			lockedSprite.SetActiveRecursively (false);
		}
	}
	
	void OnClick ()
	{
		if (PlayerInfo.currentUnlockedLevel >= levelIndex) {
			Singleton<GameManager>.Instance.LoadLevel (levelIndex);
			Destroy (parentWindow);
		}
	}
}
