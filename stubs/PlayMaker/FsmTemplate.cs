// Stand-in for PlayMaker (HutongGames.PlayMaker): FsmTemplate, an asset holding an Fsm that PlayMakerFSM.SetFsmTemplate copies.
using UnityEngine;

namespace HutongGames.PlayMaker {
	public class FsmTemplate : ScriptableObject {
		public Fsm fsm = new Fsm();
	}
}
