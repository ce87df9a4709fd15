/*
 * Setting true restores the system sleep setting; setting false keeps the screen always on.
 */
using UnityEngine;

public class SetSleepTimeout : MonoBehaviour {
	
	public bool CanSleep {
		set {
			SetCanSleep(value);
		}		
	}
	public void SetCanSleep(bool _canSleep){
		if(_canSleep){
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
		} else {
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
		}	
	}
}
