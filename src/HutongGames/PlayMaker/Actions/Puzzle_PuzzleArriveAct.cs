/*
 * PlayMaker action that moves the owner up one level by reparenting it to its grandparent, then
 * finishes.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Puzzle")]
    public class Puzzle_PuzzleArriveAct : FsmStateAction
	{
	public FsmOwnerDefault own;
	
	
	public override void OnEnter()
		{
		 Transform T= Fsm.GetOwnerDefaultTarget(own).transform;
		 T.parent = T.parent.parent;
		 Finish();
		}
	}
}
