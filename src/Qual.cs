/*
 * Raises or lowers the quality level by one step, depending on inc, on each mouse press.
 */
using UnityEngine;

public class Qual : MonoBehaviour
{
	public bool inc = true;
	
	
	void OnMouseDown ()
	{
		if(inc)
			QualitySettings.IncreaseLevel();
		else
			QualitySettings.DecreaseLevel();
	}
}
