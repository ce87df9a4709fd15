/*
 * Writes a string into the PlayMaker global variable called Name. The value is either the
 * inspector Value or a passed string. A name that is not found is ignored.
 */
using UnityEngine;

using HutongGames;
using HutongGames.PlayMaker;

public class SetPMGlobalString : MonoBehaviour {
	public string Name;
	public string Value;
	
	public void Set() {
		FsmString globalString = FsmVariables.GlobalVariables.FindFsmString(Name);
		if(globalString != null) globalString.Value = Value;
	}
	public void Set(string _value) {
		FsmString globalString = FsmVariables.GlobalVariables.FindFsmString(Name);
		if(globalString != null) globalString.Value = _value;
	}

}
