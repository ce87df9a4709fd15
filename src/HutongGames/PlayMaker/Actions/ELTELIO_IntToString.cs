/*
 * Writes an FSM int as its decimal string into a string variable, for example 42 becomes "42", and
 * finishes at once.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("ELTELIO")]
	public class ELTELIO_IntToString : FsmStateAction
	{
		[UIHint(UIHint.Variable)]
		public FsmInt _Variable;
		
		public FsmString _Result;
		
		public override void Reset()
		{
			_Variable = null;
			_Result = null;
		}

		public override void OnEnter()
		{
			if (_Variable!=null && !_Variable.IsNone)
			{
				if (_Result!=null && !_Result.IsNone)
				{
					_Result.Value = _Variable.Value.ToString();
				}
			}
			else
			{
				// A missing or None source clears the result to an empty string.
				if (_Result!=null && !_Result.IsNone)
				{
					_Result.Value = string.Empty;
				}
			}
			
			Finish();
		}
	}
}
