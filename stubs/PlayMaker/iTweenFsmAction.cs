// Stand-in for PlayMaker (HutongGames.PlayMaker.Actions): iTweenFsmAction, the base of actions that run an iTween on a target.
using UnityEngine;

namespace HutongGames.PlayMaker.Actions {
	public abstract class iTweenFsmAction : FsmStateAction {
		public FsmEvent startEvent;
		public FsmEvent finishEvent;
		public FsmBool realTime;
		public FsmBool stopOnExit;
		public FsmBool loopDontFinish;
		internal iTweenFSMEvents itweenEvents;
		protected string itweenType = "";
		protected int itweenID = -1;

		public override void Reset() {
			startEvent = null;
			finishEvent = null;
			realTime = new FsmBool { Value = false };
			stopOnExit = new FsmBool { Value = true };
			loopDontFinish = new FsmBool { Value = true };
			itweenType = "";
		}

		// Puts the events component on the target; the tween reports back to it with this action's id.
		protected void OnEnteriTween(FsmOwnerDefault anOwner) {
			GameObject go = Fsm.GetOwnerDefaultTarget(anOwner);
			if (go == null) return;
			itweenEvents = go.AddComponent<iTweenFSMEvents>();
			itweenEvents.itweenFSMAction = this;
			itweenID = ++iTweenFSMEvents.itweenIDCount;
			itweenEvents.itweenID = itweenID;
		}

		protected void IsLoop(bool aValue) {
			if (itweenEvents != null) itweenEvents.islooping = aValue;
		}

		protected void OnExitiTween(FsmOwnerDefault anOwner) {
			GameObject go = Fsm.GetOwnerDefaultTarget(anOwner);
			if (go == null) return;
			if (itweenEvents != null) Object.Destroy(itweenEvents);
			itweenEvents = null;
			if (stopOnExit.Value) iTween.Stop(go);
		}
	}
}
