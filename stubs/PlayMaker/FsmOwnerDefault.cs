// Stand-in for PlayMaker (HutongGames.PlayMaker): FsmOwnerDefault, "the FSM's owner or this GameObject", and its option.
using System;

namespace HutongGames.PlayMaker {
	public enum OwnerDefaultOption { UseOwner, SpecifyGameObject }

	[Serializable]
	public class FsmOwnerDefault {
		public OwnerDefaultOption OwnerOption;
		public FsmGameObject GameObject;
	}
}
