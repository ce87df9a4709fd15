/*
 * PlayMaker action that sets the material alpha of each listed object, once or every frame while
 * everyFrame is set.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Caltavel_UniAction")]
	public class Caltavel_SetAlphaVar : FsmStateAction
{
	public FsmGameObject[] objs;
	public FsmFloat alpha;
	
	public FsmBool everyFrame;
	
	public override void OnEnter()
	{
		SetAlpha();
		if (!everyFrame.Value)
		Finish();
	}
	
	public override void OnUpdate()
	{
		SetAlpha();
	}
	
	public void SetAlpha()
	{
		// Clamping writes back into alpha itself, so a value of 1.4 also turns the FSM variable
		// into 1.
		if (alpha.Value>1)
			alpha.Value = 1;
		if (alpha.Value<0)
			alpha.Value = 0;
		for (int i =0; i< objs.Length;i++ )
		{
			GameObject go = objs[i].Value;
			// An object without a Renderer is skipped.
			if (go.GetComponent<Renderer> () ==null)
				continue;
			
			Color c = go.GetComponent<Renderer> ().material.color;
			c.a = alpha.Value;
			go.GetComponent<Renderer> ().material.color = c;
		}
	}
}
}
