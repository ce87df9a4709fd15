/*
 * PlayMaker action that plays the Click sound from Resources, skipped during the first second
 * after level load, and with NeedToBounce plays the parent's Animation unless it is already
 * playing. It finishes at once.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Caltavel_UniAction")]
    public class Caltavel_Click : FsmStateAction
		{
	public FsmOwnerDefault owner;
	public FsmBool NeedToBounce=false;
	
	public override void OnEnter()
	{
		GameObject go = Fsm.GetOwnerDefaultTarget(owner);
		AudioClip clip = Resources.Load("Sounds/Click") as AudioClip;
		if (clip!=null)
			if (Time.timeSinceLevelLoad>1)
				{
				 MgAudioHelper.Play(clip);
				}
		if (go!=null)
			if (NeedToBounce.Value)
				if (go.transform.parent!=null && go.transform.parent.GetComponent<Animation>()!=null)
					if (!go.transform.parent.GetComponent<Animation>().isPlaying)
					 go.transform.parent.GetComponent<Animation>().Play();
		Finish();
	}
	
	}
}
