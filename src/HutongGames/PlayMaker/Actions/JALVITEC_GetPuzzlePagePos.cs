using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Puzzle")]
    public class JALVITEC_GetPuzzlePagePos : FsmStateAction
	{
	public FsmInt bookNum;
	public FsmInt pageNum;
	public FsmBool longDev;
	public FsmVector2 storeV2;
	public FsmFloat ZPos;
	public FsmVector3 storeV3;
	public override void OnEnter()
		{
		 // posObdavik always returns zero, so storeV2 is zero and only longDev and ZPos change
		 // the result.
		 Vector2 pos = posObdavik(bookNum.Value,pageNum.Value);
		 storeV2.Value = pos;
		 if (longDev.Value)
			pos+=new Vector2(0,-216);
		 // Both axes are negated, so longDev's -216 shift ends up as +216 on y in storeV3.
		 storeV3.Value = new Vector3(-pos.x,-pos.y,ZPos.Value);
		 Finish();
		}
	
	public Vector2 posObdavik(int book,int page)
		{
		 int stX = 0;
		 int stY = 0;
		 
		 return new Vector2(-stX,-stY);
		}
	}
}
