/*
 * At Start, fires ifFull for the paid app type and ifLite for the free one; any other type fires
 * neither.
 */
using UnityEngine;
using UnityEngine.Events;

public class ToDoIfFullLite : MonoBehaviour {

	public UnityEvent ifFull;
	public UnityEvent ifLite;

	void Start () {
		if(AppSettings.instance.appInfo.activeAppType == MageAppType.paid) {
			ifFull.Invoke();
		}
		if(AppSettings.instance.appInfo.activeAppType == MageAppType.free) {
			ifLite.Invoke();
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
