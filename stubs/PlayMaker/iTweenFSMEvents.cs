// Stand-in for PlayMaker (HutongGames.PlayMaker.Actions): iTweenFSMEvents, receives a tween's start/complete messages for its iTweenFsmAction.
using UnityEngine;

namespace HutongGames.PlayMaker.Actions {
	public class iTweenFSMEvents : MonoBehaviour {
		public static int itweenIDCount;
		public int itweenID;
		public iTweenFsmAction itweenFSMAction;
		public bool islooping;

		void iTweenOnStart(int aniTweenID) {
			if (itweenID == aniTweenID) itweenFSMAction.Fsm.Event(itweenFSMAction.startEvent);
		}

		void iTweenOnComplete(int aniTweenID) {
			if (itweenID != aniTweenID || (islooping && itweenFSMAction.loopDontFinish.Value)) return;
			itweenFSMAction.Finish();
			itweenFSMAction.Fsm.Event(itweenFSMAction.finishEvent);
		}
	}
}
