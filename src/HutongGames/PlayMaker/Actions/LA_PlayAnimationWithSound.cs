/*
 * Plays a named Animation clip on a target and works out what to do about whatever clip is already
 * playing. OnEnter validates the inputs and then decides: start the new clip at once, cut the old
 * one back to its first frame and start, or let the old clip run out. Running out may mean
 * speeding the old clip up, and the new clip is queued only if it fits timeLimit. The private
 * fields carry that decision to OnUpdate, which polls until the component stops playing.
 * PlayNewAnimationClip sends startEvent and either finishes, or for a Once clip with
 * waitForFinish, waits again so that finishEvent follows the clip's end.
 */
using UnityEngine;
using Object = UnityEngine.Object;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("BabyWizard")]
	[Tooltip("Простое воспроизведение анимационного клипа на объекте с учетом "
	         + "активного состояния анимационного компонента.")]
	public class LA_PlayAnimationWithSound : FsmStateAction {

		/// <summary>
		/// Pairs another object with the sound prefix used when its animation is finished or
		/// stopped alongside the main one.
		/// </summary>
		[System.Serializable]
		public class ConnectedObjectData {

			public FsmGameObject obj;

			public string soundPrefix;
		}


		public enum TransitionType {

			Normal,

			SpeedUp
		}

		public enum WrapModeShortList {

			Once = 0,

			Loop = 1
		}


		[RequiredField]
		[Tooltip("Объект с интересующей анимацией.")]
		public FsmOwnerDefault gameObject;

		[RequiredField]
		[UIHint(UIHint.Animation)]
		public FsmString clipName;

		[Tooltip("Скорость анимационного клипа.")]
		public FsmFloat speed;

		public WrapModeShortList wrapMode;

		public FsmBool playSound;

		public FsmFloat soundVolume;

        public bool fitTiming;

		public FsmString soundObjPrefix;

		[Tooltip("Ожидается ли окончание предыдущей анимации.")]
		public bool waitForPrevAnimToEnd;

		[Tooltip("Ускорять ли переход между анимациями (SpeedUp - да, Normal - нет).")]
		public TransitionType transitionType;

		[Tooltip("[сек] Если время перехода между анимациями превышает этот лимит, текущая анимация будет ускорена "
        		+ "для сокращения времени перехода (доступна, если выбран transitionType = SpeedUp).")]
		public FsmFloat maxTransitionTime;

		[Tooltip("[сек] Если время перехода между анимациями и воспроизведения одного цикла анимации превышает этот лимит, "
				+ "новая анимация запущена не будет.")]
		public FsmFloat timeLimit;

		[Tooltip("Событие по началу анимации.")]
		public FsmEvent startEvent;

		public bool waitForFinish;

		[Tooltip("Событие по окончанию анимации. Отправляется только в случае, если выбрана опция wrapMode = Once и "
                 + "выход из состояния не осуществляется прежде чем анимация доиграет до конца.")]
		public FsmEvent finishEvent;

		public ConnectedObjectData[] connectedObjs;



		private Animation _animComponent;

		private float _speed;

		private string _soundPrefix;

		private float _soundVolume;

		/// <summary>
		/// These three fields record which clip is being waited on, whether OnUpdate should poll,
		/// and whether the new clip still plays once the wait ends.
		/// </summary>
		private string _followedAnimClipName = string.Empty;

		private bool _waitForTheEndOfLoop = false;

		private bool _haveAnotherAnimationToPlay = false;


		/// <summary>
		/// Returns the first playing clip in the component's enumeration order, or an empty string
		/// when none is playing. When several clips play at once, only one is reported.
		/// </summary>
		private string GetCurrentPlayingAnimationClip(Animation animationComponent) {
			foreach (AnimationState animState in animationComponent) {
				if (animationComponent.IsPlaying(animState.name)) {
					return animState.name;
				}
			}
			return string.Empty;
		}

        
        /// <summary>
        /// Returns false when the target, its Animation component or a clip with that name is
        /// missing, and the action then finishes. The sound prefix falls back to the target's name
        /// and speed falls back to 1. Volume is clamped to 0..1 but is only set when playSound is
        /// on; otherwise it keeps its earlier value.
        /// </summary>
        private bool ProcessInputData() {
			var go = Fsm.GetOwnerDefaultTarget(gameObject);
			if (go == null) {
				if (Debug.isDebugBuild) {
					Debug.LogWarning("Empty 'gameObject' field!");
				}
                return false;
			} else {
				_animComponent = go.GetComponent<Animation>();
				if (_animComponent == null) {
					if (Debug.isDebugBuild) {
						Debug.LogWarning("Missing animation component on '" + go.name + "' gameobject!");
					}
                    return false;
                }
                else {
					if (clipName.IsNone || string.IsNullOrEmpty(clipName.Value) || _animComponent[clipName.Value] == null) {
						if (Debug.isDebugBuild) {
							Debug.LogWarning("Wrong 'clipName' value!");
						}
                        return false;
                    }
                    else {
						if (soundObjPrefix.IsNone || string.IsNullOrEmpty(soundObjPrefix.Value)) {
							_soundPrefix = go.name;
                        }
                        else {
							_soundPrefix = soundObjPrefix.Value;
                        }

						_speed = !speed.IsNone ? speed.Value : 1;

						// Установка громкости.
						if (playSound.Value) {
							_soundVolume = !soundVolume.IsNone ? Mathf.Clamp01(soundVolume.Value) : 1f;
                        }
                        return true;
					}
				}
			}
		}


		private WrapMode ConvertWrapMode(WrapModeShortList wrapModeFromShortList) {
			if (wrapModeFromShortList == WrapModeShortList.Once) {
				return WrapMode.Once;
            }
			else {
				return WrapMode.Loop;
			}
		}


		private void SetupOldAnimationClip(string clipNameValue, float speedValue) {
			ScenarioUtilsExtended.FinishAnimationWithSound(_animComponent.gameObject, _soundPrefix,
					clipNameValue, speedValue);
		}


		private void PlayNewAnimationClip() {
			ScenarioUtilsExtended.PlayAnimationWithSound(_animComponent.gameObject, _soundPrefix,
					clipName.Value, _speed, ConvertWrapMode(wrapMode), playSound.Value, _soundVolume, fitTiming);

			Fsm.Event(startEvent);

			// Only a Once clip with waitForFinish keeps the action alive. OnUpdate then waits for
			// the component to stop, and FinishScript sends finishEvent. Every other case finishes
			// here.
			if (wrapMode == WrapModeShortList.Once && waitForFinish) {
				_haveAnotherAnimationToPlay = false;
                _waitForTheEndOfLoop = true;
                _followedAnimClipName = clipName.Value;
            } else {
				FinishScript();
			}
		}


		/// <summary>
		/// Shows the clip's first frame. The state is enabled at time 0 just long enough for Sample
		/// to apply its pose, then disabled so it does not keep running.
		/// </summary>
		private void SampleAnimation(Animation component, string clipName) {
			component[clipName].time = 0f;
			component[clipName].enabled = true;
			component.Sample();
			component[clipName].enabled = false;
		}


		/// <summary>
		/// For each connected object, passes its playing clip to FinishAnimationWithSound at the
		/// same speed given for the main clip. Objects that are unset, have no Animation or are
		/// idle are skipped.
		/// </summary>
		private void FinishConnectedAnimations(float speed) {
			GameObject obj = null;
			string currClipName = null;

			foreach (ConnectedObjectData data in connectedObjs) {
				obj = data.obj.IsNone ? null : data.obj.Value;

				if (obj != null) {
					Animation objAnimComponent = obj.GetComponent<Animation>();
					if (objAnimComponent != null && objAnimComponent.isPlaying) {
						currClipName = GetCurrentPlayingAnimationClip(objAnimComponent);

						if (!string.IsNullOrEmpty(currClipName)) {
							ScenarioUtilsExtended.FinishAnimationWithSound(obj, data.soundPrefix, currClipName, speed);
						}
					}
				}

			}
		}


		/// <summary>
		/// Unlike FinishConnectedAnimations, this does not check isPlaying first. Each reported
		/// clip is passed to FadeSound with 0.25 s and reset to its first frame.
		/// </summary>
		private void StopConnectedAnimations() {
			GameObject obj = null;
			string currClipName = null;

			foreach (ConnectedObjectData data in connectedObjs) {
				obj = data.obj.IsNone ? null : data.obj.Value;

				if (obj != null) {
					Animation objAnimComponent = obj.GetComponent<Animation>();
					if (objAnimComponent != null) {
						currClipName = GetCurrentPlayingAnimationClip(objAnimComponent);

						if (!string.IsNullOrEmpty(currClipName)) {
							ScenarioUtilsExtended.FadeSound(data.soundPrefix, currClipName, 0.25f);
							SampleAnimation(objAnimComponent, currClipName);
						}
					}
				}

			}
		}


		private void GetReadyToPlayAnimation() {
			_waitForTheEndOfLoop = false;
			_haveAnotherAnimationToPlay = false;

			// If nothing is playing, no clip is reported, or the same clip is requested again, the
			// new clip starts at once.
			if (_animComponent.isPlaying == false) {
				StopConnectedAnimations();
				PlayNewAnimationClip();
			}
			else {
				_followedAnimClipName = GetCurrentPlayingAnimationClip(_animComponent);

				if (!string.IsNullOrEmpty(_followedAnimClipName)) {
					if (_followedAnimClipName == clipName.Value) {
						PlayNewAnimationClip();
                    }
                    else {
						if (waitForPrevAnimToEnd) {
							_waitForTheEndOfLoop = true;

							// This is the real time left in the current cycle. Length 2 at speed 1
							// with normalizedTime 1.25 gives 2 * (1 - 0.25) = 1.5 s. The modulo
							// limits looped clips to their current cycle.
							float transitionDuration = _animComponent[_followedAnimClipName].length / _animComponent[_followedAnimClipName].speed
								* (1f - _animComponent[_followedAnimClipName].normalizedTime % 1f);

							float f_speed = _animComponent[_followedAnimClipName].speed;

							if (transitionType == TransitionType.SpeedUp) {
								// maxTransitionTime defaults to 1 s when unset.
								float maxDuration = maxTransitionTime.IsNone ? 1f : maxTransitionTime.Value;

								if (transitionDuration > maxDuration) {
									// The current speed raised by the factor that squeezes the
									// remainder into maxDuration: 3 s left at speed 2 with a 1 s
									// limit gives speed 6 and 1 s.
									f_speed *= transitionDuration / maxDuration;
									transitionDuration = maxDuration;
								}
							}

							// The new clip is queued only if the wait plus one cycle of the new
							// clip fits within timeLimit, which is 100 s when unset. For example,
							// 1.5 s left plus a 3 s clip at speed 1.5 gives 3.5 s.
							_haveAnotherAnimationToPlay = (transitionDuration + _animComponent[clipName.Value].length / _speed <= (timeLimit.IsNone ? 100f : timeLimit.Value));

							SetupOldAnimationClip(_followedAnimClipName, f_speed);
							FinishConnectedAnimations(f_speed);
						}
						else {
							// Without waiting, the old clip's sound is faded, its pose is reset to
							// frame 0 and connected objects are stopped before the new clip
							// starts.
							ScenarioUtilsExtended.FadeSound(_soundPrefix, _followedAnimClipName, 0.25f);
							SampleAnimation(_animComponent, _followedAnimClipName);
							StopConnectedAnimations();

							PlayNewAnimationClip();
						}
					}
                }
                else {
					StopConnectedAnimations();
					PlayNewAnimationClip();
				}
			}
		}


		/// <summary>
		/// finishEvent is sent only in the mode where the action waited for the clip to end.
		/// </summary>
		private void FinishScript() {
			if (wrapMode == WrapModeShortList.Once && waitForFinish) {
				Fsm.Event(finishEvent);
			}
			Finish();
        }


		public override void Reset() {
			gameObject = null;
			clipName = null;
			speed = 1;
			wrapMode = WrapModeShortList.Once;
			playSound = true;
			soundVolume = 1f;
            fitTiming = true;
			soundObjPrefix = string.Empty;
			connectedObjs = new ConnectedObjectData[0];
		}


		public override void OnEnter() {
			if (ProcessInputData()) {
                GetReadyToPlayAnimation();
            }
            else {
				if (Debug.isDebugBuild) {
					Debug.LogWarning("'LA_PlayAnimationWithSound' action will finish its execution. From " + 
                              		 Owner.name + "' object at " + Time.time + ".");
				}
				Finish();
			}
		}


		public override void OnUpdate() {
			// Waits until the Animation component has no clip playing at all, then either starts
			// the queued clip or ends the action.
			if (_waitForTheEndOfLoop && !_animComponent.isPlaying) {
				_waitForTheEndOfLoop = false;

				if (_haveAnotherAnimationToPlay) {
					_haveAnotherAnimationToPlay = false;
					StopConnectedAnimations();
					PlayNewAnimationClip();
                }
                else {
					FinishScript();
				}
			}
		}
	}
}
