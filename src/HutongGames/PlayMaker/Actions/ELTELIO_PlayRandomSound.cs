using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("ELTELIO")]
	public class ELTELIO_PlayRandomSound : FsmStateAction
	{
		public FsmOwnerDefault gameObject;
		public AudioClip[] audioClips;

		[HasFloatSlider(0f, 1f)]
		public FsmFloat volume = 1f;
		public FsmEvent finishedEvent;

		private AudioSource audio;
		// The source's volume and the volume the one-shot was scaled by, when it was played.
		private float sourceVolume, shotVolume;

		public override void Reset()
		{
			gameObject = null;
			// Reset gives three empty clip slots to fill in.
			audioClips = new AudioClip[3];
			volume = 1f;
		}

		public override void OnEnter()
		{
			DoPlayRandomClip();

			// no need to wait, move to next state
			if (finishedEvent == null || string.IsNullOrEmpty(finishedEvent.Name))
			{
				Finish();
			}
		}

		/// <summary>
		/// This runs only when finishedEvent has a name. The event is sent once the source stops
		/// playing, and volume changes are applied while it plays: the one-shot keeps shotVolume,
		/// so the source is set to its own volume times the change.
		/// </summary>
		public override void OnUpdate()
		{
			if (audio == null)
			{
				Finish();
			}
			else if (!audio.isPlaying)
			{
				Fsm.Event(finishedEvent);
				Finish();
			}
			else
			{
				// user has set volume parameter in inspector
				if (!volume.IsNone && shotVolume > 0f && volume.Value / shotVolume * sourceVolume != audio.volume)
				{
					audio.volume = volume.Value / shotVolume * sourceVolume;
				}
			}
		}

		void DoPlayRandomClip()
		{
			// An empty list plays nothing and returns without calling Finish.
			if (audioClips.Length == 0)
			{
				return;
			}

			// Integer Range excludes the upper bound, so index runs from 0 to Length - 1.
			int index = UnityEngine.Random.Range(0,audioClips.Length);

			if (index != -1)
			{
				AudioClip clip = audioClips[index];

				if (clip != null)
				{
					var go = Fsm.GetOwnerDefaultTarget(gameObject);

					if (go == null)
					{
						Finish();
						return;
					}

					audio = go.GetComponent<AudioSource>();

					if (audio == null)
					{
						Finish();
						return;
					}

					if (!volume.IsNone)
					{
						// The volume here scales the source volume for this one shot.
						sourceVolume = audio.volume;
						shotVolume = volume.Value;
						audio.PlayOneShot(clip, volume.Value); // user has set volume parameter in inspector
					}
					else
					{
						audio.PlayOneShot(clip);
					}
				}
				else // there was a null clip that was picked...do nothing!
				{
					Finish();
				}
			}
		}
	}
}
