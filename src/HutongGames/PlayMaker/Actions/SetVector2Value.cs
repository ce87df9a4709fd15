/*
 * PlayMaker action that fills v2 from x and y on entry and, if everyFrame is set, keeps refreshing
 * it each frame.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Caltavel_UniAction")]
    public class SetVector2Value : FsmStateAction
	{
	public FsmVector2 v2;
	public FsmFloat x;
	public FsmFloat y;
	public FsmBool everyFrame;
	
	public override void OnEnter()
		{
		 v2.Value = new Vector2(x.Value,y.Value);
		 if (!everyFrame.Value)
			Finish();
		}
	
	public override void OnUpdate()
		{
		 v2.Value = new Vector2(x.Value,y.Value);
		}
		
}
}
