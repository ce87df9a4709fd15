/*
 * Copies targetPosObject's world position onto gameObject. With neither flag set, this happens
 * once on enter. everyFrame repeats the copy in OnUpdate, and lateUpdate moves the copy to
 * OnLateUpdate, which needs Fsm.HandleLateUpdate set in OnPreprocess.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("ELTELIO")]
	[Tooltip("Sets the Position of a Game Object.")]
	public class ELTELIO_SetPositionTo : FsmStateAction
	{
		[RequiredField]
		[Tooltip("The GameObject to position.")]
		public FsmOwnerDefault gameObject;
		[RequiredField]
		[Tooltip("The GameObject to position.")]
		public FsmOwnerDefault targetPosObject;

		[Tooltip("Repeat every frame.")]
		public bool everyFrame;

		[Tooltip("Perform in LateUpdate. This is useful if you want to override the position of objects that are animated or otherwise positioned in Update.")]
		public bool lateUpdate;

		public override void Reset()
		{
			gameObject = null;
			targetPosObject = null;

			everyFrame = false;
			lateUpdate = false;
		}

		public override void OnPreprocess()
		{
			if (lateUpdate) Fsm.HandleLateUpdate = true;
		}

		public override void OnEnter()
		{
			// With either flag set, OnEnter does nothing: with only lateUpdate, the single copy
			// happens in the first OnLateUpdate, which then finishes.
			if (!everyFrame && !lateUpdate)
			{
				DoSetPosition();
				Finish();
			}
		}

		public override void OnUpdate()
		{
			if (!lateUpdate)
			{
				DoSetPosition();
			}
		}

		public override void OnLateUpdate()
		{
			if (lateUpdate)
			{
				DoSetPosition();
			}

			// Without everyFrame, one late-update pass is enough to end the action.
			if (!everyFrame)
			{
				Finish();
			}
		}

		void DoSetPosition()
		{
			GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
			if (go == null)
			{
				return;
			}

			// If either object resolves to null, the position is left unchanged.
			GameObject target = Fsm.GetOwnerDefaultTarget(targetPosObject);
			if (target == null)
			{
				return;
			}


			go.transform.position = target.transform.position;
		}
	}
}
