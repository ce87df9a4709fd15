/*
 * Two PlayMaker actions. LAWaitFewFrames holds its state for a set number of frames before
 * finishing. LA_GetAnimationClipSettings reads one clip's state from the owner's Animation
 * component into FSM variables. It checks its inputs once on entry, then copies the values once or
 * on every frame.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("BabyWizard")]
    [Tooltip("Осуществляет задержку в несколько кадров перед переходом в следующее состояние.")]
	public class LAWaitFewFrames : FsmStateAction
	{
        [Tooltip("Величина задержки в кадрах.")]
		public FsmInt delay = 0;

		private bool _waiting;
		private int _framesCounter;

		public override void Reset()
		{
			delay = null;
			_waiting = false;
			_framesCounter = 0;
		}

		public override void OnEnter()
		{
            // A delay of zero finishes in OnEnter itself, so no frame is waited.
            if (delay.Value == 0)
            {
                Finish();
            }
            else
            {
                _framesCounter = 0;
                _waiting = true;
            }
		}

		public override void OnUpdate()
		{
			if(_waiting)
			{
                // With delay 2, the first two updates raise the counter to 2 and the third calls
                // Finish. A negative delay finishes on the first update.
                if (_framesCounter < delay.Value)
                {
                    _framesCounter++;
                }
                else 
				{ 
					_waiting = false;
					Finish();
				}
			}
		}
	}

	[ActionCategory("BabyWizard")]
	[Tooltip(".")]
	public class LA_GetAnimationClipSettings : FsmStateAction 
	{
		[Tooltip("Объект с интересующей анимацией.")]
		[RequiredField]
		public FsmOwnerDefault gameObject;
		[Tooltip("Имя анимационного клипа.")]
		[RequiredField]
		[UIHint(UIHint.Animation)]
		public FsmString animClipName;
		[Tooltip("Скорость анимационного клипа.")]
		[UIHint(UIHint.Variable)]
		public FsmFloat speed;
		[Tooltip(".")]
		[UIHint(UIHint.Variable)]
		public TimeSettings time;
		[Tooltip(".")]
		[UIHint(UIHint.Variable)]
		public FsmFloat remainingTime;
		[Tooltip(".")]
		[UIHint(UIHint.Variable)]
		public TimeSettings normalizedTime;
		[Tooltip(".")]
		[UIHint(UIHint.Variable)]
		public FsmFloat remainingNTime;
		[Tooltip(".")]
		[UIHint(UIHint.Variable)]
		public FsmFloat length;
		[Tooltip(".")]
		[UIHint(UIHint.Variable)]
		public FsmBool isLooped;
		[Tooltip(".")]
		[UIHint(UIHint.Variable)]
		public FsmBool withSound;
		public FsmString soundPrefix;

		[Tooltip(".")]
		public bool everyFrame = false;

		[System.Serializable]
		public class TimeSettings
		{
			[UIHint(UIHint.Variable)]
			public FsmFloat timeVar;
			public bool withinOneLoop = false;
		}
		
		Animation _animComponent;
		
		/// <summary>
		/// Each failed check logs an error, finishes the action and returns false, so OnEnter stops
		/// before any value is read. On success, _animComponent is cached for GetSettings.
		/// </summary>
		private bool VerifyInputData()
		{
			GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
			if(go == null)
			{
				Debug.LogError("Missing 'gameObject' value in 'LA_GetAnimationSettings' action at " + Time.time + " from " + base.Owner.name);
				Finish();
				return false;
			}

			if(string.IsNullOrEmpty(animClipName.Value))
			{
				Debug.LogError("Missing 'animClipName' value in 'LA_GetAnimationSettings' action at " + Time.time + " from " + base.Owner.name);
				Finish();
				return false;
			}

            _animComponent = go.GetComponent<Animation>();
            if (_animComponent == null)
            {
                Debug.LogError("Missing animation component on 'gameObject'! In 'LA_GetAnimationSettings' action at " + Time.time + " from " + base.Owner.name);
                Finish();
                return false;
            }
			if(_animComponent[animClipName.Value] == null)
			{
				Debug.LogError("Missing clip with name '" + animClipName.Value + "' in animation component on 'gameObject'! In 'LA_GetAnimationSettings' action at " + Time.time + " from " + base.Owner.name);
				Finish();
				return false;
			}
			return true;
		}

		private void GetSettings()
		{
			// Only variables that are not None are written, so unused outputs can be left empty in
			// the editor.
			if(!speed.IsNone) speed.Value = _animComponent[animClipName.Value].speed;
			if(!time.timeVar.IsNone) 
			{
				// With withinOneLoop, the time wraps into one loop: a length of 2 and a time of 5
				// give 1.
				if(time.withinOneLoop) time.timeVar.Value = _animComponent[animClipName.Value].time % _animComponent[animClipName.Value].length;
				else time.timeVar.Value = _animComponent[animClipName.Value].time;
			}

			// With the example above, 2 - 1 = 1 second is left in the current loop.
			if(!remainingTime.IsNone) remainingTime.Value = _animComponent[animClipName.Value].length - _animComponent[animClipName.Value].time % _animComponent[animClipName.Value].length;

			if(!normalizedTime.timeVar.IsNone) 
			{
				// A normalized time of 2.5 gives 0.5 here, and remainingNTime below becomes 0.5.
				if(normalizedTime.withinOneLoop) normalizedTime.timeVar.Value = _animComponent[animClipName.Value].normalizedTime % 1;
				else normalizedTime.timeVar.Value = _animComponent[animClipName.Value].normalizedTime;
			}

			if(!remainingNTime.IsNone) remainingNTime.Value = 1 - _animComponent[animClipName.Value].normalizedTime % 1;

			// This is the real playback duration: a length of 2 at speed -0.5 gives 4 seconds. The
			// absolute value keeps reversed playback positive.
			if(!length.IsNone) length.Value = _animComponent[animClipName.Value].length / Mathf.Abs(_animComponent[animClipName.Value].speed);

			// Only WrapMode.Loop counts as looped; other wrap modes give false.
			if(!isLooped.IsNone) isLooped.Value = (_animComponent[animClipName.Value].wrapMode == WrapMode.Loop);

			if(!withSound.IsNone) withSound.Value = ScenarioUtilsExtended.CheckSound(soundPrefix.Value, animClipName.Value);
		}

		public override void Reset()
		{
			gameObject = null;

			animClipName = null;
			speed = null;
			time = null;
			normalizedTime = null;
			length = null;

			isLooped = null;
		}
		
		public override void OnEnter()
		{
			if(!VerifyInputData()) return;
			
			// When everyFrame is set, the action does not finish, and OnUpdate refreshes the
			// values each frame.
			if(!everyFrame)
			{
				GetSettings();
				
				Finish();
			}
		}
		
		public override void OnUpdate()
		{
			GetSettings();
		}
	}
}
