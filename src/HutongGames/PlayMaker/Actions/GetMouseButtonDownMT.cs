/*
 * Polls InputMT.GetMouseButtonDown for one chosen button, or through its overload without an index
 * when AllButtons is chosen. It stores the answer in an optional bool and sends trueEvent or
 * falseEvent. Do runs once on entry and, when everyFrame is set, again on each update; otherwise
 * the action finishes after the first check.
 */
namespace HutongGames.PlayMaker.Actions
{
	[Tooltip("Return InputMT.GetMouseButtonDown() ")]
	[ActionCategory("InputMT")]
	public class GetMouseButtonDownMT : FsmStateAction
	{

		public enum button_mod
		{
			Left = 0, 	  Right = 1, 	Mid = 2, AllButtons = 4	}

		public GetMouseButtonDownMT.button_mod button = GetMouseButtonDownMT.button_mod.AllButtons;
		[UIHint(UIHint.Variable)]
		public FsmBool result;
		public FsmEvent trueEvent;
		public FsmEvent falseEvent;
		public bool everyFrame;
		private bool tmp_res;

		public GetMouseButtonDownMT()
		{
		}

		public override void Reset()
		{
			button = GetMouseButtonDownMT.button_mod.AllButtons;
			trueEvent = null;
			falseEvent = null;
			everyFrame = false;
			result = null;
		}

		// Code that runs on entering the state.
		public override void OnEnter()
		{
			this.Do();
			if (!this.everyFrame)
			{
				base.Finish();
			}
		}

		public override void OnUpdate()
		{
			this.Do();
		}

		private void Do()
		{
			if(button == button_mod.AllButtons)
			{
				tmp_res = UnityEngine.InputMT.GetMouseButtonDown();

				if(!result.IsNone) {result.Value = tmp_res;}
				// Exactly one of the two events is sent on each check, so with everyFrame on,
				// falseEvent goes out on every frame the call returns false.
				if(tmp_res) { Fsm.Event(trueEvent);} else { Fsm.Event(falseEvent);}
			}
			else
			{
				// The enum's number is passed as is, e.g. Right passes 1 and Mid passes 2.
				tmp_res = UnityEngine.InputMT.GetMouseButtonDown((int)button);

				if(!result.IsNone) {result.Value = tmp_res;}
				if(tmp_res) { Fsm.Event(trueEvent);} else { Fsm.Event(falseEvent);}
			}
		}
	}
}
