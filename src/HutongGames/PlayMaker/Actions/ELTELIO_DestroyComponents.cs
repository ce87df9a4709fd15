/*
 * Destroys the components of a type given by name on a chosen GameObject and its active children,
 * then finishes at once. The name is turned into a type through ReflectionUtils. The matches are
 * gathered with GetComponentsInChildren, and each one goes to Object.Destroy.
 */
using System;
using UnityEngine;
namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("ELTELIO")]
	public class ELTELIO_DestroyComponents : FsmStateAction
	{

		public override void Reset()
		{
			aComponent = null;
			component = null;
			_gameObject = null;
		}

		public override void OnEnter()
		{
			// UseOwner picks the FSM owner; any other option reads the GameObject variable.
			var go = _gameObject.OwnerOption != OwnerDefaultOption.UseOwner ? _gameObject.GameObject.Value : this.Owner;
			aComponent = go.transform.GetComponentsInChildren(ReflectionUtils.GetGlobalType(component.Value));
			
			for (int i=0; i<aComponent.Length; i++)
			{
				UnityEngine.Object.Destroy(aComponent[i]);
			}
			Finish();
		}
		
		
		
		
		[RequiredField]
		public FsmOwnerDefault _gameObject;

		[RequiredField]
		[UIHint(UIHint.ScriptComponent)]
		public FsmString component;

		private Component[] aComponent;

		public ELTELIO_DestroyComponents() : base()
		{
		}
	}
}
