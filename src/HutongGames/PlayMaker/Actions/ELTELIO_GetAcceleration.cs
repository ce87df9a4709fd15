/*
 * Reads the device accelerometer, scales each axis by its own multiplier and writes the result to
 * whichever of a Vector3 and three float variables are set. DoGetAxis does the work once on
 * entering and, when everyFrame is on, again on each update.
 */
namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("ELTELIO")]
	public class ELTELIO_GetAcceleration : FsmStateAction
	{
		[Tooltip("Axis values are in the range -1 to 1. Use the multiplier to set a larger range.")]
		public FsmVector3 multiplier;
		
		[UIHint(UIHint.Variable)]
		public FsmVector3 vector3;
		
		[UIHint(UIHint.Variable)]
		public FsmFloat X;
		
		[UIHint(UIHint.Variable)]
		public FsmFloat Y;

		[UIHint(UIHint.Variable)]
		public FsmFloat Z;
		
		[Tooltip("Repeat every frame. Typically this would be set to True.")]
		public bool everyFrame;
		
		private UnityEngine.Vector3 acceleration;

		public ELTELIO_GetAcceleration()
		{
		}

		public override void Reset()
		{
			// Vector3.one leaves readings unscaled by default.
			multiplier = UnityEngine.Vector3.one;
			vector3 = null;
			X = null;
			Y = null;
			Z = null;
		}

		// Code that runs on entering the state.
		public override void OnEnter()
		{
			DoGetAxis();
			
			if (!everyFrame)
			{
				Finish();
			}
		}
		
		public override void OnUpdate()
		{
			DoGetAxis();
		}
		
		void DoGetAxis()
		{
			acceleration = UnityEngine.Input.acceleration;
			
			// Scaling is per axis; for example, a multiplier of (2, 1, 0) turns (0.5, -1, 0.3)
			// into (1, -1, 0).
			acceleration.x *= multiplier.Value.x;
			acceleration.y *= multiplier.Value.y;
			acceleration.z *= multiplier.Value.z;
			
			if (!vector3.IsNone) { vector3.Value = acceleration;}
			if (!X.IsNone) {X.Value = acceleration.x;}
			if (!Y.IsNone) {Y.Value = acceleration.y;}
			if (!Z.IsNone) {Z.Value = acceleration.z;}
		}
	}
}
