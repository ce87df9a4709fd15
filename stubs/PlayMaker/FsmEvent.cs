// Stand-in for PlayMaker (HutongGames.PlayMaker): FsmEvent, an event known by its name.
using System;

namespace HutongGames.PlayMaker {
	[Serializable]
	public class FsmEvent {
		public string Name;

		public FsmEvent() { }
		public FsmEvent(string name) { Name = name; }
	}
}
