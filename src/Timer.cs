using UnityEngine;

public class Timer : MonoBehaviour {
	
	private UILabel myLabel;
	
	// Use this for initialization
	void Start () 
	{
		//change this objects text to the guage's value
		myLabel = GetComponent<UILabel>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Time advances by frame delta while this label exists; for example, 125.7 s shows TIME
		// 02:05.
		Singleton<GameManager>.Instance.SetCurrentTime( Singleton<GameManager>.Instance.GetCurrentTime() + Time.deltaTime );
		
		float minutes = Mathf.Floor(Singleton<GameManager>.Instance.GetCurrentTime()/60);
		float seconds = Mathf.Floor(Singleton<GameManager>.Instance.GetCurrentTime() % 60);
		string strMinutes = minutes.ToString("00");
		string strSeconds = seconds.ToString("00");
		
		myLabel.text = "TIME " + strMinutes + ":" +strSeconds;
	}
}
