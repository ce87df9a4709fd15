/*
 * Sends Clear, Pause, Play or Stop to one ParticleSystem and finishes in the same frame. A
 * non-null particle value takes precedence; otherwise the ParticleSystem component on the
 * owner-default target is used. If neither yields a system, the action finishes without doing
 * anything. toChildren is passed to the ParticleSystem call so that child systems get the same
 * command.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("ELTELIO")]
	public class ELTELIO_ParticleControll : FsmStateAction
	{
		public FsmOwnerDefault gameObject;

		[ObjectType(typeof(ParticleSystem))]
		public FsmObject particle;
		

		public ParticleMessage message;
		public bool toChildren;

		public override void Reset()
		{
			gameObject = null;
			particle = null;
			// Stop is the default command after a reset.
			message = ParticleMessage.Stop;
		}

		public override void OnEnter()
		{
			ParticleSystem ps = null;
			if (particle.IsNone || particle.Value == null)
			{
				var go = Fsm.GetOwnerDefaultTarget(gameObject);
				if (go != null)
				{
					ps = go.GetComponent<ParticleSystem>();
				}
			}
			else
			{
				ps = (ParticleSystem)particle.Value;
			}

			if (ps == null)
			{
				Finish();
				return;
			}

			switch (message)
			{
				case ParticleMessage.Clear: ps.Clear(toChildren); break;
				case ParticleMessage.Pause: ps.Pause(toChildren); break;
				case ParticleMessage.Play: ps.Play(toChildren); break;
				case ParticleMessage.Stop: ps.Stop(toChildren); break;
			}

			Finish();
		}

		public enum ParticleMessage
		{
			Clear,
			Pause,
			Play,
			Stop
		}
	}
}
