/*
 * PlayMaker action that removes the owner's children after BigPuzzle in child order, then every
 * child of BigPuzzle, and BigPuzzle itself when destroyBP is set.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Puzzle")]
    public class Puzzle_DestroyPuzzles : FsmStateAction
	{
	public FsmOwnerDefault gameObject;
	public FsmBool destroyBP = true;
	
	public override void OnEnter()
		{
		 Transform GO = Fsm.GetOwnerDefaultTarget(gameObject).transform;
 
		 Transform BigTex = global::MgUnityExtension.FindChild(GO.gameObject,"BigPuzzle").transform;
		 
		 int bigTexIndex = 0;
		 for (int i=0; i<GO.childCount; i++)
			{if (GO.GetChild(i)== BigTex)
						bigTexIndex = i;
			}
			
		// Children are detached first because Destroy waits until frame end; otherwise childCount
		// would not drop and the loop would not end.
		while (GO.childCount >bigTexIndex+1)
				{
				 Transform t = GO.GetChild(GO.childCount-1);
				 t.parent = null;
				 GameObject.Destroy(t.gameObject);
 
				}
		 
		 while (BigTex.childCount > 0)
					{
					 Transform t = BigTex.GetChild(0);
					 t.parent = null;
					 GameObject.Destroy(t.gameObject);
					}
		 
		 if (destroyBP.Value )
			GameObject.Destroy(BigTex.gameObject);
		 
		 Finish();
		}
	}
}
