/*
 * Plays animation on the object's legacy Animation component and does nothing if it has none. It
 * can play a given clip by making it the default clip first, play a clip by name, or play the
 * current default clip.
 */
using UnityEngine;

public class PlayAnimation : MonoBehaviour
{
	public void Play_Animation (AnimationClip clip)
	{
		Animation animation = (Animation)gameObject.GetComponent(typeof(Animation));
		
		if(animation != null)
		{
			animation.clip = clip;
			animation.Play();
		}
	}


	public void Play_Animation (string clip)
	{
		Animation animation = (Animation)gameObject.GetComponent(typeof(Animation));
		
		if(animation != null)
		{
			animation.Play(clip);
		}
	}
	
	
	public void Play_Animation ()
	{
		Animation animation = (Animation)gameObject.GetComponent(typeof(Animation));
		
		if(animation != null)
		{
			animation.Play();
		}
	}
}
