/*
 * PlayMaker action that ramps the _SliderGlobAlpha material value of the owner, and with recursive
 * its descendants, from 0 to 1 over time seconds, or 1 to 0 when not appearing, then sends
 * finishEvent.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Puzzle")]
    public class Puzzle_PuzzleAppear : FsmStateAction
		{
	public FsmOwnerDefault own;
	public FsmFloat time;
	public FsmBool appear = true;
	
	public FsmBool recursive = false;
	
	private Transform Tr;
	private float startTime;
	
	public FsmEvent finishEvent;
	
	public override void OnEnter()
	{
		Tr = Fsm.GetOwnerDefaultTarget(own).transform;
		startTime = UnityEngine.Time.timeSinceLevelLoad;
	}
	
	public override void OnUpdate()
		{
		 // E.g. time 2 and 0.5 seconds in gives d 0.25, or 0.75 when disappearing.
		 float d = (UnityEngine.Time.timeSinceLevelLoad-startTime)/time.Value;
		 if (!appear.Value)
			d = 1 - d;
		 d = Mathf.Clamp01(d);
		 setter(d, Tr);
		 if (UnityEngine.Time.timeSinceLevelLoad-startTime>time.Value)
			 {
			  Fsm.Event(finishEvent);
			  Finish();
			 }
		}
	
	
	void setter(float d, Transform T)
		{
		 // Inactive objects and objects without a Renderer are skipped together with their
		 // children.
		 if (T.gameObject.activeInHierarchy)
		 	{
			 Renderer r = T.GetComponent<Renderer>();
			 if (r == null)
				return;
			 Material m = r.material;
			 
			 if (m.HasProperty("_SliderGlobAlpha"))
			 	m.SetFloat("_SliderGlobAlpha",d);
			 
			 if (T.childCount > 0 && recursive.Value)
			 	foreach (Transform child in T)
			 		setter(d,child);
				
			}
	
		}
	
}
}
