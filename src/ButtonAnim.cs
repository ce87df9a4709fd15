/*
 * Plays a scale bounce on the button, or on Target if it is set, after a tap, and invokes OnFinish
 * when the curve ends. A press scales the transform to MouseDownReactionScale and an exit or
 * release restores it. A release with no exit in between calls StartAnimation. While one bounce
 * runs, the static isBusy flag and AppState.instance.lockWidgets block every other ButtonAnim, and
 * Disable clears them. LOCK_ALL_BUTTONS blocks all of this input at once.
 */
using UnityEngine;
using UnityEngine.Events;


public class ButtonAnim : MonoBehaviour
{
	/// <summary>
	/// The default keys run from 0 to 0.43 s, start at 1.2, dip to 0.85 and settle at 1, so the
	/// bounce lasts 0.43 s.
	/// </summary>
	public AnimationCurve Curve = new AnimationCurve(new Keyframe(0f, 1.2f), new Keyframe(0.05f, 1.22f), new Keyframe(0.2f, 0.85f), new Keyframe(0.3f, 1.08f), new Keyframe(0.38f, 0.96f), new Keyframe(0.43f, 1f));
	public bool CanExecute = true;
	[Header("Events:")]
	public UnityEvent OnStart;
	public UnityEvent OnFinish;

	[Header("Animation parametrs:")]
	public GameObject Target;
	public bool PlayOnClickSound;
	public AudioClip ClickSound;
	public AudioSource SoundSources;
	
	[Header("Reaction parametrs:")]
	public bool MouseDownReaction = true;
	public Vector3 MouseDownReactionScale = new Vector3(1.2f, 1.2f, 1f);
	bool _noExit = true;
	Vector3 MouseDownReactionDefaultScale = Vector3.one;
	
	bool _enable;
	Vector3 _scale = Vector3.one;
	Transform _transform;
	float _time;
	float _timeEnd;
		
	/// <summary>
	/// Shared by all instances, so only one button can animate at a time.
	/// </summary>
	static bool isBusy;
	bool _mouseDownWaitEnd;

	public static bool LOCK_ALL_BUTTONS;
	
	
	void Start ()
	{
		if(LOCK_ALL_BUTTONS)
			return;
		
		if(!CanExecute)
			return;
	}
	

	public void StartAnimation ()
	{	
		if(LOCK_ALL_BUTTONS)
			return;
		
		if(_enable)
			return;
			
		if(isBusy)
			return;
		
		if(ButtonWidget.countTouchInProcess > 0)
			return;

		if(Curve == null)
			return;
		
		if(Curve.length < 2)
			return;
		
		

		
		// Both locks stay on until Disable runs, either from Update at the curve's end or from
		// OnDestroy.
		AppState.instance.lockWidgets = true;
		isBusy = true;
		
		if(Target == null)
			_transform = transform;
		else
			_transform = Target.transform;
		
		if(PlayOnClickSound)
		{
			if(ClickSound != null)
			{
				// With no SoundSources, the main camera's AudioSource is used if it has one.
				if(SoundSources != null)
					SoundSources.PlayOneShot(ClickSound);
                    else
                if(Camera.main.GetComponent<AudioSource>())
                        Camera.main.GetComponent<AudioSource>().PlayOneShot(ClickSound);
			}
		}
		
		_scale = _transform.localScale;
		_enable = true;
		
		// _timeEnd becomes the latest key time, which is 0.43 for the default curve.
		foreach(Keyframe k in Curve.keys)
		{
			if(k.time >= _timeEnd)
				_timeEnd = k.time;
		}
		
        OnStart.Invoke();
	}
	
    


	public void OnMouseDownMT ()
	{
		if(LOCK_ALL_BUTTONS)
			return;
		
		if(!CanExecute)
			return;
		
		if(ButtonWidget.countTouchInProcess > 0)
			return;
		
		if(isBusy)
			return;

		_noExit = true;
		
		if(MouseDownReaction)
		{
			if(Target == null)
				_transform = transform;
			else
				_transform = Target.transform;

			// The scale before the press is saved so that an exit or a release can restore it.
			MouseDownReactionDefaultScale = _transform.localScale;
			_transform.localScale = MouseDownReactionScale;
		}
		
		_mouseDownWaitEnd = true;
	}
	
	
	
	public void OnMouseExitMT ()
	{
		if(LOCK_ALL_BUTTONS)
			return;
		
		_noExit = false;
		
		if(_mouseDownWaitEnd)
		{
			if(_transform == null)
			{
				if(Target == null)
					_transform = transform;
				else
					_transform = Target.transform;
			}
			
			_mouseDownWaitEnd = false;
			if(MouseDownReaction)
				_transform.localScale = MouseDownReactionDefaultScale;
		}
	}
	
	
	public void OnMouseUpAsButtonMT ()
	{	

	
		if(LOCK_ALL_BUTTONS)
			return;
		
		if(!CanExecute)
			return;
		

		if(_mouseDownWaitEnd)
		{
			_mouseDownWaitEnd = false;
			
			if(_transform == null)
			{
				if(Target == null)
					_transform = transform;
				else
					_transform = Target.transform;
			}
			
			
			if(MouseDownReaction)
				_transform.localScale = MouseDownReactionDefaultScale;
		}
	

		// A release after the finger has left the button only resets the exit flag and starts
		// nothing.
		if(!_noExit)
		{
			_noExit = true;
			return;
		}
		
		StartAnimation();
	}
	
	
	
	/// <summary>
	/// Invokes OnFinish directly, without the bounce, under the same gates apart from the curve
	/// checks, and never sets isBusy.
	/// </summary>
	public void TryDoWithoutAnimations ()
	{	
		if(LOCK_ALL_BUTTONS)
			return;
		
		if(!CanExecute)
			return;
		
		if(_mouseDownWaitEnd)
			return;

		if(ButtonWidget.countTouchInProcess > 0)
			return;
		
		if(isBusy)
			return;

		if(OnFinish != null)
			OnFinish.Invoke();
	}

	
	void Update ()
	{
		if(!_enable)
			return;

		// The end is checked before time advances, so OnFinish fires one frame after the last
		// scaled frame.
		if(_time >= _timeEnd)
		{
			if(OnFinish != null)
				OnFinish.Invoke();
			
			Disable();
			return;
		}
		
		_time += Time.deltaTime;
		_scale.x = Curve.Evaluate(_time);
		_scale.y = _scale.x;
		// Only x and y follow the curve; z keeps the transform's current value.
		_scale.z = _transform.localScale.z;
		
		_transform.localScale = _scale;
	}
	
	
	void Disable ()
	{
		_enable = false;
		_scale = Vector3.one;
		_transform = null;
		_time = 0f;
		_timeEnd = 0f;
		AppState.instance.lockWidgets = false;
		isBusy = false;
	}
	
	
	/// <summary>
	/// Destroying a button in the middle of a bounce still releases the global locks.
	/// </summary>
	void OnDestroy ()
	{
		if(_enable)
			Disable();
	}
}
