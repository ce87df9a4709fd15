/*
 * Defines two PlayMaker actions in the ELTELIO category. On entering the state, each passes its
 * chosen button to Click on its statistics singleton and then finishes at once, so the FSM moves
 * on in the same step.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using HutongGames.Extensions;

namespace HutongGames.PlayMaker.Actions
{
  [ActionCategory("ELTELIO")]
  [Tooltip("...")]
  public class ELTELIO_ButtonsClickStat : FsmStateAction
  {
		/// <summary>
		/// Set in the PlayMaker action inspector and passed to Click unchanged.
		/// </summary>
		public ButtonsClickStat.StatBtns button;
			public override void OnEnter()
				{
				MonoSingleton<ButtonsClickStat>.Instance.Click (button);
				Finish();
				}
			}
}

namespace HutongGames.PlayMaker.Actions
{

  /// <summary>
  /// Same as ELTELIO_ButtonsClickStat, but it records the click through the ButtonsMMClickStat
  /// singleton.
  /// </summary>
  [ActionCategory("ELTELIO")]
  [Tooltip("...")]
  public class ELTELIO_ButtonsMMClickStat : FsmStateAction
  {
		public ButtonsMMClickStat.StatBtns button;
			public override void OnEnter()
				{
				MonoSingleton<ButtonsMMClickStat>.Instance.Click (button);
				Finish();
				}
			}		
}
