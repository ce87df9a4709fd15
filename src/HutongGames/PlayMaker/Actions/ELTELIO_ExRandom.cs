/*
 * Draws a number from the shared ExRandom._this object into an FSM int, optionally calling Init
 * first, and finishes in the same frame.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[Tooltip("...")]
	[ActionCategory("ELTELIO")]
	public class ELTELIO_ExRandom : FsmStateAction
	{
		[ActionSection("Init")]
		[RequiredField]
		public bool doInit;
		public FsmInt min;
		public FsmInt max;
		[ActionSection("Resolt")]
		[UIHint(UIHint.Variable)]
		public FsmInt result;
		[ActionSection("Events")]
		public FsmEvent ifEmptyEvent;

		public override void Reset()
		{
			min = null;
			max = null;
			result = null;
			ifEmptyEvent = null;
		}

		// Code that runs on entering the state.
		public override void OnEnter()
		{
			if (doInit)
			{
				// Unset bounds fall back to 0 for min and 10 for max.
				ExRandom._this.Init(!min.IsNone ? min.Value : 0,
				                    !max.IsNone ? max.Value : 10);
			}
			
			// When result is None nothing is drawn, even after Init has run.
			if (result.IsNone) {Finish();return;}
			
			var drawn = ExRandom._this.Get();
			
			// A draw of -666 fires ifEmptyEvent and leaves result unchanged; any other value is
			// stored.
			if (drawn == -666)
			{
				if (ifEmptyEvent!=null)	Fsm.Event(ifEmptyEvent);
			}
			else
			{
				result.Value = drawn;
			}

			
			Finish();
		}
	}
	
}
