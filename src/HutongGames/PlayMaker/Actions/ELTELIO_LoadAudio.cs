/*
 * Loads an AudioClip from a Resources path into an object variable, either at once or through
 * Resources.LoadAsync. The async path keeps the request, sets isStarted and polls checkFinish in
 * both OnUpdate and OnLateUpdate until the request is done. It then stores the clip, sends
 * FinishEvent and finishes.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[Tooltip(".")]
	[ActionCategory("ELTELIO")]
	public class ELTELIO_LoadAudio : FsmStateAction
	{
		[UIHint(UIHint.Variable)]
		[ObjectType(typeof(UnityEngine.AudioClip))]
		public FsmObject resultAudioClip;
		
		public FsmString Path;
		public bool Async;
		public FsmEvent FinishEvent;

		private ResourceRequest RR;
		private bool isStarted;
		

		public ELTELIO_LoadAudio()
		{
		}

		public override void Reset()
		{
			resultAudioClip = null;
			Path = string.Empty;
			Async = false;
			FinishEvent = null;
		}

		public override void OnPreprocess()
		{
			// Required so the FSM calls OnLateUpdate, the second place the request is polled.
			Fsm.HandleLateUpdate = true;
		}

		// Code that runs on entering the state.
		public override void OnEnter()
		{
			if (Async)
			{
				if (Path.IsNone) return;
				
				if (string.IsNullOrEmpty(Path.Value)) return;
				
				RR = Resources.LoadAsync<AudioClip>(Path.Value);

				if (RR!=null)
				{
					isStarted = true;
					// Checked at once so a request that is already done finishes in the entering
					// frame.
					checkFinish();
				}
				else
					Debug.Log("cant LoadAsync");
				
			}
			else
			{
				if (Path.IsNone) return;
				
				if (string.IsNullOrEmpty(Path.Value)) return;

				resultAudioClip.Value = Resources.Load<AudioClip>(Path.Value);

				Fsm.Event(FinishEvent);
				Finish();
			}
		}

		public override void OnUpdate()
		{
			if (isStarted) checkFinish();
		}
		
		
		public override void OnLateUpdate()
		{
			if (isStarted) checkFinish();
		}
		
		
		private void checkFinish()
		{
			if (RR == null)
			{
				Debug.Log("no rr");
				isStarted = false;
				Finish();
				return;
			}
			
			if (RR.isDone)
			{
				// The as-cast yields null when the loaded asset is not an AudioClip.
				resultAudioClip.Value = RR.asset as AudioClip;

				// Cleared before Finish so later update calls stop polling.
				isStarted = false;
			
				Fsm.Event(FinishEvent);
				Finish();
			}
				
		}
	}
}
