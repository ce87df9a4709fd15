/*
 * Keeps its GameObject on ESCController's Escape stack while enabled; iAdded stops duplicate
 * entries. Setting dont_activete_at_start leaves the adding to an explicit AddSelfToEscSeq call.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ESCItem : MonoBehaviour
{
	public UnityEvent CloseEvent;
	public bool iAdded;
	public bool dont_activete_at_start;
	public bool deactivate_at_disable;
	
	
	public void AddSelfToEscSeq ()
	{
		if(iAdded)
			return;

		GlobalSingletonBehaviour<ESCController>.instance.AddEscWaiting(gameObject);
		iAdded = true;
	}


	void OnEnable ()
	{
		if(dont_activete_at_start)
			return;
		
		AddSelfToEscSeq();
	}

	
	void OnDisable ()
	{
    if(!iAdded)
			return;

		GlobalSingletonBehaviour<ESCController>.instance.ClearEscWaiting(gameObject);
		iAdded = false;
	}
	
	
	/// <summary>
	/// When active, it invokes CloseEvent and then removes itself, unless deactivate_at_disable is
	/// set, in which case OnDisable does the removal. An inactive object is removed directly.
	/// </summary>
	public void DoEsc ()
	{
		if(gameObject.activeSelf)
		{

			if(CloseEvent != null)
				CloseEvent.Invoke();

			if(deactivate_at_disable)
				return;
			
			GlobalSingletonBehaviour<ESCController>.instance.ClearEscWaiting(gameObject);
		    
			iAdded = false;
         return;
		}
		else
		{
			Debug.Log("go is not active now");
		}


		GlobalSingletonBehaviour<ESCController>.instance.ClearEscWaiting(gameObject);
    iAdded = false;

	}
}
