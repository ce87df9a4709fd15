/*
 * At Awake, registers itself with ESCController as the last-resort Escape handler unless one is
 * already registered, and invokes DoWhenPressEsc when called. On destroy it unregisters only if it
 * is still the registered handler.
 */
using UnityEngine;
using UnityEngine.Events;

public class ESCDoWhenPresEsc : MonoBehaviour
{
	public UnityEvent DoWhenPressEsc;
	
	void Awake ()
	{
		if(GlobalSingletonBehaviour<ESCController>.instance.DoObject != null)
		{
			Debug.Log("ESC allready contain Events obj");
			return;
		}
		GlobalSingletonBehaviour<ESCController>.instance.DoObject = this;
	}

	public void TryDoEsc ()
	{
		if(DoWhenPressEsc != null)
			DoWhenPressEsc.Invoke();
	}


	void OnDestroy()
	{
		if(GlobalSingletonBehaviour<ESCController>.instance.DoObject == this)
			GlobalSingletonBehaviour<ESCController>.instance.DoObject = null;

		DestroyObject(this);
	}
}
