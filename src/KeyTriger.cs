/*
 * Invokes Events on each frame in which Key is released.
 */
using UnityEngine;
using UnityEngine.Events;

public class KeyTriger : MonoBehaviour 
{

	public KeyCode Key;
	public UnityEvent Events;
	
		
	void Update ()
	{
		if(Input.GetKeyUp(Key))
			Events.Invoke();
	}
}
