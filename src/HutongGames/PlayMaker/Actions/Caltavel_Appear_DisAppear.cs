/*
 * PlayMaker action that starts a fade on each listed object by adding
 * Caltavel_Appear_DisAppear_Script to it, and with recursive to all its descendants, then sends
 * finishEvent once timeToFinish seconds have passed. addComp copies the fade settings into each
 * script; only objects with a Renderer get one, though their children are still visited. With no
 * finishEvent the action finishes in OnEnter and the scripts fade on their own.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Caltavel_UniAction")]
    public class Caltavel_Appear_DisAppear : FsmStateAction
		{
	public FsmOwnerDefault[] objs;
	public FsmBool recursive;
	[HasFloatSlider(0f,1f)]
	public FsmFloat amin = 0f;
	[HasFloatSlider(0f,1f)]
	public FsmFloat amax = 1f;
	public FsmBool appear = true;
	
	public FsmFloat timeToFinish = 1f;
	public FsmBool useCurrAlpha = true;
	
	public FsmEvent startEvent;
	public FsmEvent finishEvent;

	private float startTime;
	
	public override void OnEnter()
	{
		for (int i=0;i<objs.Length;i++ )
		{ 
			Transform t = Fsm.GetOwnerDefaultTarget(objs[i]).transform;
			addComp(t);
		}
		if (startEvent!=null)
			Fsm.Event(startEvent);
			
		if (finishEvent==null)
			Finish();
		
		startTime = UnityEngine.Time.timeSinceLevelLoad;
	}
	
	public override void OnUpdate()
	{
		if (UnityEngine.Time.timeSinceLevelLoad -startTime > timeToFinish.Value)
		{ 
			Fsm.Event(finishEvent);
			Finish();
		}
	}
	
	public void addComp(Transform t)
		{
		 if (t.GetComponent<Renderer>())
			{
			 Caltavel_Appear_DisAppear_Script script = t.gameObject.AddComponent<Caltavel_Appear_DisAppear_Script>();
			 script.t = timeToFinish.Value;
			 script.time = timeToFinish.Value;
			 script.appear = appear.Value;
			 script.amin = amin.Value;
			 script.amax = amax.Value;
			 
			 // Appearing starts at amin, so the current alpha replaces amin; disappearing starts
			 // at amax, so it replaces that.
			 if (useCurrAlpha.Value)
				{
					if (appear.Value)
						script.amin = t.GetComponent<Renderer>().material.color.a;
					else
						script.amax = t.GetComponent<Renderer>().material.color.a;
				}
			 }
		 
		 if (recursive.Value)
		 	{
			 foreach (Transform child in t)
			 	{
				 addComp(child);
				}
			}
		}
	}
}
