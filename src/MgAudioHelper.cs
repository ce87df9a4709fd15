/*
 * Plays UI click sounds through one shared AudioSource and other clips through per-call sources.
 * Click binds the shared source lazily: from a given object, from an existing scene object with
 * the default name, or from a new persistent object whose clip comes from the uriClick setting.
 * ResetAudioClick drops that binding so the next Click binds again. Play reuses or adds an
 * AudioSource on a game object, by default a new child of the main camera, and can schedule that
 * object's destruction once the clip should have finished.
 */
using UnityEngine;

/// <summary>
/// UnityEngine.Resources audio helper.
/// </summary>
public static class MgAudioHelper
{
	const string defAudioObjectName = "_auto_AudioClick";
	/// <summary>
	/// Shared by every Click. A source created here survives scene loads because its object is
	/// marked DontDestroyOnLoad.
	/// </summary>
	static AudioSource _audioSourceClick = null;

	#region Private Methods

	static bool _InitAudioClick(string audioObjectName = defAudioObjectName, string audioClip = "")
	{
		if (string.IsNullOrEmpty(audioClip)) {
			audioClip = AppSettings.instance.ui.uriClick;
		}

		// An existing object with this name is reused as found; its clip and settings are not set
		// again.
		var go = GameObject.Find(audioObjectName);
		if (go == null) {
			go = new GameObject(audioObjectName, typeof(AudioSource));
			GameObject.DontDestroyOnLoad(go);
			_audioSourceClick = go.GetComponent<AudioSource>();
			_audioSourceClick.playOnAwake = false;
			_audioSourceClick.rolloffMode = AudioRolloffMode.Custom;
			_audioSourceClick.maxDistance = 1000000f;
			_audioSourceClick.clip = Resources.Load<AudioClip>(audioClip);
		} else {
			_audioSourceClick = go.GetComponent<AudioSource>();
		}

		return _audioSourceClick != null;
	}

	#endregion

	#region Public Methods

	/// <summary>
	/// Init the audio click.
	/// </summary>
	/// <param name="audioObject">Audio object.</param>
	public static bool InitAudioClick(GameObject audioObject)
	{
		// Unity treats a destroyed object as false here. A given object without an AudioSource
		// leaves the shared source null, and the default object is not tried.
		if (audioObject) {
			_audioSourceClick = audioObject.GetComponent<AudioSource>();
		} else {
			_InitAudioClick();
		}

		return _audioSourceClick != null;
	}

	/// <summary>
	/// Resets the audio click. Forcing the assignment _audioSourceClick = null;
	/// </summary>
	public static void ResetAudioClick()
	{
		_audioSourceClick = null;
	}

	/// <summary>
	/// Click the specified volume and audioObject.
	/// </summary>
	/// <param name="volume">Volume.</param>
	/// <param name="audioObject">Audio object.</param>
	public static void Click(float volume = 1f, GameObject audioObject = null)
	{
		var success = true;
		// This is also true after the shared source's object has been destroyed, which makes Click
		// bind again.
		if (!_audioSourceClick) {
			success = InitAudioClick(audioObject);
		}
		
		if (success) {
			_audioSourceClick.volume = volume;
			_audioSourceClick.Play();
		}
	}

	/// <summary>
	/// Play the specified clip, volume, loop, speed, autoDestroy and audioObject.
	/// </summary>
	/// <param name="clip">Clip.</param>
	/// <param name="volume">Volume.</param>
	/// <param name="loop">If set to <c>true</c> loop.</param>
	/// <param name="speed">Speed.</param>
	/// <param name="autoDestroy">If set to <c>true</c>  destroying the object after playing the clip.</param>
	/// <param name="audioObject">Audio object.</param>
	public static AudioSource Play(AudioClip clip, float volume = 1f, bool loop = false, float speed = 1f, bool autoDestroy = true, GameObject audioObject = null, float maxDistance = 1000000f)
	{
		if (clip == null) {
			return null;
		}

		if (!audioObject) {
			var mainCamera = Camera.main;
			if (mainCamera == null) {
				return null;
			}

			audioObject = new GameObject("_auto_audio_" + clip.name);
			audioObject.transform.parent = mainCamera.transform;
			audioObject.transform.localPosition = Vector3.zero;
			audioObject.transform.localScale = Vector3.one;
			audioObject.transform.localRotation = Quaternion.identity;
		}

		var audio = audioObject.GetComponent<AudioSource>();
		if (audio == null) {
			// Rolloff and maxDistance are set only on a newly added source; an existing source
			// keeps its own settings.
			audioObject.AddComponent<AudioSource>();
			audio = audioObject.GetComponent<AudioSource>();
			audio.playOnAwake = false;
			audio.rolloffMode = AudioRolloffMode.Custom;
			audio.maxDistance = maxDistance;
		}

		audio.clip = clip;
		audio.volume = volume;
		// Pitch equal to speed changes the playing time. Example: a 2 s clip at speed 2 lasts 1 s,
		// and the object is destroyed at 1.2 s. With autoDestroy, a looping clip is also destroyed
		// after one pass, and so is a passed-in audioObject.
		var delayPlay = clip.length / speed;
		audio.loop = loop;
		audio.pitch = speed;
		
		if (autoDestroy) {
			GameObject.Destroy(audioObject, delayPlay + 0.2f);
		}

		audio.Play();

		return audio;
	}

	#endregion
}
