// Stand-in for PlayMaker (HutongGames.PlayMaker): FsmStateAction, the base of every action and its lifecycle hooks.
using System;
using UnityEngine;

namespace HutongGames.PlayMaker {
	[Serializable]
	public abstract class FsmStateAction {
		[NonSerialized] Fsm fsm;

		public Fsm Fsm { get { return fsm; } internal set { fsm = value; } }
		public GameObject Owner { get { return fsm != null ? fsm.GameObject : null; } }
		public bool Finished { get; internal set; }

		public virtual void Reset() { }
		public virtual void OnPreprocess() { }
		public virtual void OnEnter() { }
		public virtual void OnUpdate() { }
		public virtual void OnLateUpdate() { }
		public virtual void OnExit() { }
		public virtual void OnDrawActionGizmos() { }

		public void Finish() {
			Finished = true;
		}
	}
}
