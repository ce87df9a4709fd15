using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Caltavel_UniAction")]
    public class Caltavel_PlayAudioClip : FsmStateAction
	{
	public FsmString clipName;
	public FsmFloat volume=1, speed = 1;
	public FsmEvent startEvent;
	public FsmEvent finishEvent;
	private float length, time;
	
	/// <summary>
	/// Plays the clip with volume and speed; finishEvent follows once it has played at that speed.
	/// </summary>
	public override void OnEnter()
		{
		 AudioClip clip = Resources.Load("Sounds/"+clipName.Value) as AudioClip;
		 
		 if (clip==null)
			Finish();
		 
		 else
			{
			 length = clip.length / speed.Value;
			 time = 0;
			 MgAudioHelper.Play(clip, volume.Value, false, speed.Value);
			 
			 Fsm.Event(startEvent);
			 // With no finishEvent the action ends at once; otherwise OnUpdate sends it after the
			 // clip's length has passed.
			 if (finishEvent==null)
				Finish();
			}
		}
	
	public override void OnUpdate()
		{
		 time+=Time.deltaTime;
		 if (time>length)
			{
			 Fsm.Event(finishEvent);
			 Finish();
			}
		  
		 }
	}
}
