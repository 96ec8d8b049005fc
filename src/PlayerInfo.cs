/*
 * Holds player progress and settings as statics that are mirrored in PlayerPrefs. Init loads them,
 * and SaveValues writes them back, storing booleans as the ints 1 and 0.
 */
using UnityEngine;

public static class PlayerInfo
{
	private const string CURRENT_PLAY_KEY 			= "CurrentPlay";
	public static int currentPlay					= 0;

	private const string CURRENT_UNLOCKED_LEVEL_KEY = "CurrentUnlockedLevel";
	public static int currentUnlockedLevel			= 1;

	private const string SOUND_ON_KEY				= "SoundOn";
	public static bool soundOn						= true;

	private const string RATE_ME_KEY				= "RateMe";
	public static bool rateMeShown					= false;

	public static void Init()
	{
		GetSavedValued();
	}

	private static void GetSavedValued()
	{
		// Missing keys fall back to level 1, play count 0, sound on, and the rate-me prompt not
		// yet shown.
		currentUnlockedLevel	= PlayerPrefs.GetInt(CURRENT_UNLOCKED_LEVEL_KEY, 1);
		currentPlay				= PlayerPrefs.GetInt(CURRENT_PLAY_KEY, 0);
		// Any stored value other than 1 reads as false.
		soundOn					= (PlayerPrefs.GetInt(SOUND_ON_KEY, 1) == 1 ? true : false);
		rateMeShown				= (PlayerPrefs.GetInt(RATE_ME_KEY, 0) == 1 ? true : false);
	}

	public static void SaveValues()
	{
		PlayerPrefs.SetInt(CURRENT_UNLOCKED_LEVEL_KEY, currentUnlockedLevel);
		PlayerPrefs.SetInt(CURRENT_PLAY_KEY, currentPlay);

		if(soundOn)
		{
			PlayerPrefs.SetInt(SOUND_ON_KEY, 1);
		}
		else
		{
			PlayerPrefs.SetInt(SOUND_ON_KEY, 0);
		}

		if(rateMeShown)
		{
			PlayerPrefs.SetInt(RATE_ME_KEY, 1);
		}
		else
		{
			PlayerPrefs.SetInt(RATE_ME_KEY, 0);
		}
	}
}
