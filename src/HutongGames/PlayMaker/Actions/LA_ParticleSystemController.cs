/*
 * Finds a ParticleSystem and plays, pauses or stops it when the state is entered. The system comes
 * either from the owner-default target or from an object variable. With a delay, OnUpdate counts
 * frame time, starting from startTimerValue, before the command runs. The action finishes as soon
 * as the command is issued.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("BabyWizard")]
	[Tooltip(".")]
	public class LA_ParticleSystemController : FsmStateAction {

        public enum ActionType {
			Play,
			Pause,
			Stop
		}

		[Tooltip(".")]
		public bool specifyObj;

		public FsmOwnerDefault particleSystemObj;

		public FsmObject particleSystem;

		public ActionType actionType;

		public bool includeChildren;

        public bool clearParticles;

		public float delay;

		public FsmFloat startTimerValue;

		private ParticleSystem _particleSystem;

		private float _timer;

		public override void Reset() {
			specifyObj = false;
			actionType = ActionType.Play;
			includeChildren = false;
            clearParticles = false;
			delay = 0;
			startTimerValue = new FsmFloat {Value = 0};
		}


		public override void OnEnter() {
			_particleSystem = null;
			// specifyObj selects the GameObject route. Otherwise the object variable is used, and
			// it must hold a ParticleSystem for the cast.
			if (specifyObj) {
				GameObject go = Fsm.GetOwnerDefaultTarget(particleSystemObj);
				if (go != null) {
					_particleSystem = go.GetComponent<ParticleSystem>();
				}
			} else {
				if (!particleSystem.IsNone && particleSystem.Value != null) {
					_particleSystem = (ParticleSystem)particleSystem.Value;
				}
			}

			// When no system is found, the action ends without issuing any command.
			if (_particleSystem == null) {
				if (UnityEngine.Debug.isDebugBuild) {
					UnityEngine.Debug.LogWarning("No particle system was found! 'LA_ParticleSystemController' "
					                             + "action will finish its execution. From 'LA_ParticleSystemController' script on '"
					                             + Owner.name + "' object at " + Time.time + ".");
				}
				Finish();
				return;
			}

			// A delay below 0.01 s counts as none. A preset startTimerValue shortens the wait:
			// delay 0.5 with a start of 0.2 leaves about 0.3 s, and a start at or past the delay
			// fires at once.
			if (delay >= 0.01f && (startTimerValue.IsNone || startTimerValue.Value < delay)) {
				if (startTimerValue.IsNone) {
					_timer = 0f;
				} else {
					_timer = startTimerValue.Value;
				}
			} else {
				ControlParticleSystem();
				Finish();
			}
		}


		public override void OnUpdate() {
			// The command runs on the first frame after the count reaches delay, so the real wait
			// can exceed delay by up to one frame.
			if (_timer < delay) {
				_timer += Time.deltaTime;
			} else {
				ControlParticleSystem();
				Finish();
			}
		}


		private void ControlParticleSystem() {
			if (actionType == ActionType.Play) {
				_particleSystem.Play(includeChildren);
			}
			else if (actionType == ActionType.Pause) {
				_particleSystem.Pause(includeChildren);
			}
			else if (actionType == ActionType.Stop) {
				_particleSystem.Stop(includeChildren);
                // clearParticles is only honoured for Stop.
                if (clearParticles) {
					_particleSystem.Clear(includeChildren);
				}
			}
		}


		public override void OnExit() {
			_particleSystem = null;
		}
	}
}
