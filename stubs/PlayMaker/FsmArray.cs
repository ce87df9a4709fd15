// Stand-in for PlayMaker (HutongGames.PlayMaker): FsmArray, an array variable of one element type.
using System;

namespace HutongGames.PlayMaker {
	[Serializable]
	public class FsmArray : NamedVariable {
		public VariableType ElementType;
		public object[] Values = new object[0];

		public int Length { get { return Values.Length; } }

		public object Get(int index) { return Values[index]; }
		public void Set(int index, object value) { Values[index] = value; }
		public void Resize(int newLength) { Array.Resize(ref Values, newLength); }
		public void SetType(VariableType type) { ElementType = type; }
	}
}
