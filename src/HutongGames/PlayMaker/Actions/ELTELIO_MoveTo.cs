/*
 * PlayMaker action that resolves a start point, an end point and a duration, then adds an
 * ELTELIO_MoveToScript component to the target and passes it those values along with a reference
 * back to this action. StartEvent is sent right after the component is set up. FinishMove and
 * DestroyBeforeFinish both clear sendStop, send FinisEvent and finish; NativeFinish only finishes.
 * On exit the component gets DonSendEvent if neither of those two ran, and it is destroyed when
 * stopOnExit is set.
 */
using UnityEngine;
using UnityEngine.UI;

namespace HutongGames.PlayMaker.Actions
{

	[ActionCategory("ELTELIO")]
	[Tooltip("Sends an event when a drag is detected.")]
	public class ELTELIO_MoveTo : FsmStateAction
	{
		
		[ActionSection("GameObject __________________________________")]
		public FsmOwnerDefault _GameObject;

		[ActionSection("From ________________________________________")]
		public FsmGameObject Move_From_GameObject;
		public FsmVector3 Move_From_Position;


		[ActionSection("To __________________________________________")]
		public FsmGameObject Move_To_GameObject;
		public FsmVector3 Move_To_Position;

		[ActionSection("Param _______________________________________")]
		public FsmFloat time;
		public FsmFloat speed;
		public bool ignore_Z;
		public FsmFloat delay_;
		public bool stopOnExit;

		[ActionSection("Events ______________________________________")]
		public FsmEvent StartEvent;
		public FsmEvent  FinisEvent;

		GameObject _go;

		Vector3 now = Vector3.zero;
		Vector3 from = Vector3.zero;
		Vector3 to = Vector3.zero;
		float time_to;
		float delay;

		ELTELIO_MoveToScript component;
		bool sendStop = true;

		public override void Reset()
		{
			Move_From_GameObject = null;
			Move_From_Position = null;
			
			Move_To_GameObject = null;
			Move_To_Position = null;

			time = null;
			speed = null;

			ignore_Z = false;

			StartEvent = null;
			FinisEvent = null;
			delay_ = null;
		}
		public override void OnEnter()
		{
			// The target is the owner-default object when that field is set, otherwise the FSM
			// owner; a null target finishes at once.
			if (_GameObject != null)
				_go = Fsm.GetOwnerDefaultTarget(_GameObject);
			else
				_go = Owner.gameObject;

			if (_go==null)
			{
				Finish();
				return;
			}

			// Each endpoint prefers a non-null game object's position, then an explicit vector,
			// then the target's current position.
			if (!Move_From_GameObject.IsNone && Move_From_GameObject.Value!=null)
				from = Move_From_GameObject.Value.transform.position;
			else if (!Move_From_Position.IsNone)
				from = Move_From_Position.Value;
			else
				from = _go.transform.position;

			if (!Move_To_GameObject.IsNone && Move_To_GameObject.Value != null)
				to = Move_To_GameObject.Value.transform.position;
			else if (!Move_To_Position.IsNone)
				to = Move_To_Position.Value;
			else
				to = _go.transform.position;
			
			// A set time wins over speed; with neither set, time_to keeps its value from the last
			// entry, initially zero.
			if (!time.IsNone)
				time_to = Mathf.Clamp(time.Value,0,99999);
			else if (!speed.IsNone)
			{
				float sp = speed.Value;

				// Distance is the largest single-axis gap, not a straight-line length: from
				// (0,0,0) to (3,4,5) at speed 2 gives 4 / 2 = 2 seconds ignoring Z and 5 / 2 = 2.5
				// seconds with Z.
				if (ignore_Z)
				{
					float distance = Mathf.Max(Mathf.Abs(to.x - from.x), Mathf.Abs(to.y - from.y));
					time_to = distance / Mathf.Clamp(sp, 0, 99999);
				}
				else
				{
					float[] vec = new float[3];
					vec[0] =Mathf.Abs(to.x-from.x);
					vec[1] = Mathf.Abs(to.y - from.y);
					vec[2] = Mathf.Abs(to.z - from.z);
					float distance = Mathf.Max(vec);
					time_to = distance / Mathf.Clamp(sp,0,99999);
				}
			}

			// When delay_ is unset, delay keeps the value from the previous entry.
			if (!delay_.IsNone)
				delay = delay_.Value;

			now = _go.transform.position;
			sendStop = true;

			// Each entry adds another component to the target.
			component = _go.AddComponent<ELTELIO_MoveToScript>();
			component.init(from, to, time_to,delay,ignore_Z,this);

			Fsm.Event(StartEvent);

		}

		public override void OnExit()
		{
			// sendStop is set on entry and cleared by FinishMove and DestroyBeforeFinish, so
			// DonSendEvent is called only if neither of them has run since.
			if (sendStop && component != null)
				component.DonSendEvent();

			if (stopOnExit& component != null)
				GameObject.DestroyObject(component);

			Finish();
		}


		public void FinishMove()
		{
			sendStop = false;

			Fsm.Event(FinisEvent);
			Finish();
		}

		public void DestroyBeforeFinish()
		{
			sendStop = false;

			Fsm.Event(FinisEvent);
			Finish();
		}

		public void NativeFinish()
		{
			Finish();
		}
	}
}
