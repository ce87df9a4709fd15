/*
 * Checks InputMT.GetMouseButton for the selected button and writes the result to an optional bool
 * variable. It sends trueEvent when the call returns true and falseEvent otherwise. The check runs
 * in OnEnter and, only with everyFrame set, again in OnUpdate until the state exits; without
 * everyFrame the action finishes right away.
 */
namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("InputMT")]
	[Tooltip("Return InputMT.GetMouseButton() ")]
	public class GetMouseButtonMT : FsmStateAction
	{

		public enum button_mod
		{
			Left = 0, 	  Right = 1, 	Mid = 2, 		AllButtons = 4		}

		/// <summary>
		/// AllButtons uses the overload without an index. Other values are cast to their enum
		/// number, e.g. Mid passes 2.
		/// </summary>
		public GetMouseButtonMT.button_mod button = GetMouseButtonMT.button_mod.AllButtons;
		[UIHint(UIHint.Variable)]
		public FsmBool result;
		public FsmEvent trueEvent;
		public FsmEvent falseEvent;
		public bool everyFrame;
		private bool tmp_res;

		public GetMouseButtonMT()
		{
		}

		public override void Reset()
		{
			button = GetMouseButtonMT.button_mod.AllButtons;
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
				tmp_res = UnityEngine.InputMT.GetMouseButton();

				// The result variable is written before the event, so any state entered through
				// that event already sees the new value.
				if(!result.IsNone) {result.Value = tmp_res;}
				if(tmp_res) { Fsm.Event(trueEvent);} else { Fsm.Event(falseEvent);}
			}
			else
			{
				tmp_res = UnityEngine.InputMT.GetMouseButton((int)button);

				if(!result.IsNone) {result.Value = tmp_res;}
				if(tmp_res) { Fsm.Event(trueEvent);} else { Fsm.Event(falseEvent);}
			}
		}

	}
}
