/*
 * Plays a named sound through ScenarioUtilsExtended.PlaySound1, either at once or after a delay
 * counted in OnUpdate, and finishes once the call is made. The sound prefix is resolved on entry
 * from soundObjPrefix, or from the owner's name when that is empty.
 */
using UnityEngine;
using Object = UnityEngine.Object;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("BabyWizard")]
	[Tooltip("Простое воспроизведение анимационного клипа на объекте с учетом "
	         + "активного состояния анимационного компонента.")]
	public class LA_PlaySound : FsmStateAction {

		public enum WrapModeShortList {

			Once = 0,

			Loop = 1
		}
	
		[RequiredField]
		[Tooltip("Имя клипа.")]
		public FsmString clipName;
	
		[Tooltip("Скорость клипа.")]
		public FsmFloat speed;
	
		public WrapModeShortList wrapMode;

		public FsmFloat soundVolume;
	
		public FsmString soundObjPrefix;

        public FsmBool withDelay;

        public FsmFloat delay;



		private string _soundPrefix;
		
		private bool _wait = false;
		private float _timer;


		private void VerifyInputData() {
			if (soundObjPrefix.IsNone || string.IsNullOrEmpty(soundObjPrefix.Value)) {
				_soundPrefix = Owner.gameObject.name;
			}
			else {
				_soundPrefix = soundObjPrefix.Value;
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
		
		
		private void PlayNewClip() {
			// The loop flag is true only for Loop. The fourth argument is always false.
			ScenarioUtilsExtended.PlaySound1(_soundPrefix, clipName.Value, soundVolume.Value,
				speed.Value, false, ConvertWrapMode(wrapMode) == WrapMode.Loop);
		}

	
		public override void Reset() {
            speed = 1;
            wrapMode = WrapModeShortList.Once;
            soundVolume = 1f;
            soundObjPrefix = string.Empty;
            withDelay = false;
            delay = 1f;
        }
		
		
		public override void OnEnter() {
			VerifyInputData();
            // withDelay off, an unset delay or a delay of 0.01 s or less all play at once.
            if (!withDelay.Value || delay.IsNone || delay.Value <= 0.01f) {
				PlayNewClip();
				Finish();
			}
			else {
				_timer = 0f;
				_wait = true;
            }
        }
		
				
		public override void OnUpdate() {
			if (_wait) {
				_timer += Time.deltaTime;
				
				// The sound plays on the first frame where elapsed time reaches delay. For
				// example, a delay of 1 with 0.3 s frames fires on the fourth frame, at 1.2 s.
				if (_timer >= delay.Value) {
					_wait = false;
					PlayNewClip();
					Finish();
				}
			}
		}
		
		
	}
}
