/*
 * Shows gameTimer as minutes:seconds each frame, truncating both parts; for example, 125.7 shows
 * 2:05.
 */
using UnityEngine;

public class TimerText : MonoBehaviour
{
	
	private UILabel label;

	
	// Use this for initialization
	void Start ()
	{
		label = GetComponent<UILabel>();
	}
	
	void Update ()
	{
		string text = string.Format("{0}:{1:00}", (int)Singleton<GameManager>.Instance.gameTimer/60, (int)Singleton<GameManager>.Instance.gameTimer%60);
		label.text = text;
	}
}
