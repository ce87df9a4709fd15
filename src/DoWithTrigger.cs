using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Runs Do once in the LateUpdate after Trigger is set, for example from an animation, and then
/// resets it.
/// </summary>
public class DoWithTrigger : MonoBehaviour
{
	public bool Trigger;
	public UnityEvent Do;


	void LateUpdate ()
	{
		if(Trigger)
		{
			if(Do != null)
				Do.Invoke();
			
			Trigger = false;
			return;
		}
	}
}
