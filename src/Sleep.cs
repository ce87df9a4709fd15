/*
 * Keeps the screen awake and returns sleep control to the system after SleepTime seconds without
 * touches. Touches restart the countdown while CanSleep is on.
 */
using UnityEngine;

public class Sleep : MonoBehaviour {
	public int SleepTime = 180;
	public bool CanSleep = true;

	private bool _canSleep = true;
	private float TimeLeft;

	// Use this for initialization
	void Start () {
		_canSleep = CanSleep;
		if(_canSleep){
			TimeLeft = SleepTime;
		}
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}
    
	// Update is called once per frame
	void Update () {
		if(Input.touchCount > 0) {
			if(CanSleep) TimeLeft = SleepTime;
		}
		// A runtime change of CanSleep applies a timeout directly and skips the countdown for that
		// frame.
		if(_canSleep != CanSleep){
			_canSleep = CanSleep;
			if(_canSleep){
				Screen.sleepTimeout = SleepTime;
			} else {
				Screen.sleepTimeout = SleepTimeout.NeverSleep;
			}
		} else if(_canSleep && (TimeLeft > 0)){
			TimeLeft-=Time.deltaTime;
			if(TimeLeft <= 0){
				Screen.sleepTimeout = SleepTimeout.SystemSetting;
			}
		}
	}
}
