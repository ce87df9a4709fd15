/*
 * Ends a sound on this object and then destroys the whole object. FollowSound waits for playback
 * to end, while FadeSound lowers the volume to zero over a set time. Both reset the mode flags
 * first. Update then acts only on the mode that is set. If no AudioSource is found, only this
 * component is removed.
 */
using UnityEngine;

public class AudioSourceFader : MonoBehaviour {

	private AudioSource _source;
	private bool _enabled = false;
	private bool _followSound = false;
	private bool _fadeSound = false;
	private float _timer;

	private float _fadingDuration = 1f;

	private float _startVolume = 1f;

	/// <summary>
	/// The object is renamed at once but survives one more second before it is destroyed.
	/// </summary>
	private void DestroyThisObject () {
        gameObject.name = "ToDelete";
        Destroy(gameObject, 1f);
    }

	public void FollowSound () {
		// A fade in progress cannot be replaced by following; the fade always wins.
		if(_fadeSound)
			return;

		_enabled = false;
		_followSound = false;
		_fadeSound = false;

		
		_source = gameObject.GetComponent<AudioSource>();
		if(_source == null) {
			Destroy(this);
			return;
		}

		_enabled = true;
		_followSound = true;
	}

	public void FadeSound () {
		FadeSound(0.5f);
	}

	public void FadeSound (float duration = 0.5f) {
		_enabled = false;
		_followSound = false;
		_fadeSound = false;

		if(_source == null) {
			_source = gameObject.GetComponent<AudioSource>();
			if(_source == null) {
				Destroy(this);
				return;
			}
		}

		if(!_source.isPlaying) {
			DestroyThisObject();
			return;
		}

		_fadingDuration = duration;
		_timer = _fadingDuration;

		_startVolume = _source.volume;

		_enabled = true;
		_fadeSound = true;
	}

	void Update () {
		if(_enabled) {
			if(_followSound) {
				// A non-looping clip counts as finished once its playback time reaches its length,
				// even if isPlaying is still true.
				if(!_source.isPlaying || (!_source.loop && _source.time/_source.clip.length >= 1f)) {
					_enabled = false;
					_followSound = false;

					_source.Stop();
					DestroyThisObject();
				}
			}
			else if(_fadeSound) {
				_timer -= Time.deltaTime;
				if(_timer <= 0 || !_source.isPlaying) {
					_enabled = false;
					_fadeSound = false;
					_source.volume = 0f;

					DestroyThisObject();
				}
				else {
					// Linear fade: with start volume 0.8 and duration 0.5, after 0.25 s the timer
					// is 0.25 and the volume becomes 0.8 * 0.5 = 0.4.
					_source.volume = _startVolume * (_timer / _fadingDuration);
				}
			}
		}
	}
}
