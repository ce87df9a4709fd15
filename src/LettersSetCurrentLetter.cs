/*
 * At Awake, parses its GameObject's name as an integer; Set writes that number into the PlayMaker
 * global int called Name, if one exists.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class LettersSetCurrentLetter : MonoBehaviour
{
	public int Value;
	public string Name = "CurrentLetter";
	
	void Awake ()
	{
		// The name must be an integer such as "7"; otherwise Convert.ToInt32 throws.
		Value = System.Convert.ToInt32(gameObject.name);
	}
	
	
	public void Set ()
	{
		FsmInt globalInt = FsmVariables.GlobalVariables.FindFsmInt(Name);
		
		if(globalInt != null)
			globalInt.Value = Value;
	}
}
