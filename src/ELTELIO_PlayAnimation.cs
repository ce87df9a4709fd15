/*
 * Plays a named clip on target, falling back to this object's Animation, and skips if none exists.
 */
using UnityEngine;

public class ELTELIO_PlayAnimation : MonoBehaviour {

	public Animation target;
	public void PlayAnim(string clip)
	{
		if (target == null)
		{
			target = gameObject.GetComponent<Animation>();
			if (target == null)
				return;
		}

		target.Play(clip);
	}
}
