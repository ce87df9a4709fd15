/*
 * Sets every child of the target to Set_Active; with recurvive it goes depth-first, handling each
 * child's subtree before the child itself. A null target or an unset Set_Active changes nothing.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("ELTELIO")]
	[Tooltip("")]
	public class ELTELIO_on_off_all_children : FsmStateAction
	{
		[RequiredField]
		[Tooltip("The GameObject")]
		public FsmOwnerDefault gameObject;

		public FsmBool Set_Active;
		public bool recurvive;

		GameObject go;
		Transform t;

		public override void OnEnter()
		{
			go = Fsm.GetOwnerDefaultTarget(gameObject);
			if (go && !Set_Active.IsNone)
			{
				OnOff(go.transform);
			}
			Finish();
		}

		void OnOff(Transform targ)
		{
			if (targ.transform.childCount == 0) return;

			for (int i = 0; i < targ.childCount; i++)
			{
				Transform child = targ.GetChild(i);

				if (recurvive) OnOff(child);

				child.gameObject.SetActive(Set_Active.Value);
			}
		}

	}
}
