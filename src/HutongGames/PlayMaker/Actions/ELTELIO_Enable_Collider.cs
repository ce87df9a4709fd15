/*
 * Sets the enabled flag of a GameObject's Collider to the Enable field, either on entering the
 * state or after a delay counted down each frame.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("ELTELIO")]
	public class ELTELIO_Enable_Collider : FsmStateAction
	{
		public FsmOwnerDefault _gameObject;
		
		
		public bool Enable;
		
		[RangeAttribute(0f, 999f)]
		public FsmFloat delay;
		
		private float timeLeft;

		private GameObject _go;
		
		public ELTELIO_Enable_Collider() : base()
		{
			
		}

		public override void OnEnter()
		{
			_go = _gameObject!=null? base.Fsm.GetOwnerDefaultTarget(_gameObject) 
				: 
					Owner.gameObject;
			
			if (_go == null)
			{
				Finish();
				return;
			}

			// A delay that is None or 0 applies the change now. Any other value is counted down in
			// OnUpdate; for example, 0.5 s at 60 fps takes about 30 frames.
			if ( delay.IsNone || delay.Value==0)
			{
				var colld = _go.GetComponent<Collider>();
				
				if (colld!=null)
				{
					colld.enabled = Enable;
				}
				
				Finish();
			}
			else
			{
				timeLeft = delay.Value;
			}

		}

		public override void OnUpdate()
		{
			timeLeft-=Time.deltaTime;
			if (timeLeft<=0)
			{
				// GetComponent returns only the first Collider, so other colliders on the object
				// keep their state.
				var colld = _go.GetComponent<Collider>();
			
				if (colld!=null)
				{
					colld.enabled = Enable;
				}
				
				Finish();
			}

		}
	}
}
