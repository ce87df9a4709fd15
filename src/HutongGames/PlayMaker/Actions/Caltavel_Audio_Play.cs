/*
 * PlayMaker action that plays the target's AudioSource once if it has one with a clip, then
 * finishes.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Caltavel_UniAction")]
    public class Caltavel_Audio_Play : FsmStateAction
	{
	public FsmOwnerDefault obj;
	
	public override void OnEnter()
	{
		AudioSource audio = Fsm.GetOwnerDefaultTarget(obj).GetComponent<AudioSource>();
		if (audio && audio.clip != null)
			audio.Play();
			
		Finish();
	}
	
	}
}
