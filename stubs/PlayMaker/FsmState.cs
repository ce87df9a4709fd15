// Stand-in for PlayMaker (HutongGames.PlayMaker): FsmState, a named state with its actions and its transitions (event name -> state name).
using System;
using System.Collections.Generic;

namespace HutongGames.PlayMaker {
	[Serializable]
	public class FsmState {
		public string Name;
		public List<FsmStateAction> Actions = new List<FsmStateAction>();
		public Dictionary<string, string> Transitions = new Dictionary<string, string>();
	}
}
