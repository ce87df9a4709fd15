/*
 * At Start, fires isEnable or isDisable according to InfoUIViewLoader.Show.
 */
using UnityEngine;
using UnityEngine.Events;

public class InfoUIViewComponent : MonoBehaviour 
{
	public UnityEvent isEnable;
	public UnityEvent isDisable;

	void Start () 
	{
		if(InfoUIViewLoader.Show)
		{
			isEnable.Invoke();
		}
		else
		{
			isDisable.Invoke();
		}
	}
}
