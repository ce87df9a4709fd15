// Stand-in for PlayMaker (HutongGames.PlayMaker): FsmVariables, the named variables of an FSM and the global ones.
using System;
using System.Collections.Generic;

namespace HutongGames.PlayMaker {
	[Serializable]
	public class FsmVariables {
		public static FsmVariables GlobalVariables = new FsmVariables();
		public List<NamedVariable> variables = new List<NamedVariable>();

		// Host side: adds a variable (give it a Name) and returns it.
		public T Add<T>(T variable) where T : NamedVariable {
			variables.Add(variable);
			return variable;
		}

		public NamedVariable Find(string name, Type type) {
			return variables.Find(v => v.Name == name && type.IsInstanceOfType(v));
		}

		public FsmInt FindFsmInt(string name) { return (FsmInt)Find(name, typeof(FsmInt)); }
		public FsmString FindFsmString(string name) { return (FsmString)Find(name, typeof(FsmString)); }
		public FsmArray FindFsmArray(string name) { return (FsmArray)Find(name, typeof(FsmArray)); }
		public FsmVector3 GetFsmVector3(string name) { return (FsmVector3)Find(name, typeof(FsmVector3)); }
	}
}
