/*
 * PlayMaker action that writes x and y into v2 once, or every frame while everyFrame is set.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("ELTELIO")]
    public class SetOffSet : FsmStateAction
	{
	public FsmVector2 v2;
	public FsmFloat x;
	public FsmFloat y;
	public FsmBool everyFrame;

	
	public override void OnEnter()
	{
		v2.Value = new Vector2(x.Value, y.Value);
		if (!everyFrame.Value)
		Finish();
	}
	
	public override void OnUpdate()
	{
		v2.Value = new Vector2(x.Value, y.Value);
	}
}
}
