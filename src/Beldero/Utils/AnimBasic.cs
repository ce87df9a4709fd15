using UnityEngine;

// One clip of a legacy Animation, played at a speed or over a duration.
namespace Beldero.Utils
{
	public class AnimBasic
	{
		readonly Animation _animation;
		readonly AnimationState _state;
		readonly string _name;

		AnimBasic(Animation animation, AnimationState state, string name)
		{
			_animation = animation;
			_state = state;
			_name = name;
		}

		// Null when the object has no Animation or no clip of that name.
		public static AnimBasic Create(GameObject go, string clipName)
		{
			var animation = go != null ? go.GetComponent<Animation>() : null;
			if (animation == null) return null;
			var state = animation[clipName];
			return state != null ? new AnimBasic(animation, state, clipName) : null;
		}

		public bool enabled {
			get {
				return _animation.enabled;
			}
			set {
				_animation.enabled = value;
			}
		}

		public WrapMode wrapMode {
			get {
				return _state.wrapMode;
			}
			set {
				_state.wrapMode = value;
			}
		}

		public float time {
			get {
				return _state.time;
			}
			set {
				_state.time = value;
			}
		}

		public float length {
			get {
				return _state.length;
			}
		}

		// With speedIsTime the speed is in clip lengths per second (1 / duration); a negative speed plays backwards from the end.
		public void Play(float speed, bool speedIsTime)
		{
			_state.speed = speedIsTime ? speed * _state.length : speed;
			_animation.Play(_name);
			if (speed < 0) _state.time = _state.length;
		}
	}
}
