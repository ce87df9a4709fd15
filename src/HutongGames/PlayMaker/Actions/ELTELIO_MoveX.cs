using UnityEngine;
using System;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("ELTELIO")]
	[Tooltip(".")]
	public class ELTELIO_MoveX : FsmStateAction
	{
		[ActionSection("Game Objects")]
		public FsmOwnerDefault GO;

		[ActionSection("Params")]
		[Range(0.01f, 10000f)]
		public FsmFloat Speed;

		public FsmFloat Position;

		public FsmBool StopOnExit;

		public FsmEvent FinishEvent;

		private GameObject _go;
		private ELTELIO_MoveXscript mover;

		public override void Reset()
		{
			GO = null;
			Speed = null;
			Position = null;
		}

		// Code that runs on entering the state.
		public override void OnEnter()
		{
			
			_go = Fsm.GetOwnerDefaultTarget(GO);
			
			// A new ELTELIO_MoveXscript is added on every entry, so re-entering the state stacks
			// another mover on the same object.
			mover = _go.AddComponent<ELTELIO_MoveXscript>();
			mover.go = _go;
			mover.Position = Position.Value;
			mover.Speed = Speed.Value;
			
			
			
			if (FinishEvent != null) 
			{
				mover.FinishEvent = FinishEvent;                                    // Store the FsmEvent in the helper class (event to be sent)
				mover.EventTarget = Owner.GetComponent<PlayMakerFSM>();            // Tell the helper class which FSM to send the event to
			}
			
			mover.Begin ();
			
			// When not stopping on exit, the motion keeps running but the finish event is dropped
			// and the state ends at once.
			if (!StopOnExit.Value)
			{
				
				if (mover != null){
					mover.FinishEvent = null;
				}
				Finish();//if we arn't just to end at the end  - end now
			}
		}
		
		// Code that runs when exiting the state
		public override void OnExit()
		{
			
			// Only this branch halts the motion; otherwise the mover keeps running with its event
			// cleared so it cannot fire into a state already left.
			if (StopOnExit.Value)//if we whant to force stop motion
			{
				if (mover != null){
					mover.enabled = false;
					mover.Done();
				}
			}else{
				if (mover != null){
					mover.FinishEvent = null;
				}
			}
		}

	}
}
