/*
 * PlayMaker action that sets the target object active or inactive from IsActive; a missing target
 * is skipped, and it finishes immediately.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Caltavel_UniAction")]
	[Tooltip("Verification is anim plaing")]
	public class Caltavel_SetActiveGO : FsmStateAction
	{
		
		[RequiredField]
		[Tooltip("The GameObject")]
		public FsmOwnerDefault gameObject;
		
		[RequiredField]
		public FsmBool IsActive;
		private GameObject go;
		
		public override void OnEnter()
		{
			go = Fsm.GetOwnerDefaultTarget(gameObject);
			if (go)
				go.SetActive(IsActive.Value);
			
			Finish();
		}

	
	}
}
