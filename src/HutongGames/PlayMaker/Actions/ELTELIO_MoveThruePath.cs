/*
 * Moves a GameObject along a path with iTween.MoveTo. The path is built from the GameObject array
 * when it holds at least two entries, and from the Vector3 array otherwise. OnEnter runs the base
 * iTween setup, turns looping off and starts the tween; OnExit hands the same target to the base
 * teardown. OnDrawActionGizmos repeats the path building to draw the route in yellow in the
 * editor.
 */
using UnityEngine;
using System.Collections;
using iTween_EaseType = iTween.EaseType;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("ELTELIO")]
	public class ELTELIO_MoveThruePath : iTweenFsmAction
	{
		
		
		public iTween_EaseType easeType = iTween_EaseType.linear;
		public FsmFloat time;
		public FsmFloat delay;
		public FsmFloat speed;
		
		[RequiredField]
		public FsmOwnerDefault gameObject;
		
		[ArrayEditor(VariableType.GameObject)]
		[ActionSection("Path")]
		public FsmArray pathGameObject;
		
		[ArrayEditor(VariableType.Vector3)]
		public FsmArray pathVector3;
		
		private FsmArray path;
		private FsmVector3[] vectors;
		private UnityEngine.Vector3[] pathPoints;


		public ELTELIO_MoveThruePath() 
		{
		
		}
		
		
		public override void OnDrawActionGizmos()
		{
			if (this.pathGameObject.Length >= 2)
			{
				this.path = this.pathGameObject;
			}
			else
			{
				this.path = this.pathVector3;
			}

			if (this.path.Length >= 2)
			{
				this.pathPoints = new UnityEngine.Vector3[this.path.Length];
				for (int i = 0; i < this.path.Length; i++)
				{
					if (this.path.ElementType == VariableType.GameObject)
					{
                        // A null entry is placed at the world origin instead of being skipped.
                        pathPoints[i] = path.Get(i) != null ? ((GameObject)path.Get(i)).transform.position : Vector3.zero;

					}
					if (this.path.ElementType == VariableType.Vector3)
					{
						this.pathPoints [i] = (Vector3)this.path.Get (i);
					}
				}
				iTween.DrawPathGizmos(this.pathPoints, UnityEngine.Color.yellow);
			}
		}
		
		public override void Reset()
		{
			base.Reset();
			
			time = 1f;
			delay = 0f;
			// Marking speed as a variable with no name leaves it None until one is picked, so time
			// drives the tween by default.
			speed = new FsmFloat {UseVariable = true};
			vectors = new FsmVector3[0];
			pathPoints = new UnityEngine.Vector3[0];
		}
		
		// Code that runs on entering the state.
		public override void OnEnter()
		{

			OnEnteriTween(this.gameObject);
			
			IsLoop(false);

			DoiTween();
		}

		public override void OnExit()
		{

			OnExitiTween(this.gameObject);
		}

		void DoiTween()
		{
			var go = base.Fsm.GetOwnerDefaultTarget(this.gameObject);
			if (go == null)
			{
				return;
			}
			// Fixed at zero and not local; it is the only target when no path is added below.
			UnityEngine.Vector3 vector3 = UnityEngine.Vector3.zero;
			if (this.pathGameObject.Length >= 2)
			{
				this.path = this.pathGameObject;
			}
			else
			{
				this.path = this.pathVector3;
			}
			Hashtable hashTable = new Hashtable();
			hashTable.Add("position", vector3);
			// speed, when set, replaces time. For example, speed None and time 2 adds "time" = 2,
			// and both None adds "time" = 1.
			hashTable.Add((!this.speed.IsNone) ? "speed" : "time", (!this.speed.IsNone) ? this.speed.Value : ((!this.time.IsNone) ? this.time.Value : 1f));
			hashTable.Add("delay", (!this.delay.IsNone) ? this.delay.Value : 0f);
			hashTable.Add("easetype", this.easeType);
			hashTable.Add("looptype", iTween.LoopType.none);
			// iTween calls these named methods at start and completion, with itweenID as the
			// argument.
			hashTable.Add("oncomplete", "iTweenOnComplete");
			hashTable.Add("oncompleteparams", this.itweenID);
			hashTable.Add("onstart", "iTweenOnStart");
			hashTable.Add("onstartparams", this.itweenID);
			hashTable.Add("ignoretimescale", (!this.realTime.IsNone) ? this.realTime.Value : false);
			hashTable.Add("name", string.Empty);
			hashTable.Add("islocal", false);
			hashTable.Add("axis", string.Empty);
			// With fewer than two points, no path, movetopath or lookahead keys are added.
			if (this.path.Length >= 2)
			{
				pathPoints = new Vector3[this.path.Length];
				for (int i = 0; i < this.path.Length; i++)
				{
					if (this.path.ElementType == VariableType.GameObject)
					{
						pathPoints[i] = path.Get(i) != null ? ((GameObject)path.Get(i)).transform.position : Vector3.zero;
					}
					if (this.path.ElementType == VariableType.Vector3)
					{
						this.pathPoints [i] = (Vector3)this.path.Get (i);
					}
				}
				hashTable.Add("path", this.pathPoints);
				// movetopath makes iTween add a leg from the current position to the first point.
				hashTable.Add("movetopath", true);
				hashTable.Add("lookahead", 1f);
			}
			this.itweenType = "move";
			iTween.MoveTo (go, hashTable);
		}
	}
}
