/*
 * Loads a Texture from a Resources path into a texture variable, either synchronously or through
 * Resources.LoadAsync. In async mode the ResourceRequest is kept in RR, and isStarted gates
 * checkFinish. checkFinish runs on entry, in OnUpdate and in OnLateUpdate until isDone, then
 * stores the asset, sends FinishEvent and finishes.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[Tooltip(".")]
	[ActionCategory("ELTELIO")]
	public class ELTELIO_LoadTexture : FsmStateAction
	{
		[UIHint(UIHint.Variable)]
		public FsmTexture resultTexture;
		
		public FsmString Path;
		public bool Async;
		public FsmEvent FinishEvent;

		private ResourceRequest RR;
		private bool isStarted;
		

		public ELTELIO_LoadTexture()
		{
		}

		public override void Reset()
		{
			resultTexture = null;
			Path = string.Empty;
			Async = false;
			FinishEvent = null;
		}

		public override void OnPreprocess()
		{
			// Turns on OnLateUpdate calls for this FSM, so a pending request is checked twice each
			// frame.
			Fsm.HandleLateUpdate = true;
		}

		// Code that runs on entering the state.
		public override void OnEnter()
		{

			if (Async)
			{
				if (Path.IsNone) return;

				if (string.IsNullOrEmpty(Path.Value)) return;

				RR = Resources.LoadAsync<Texture>(Path.Value);

				if (RR != null)
				{
					isStarted = true;
					checkFinish();
				}
				else
					Debug.Log("cant LoadAsync");

			}
			else
			{
				if (Path.IsNone) return;

				if (string.IsNullOrEmpty(Path.Value)) return;

				// Resources.Load blocks until the texture is loaded, so FinishEvent follows in the
				// same frame.
				resultTexture.Value = Resources.Load<Texture>(Path.Value);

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
				// Assets that are not a Texture come back as null through the as-cast.
				resultTexture.Value = RR.asset as Texture;

				isStarted = false;
			
				Fsm.Event(FinishEvent);
				Finish();
			}
				
		}
	}
}
