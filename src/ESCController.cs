/*
 * Handles the Escape key through a global singleton that survives scene loads. On key release it
 * first checks whether AppState reports an open UI view; if so, it finds that view by name and
 * triggers the view's close component. Otherwise it triggers the OpenUIView on this object if
 * there is one. Failing that, it hands Escape to the most recently added ESCItem in EscSeq, and as
 * a last step calls DoObject.TryDoEsc. After a close, Escape is ignored until the view is gone or
 * one second has passed.
 */
using UnityEngine;
using System.Collections.Generic;

public class ESCController : GlobalSingletonBehaviour<ESCController> 
{
	public List<GameObject> EscSeq;
	public ESCDoWhenPresEsc DoObject;
	[HideInInspector]
	public string cpUIViewName        = "CPUIViewControl_P";
	[HideInInspector]
	public string pgUIViewName        = "parentalGateUIView_P(Clone)";
	[HideInInspector]
	public string settingsUIViewName  = "SettingsUIView_P(Clone)";
	[HideInInspector]
	public string buyFullUIViewName   = "GetFullUIView_P(Clone)";
	[HideInInspector]
	public string helpUIViewName      = "ExitUIView_P(Clone)";

	AppState _appState;
	bool _destroyingView;
	GameObject _closingView;
	OpenUIView _exitView;
	float _timeClose = 0f;

	void Awake ()
	{
		DontDestroyOnLoad(gameObject);
		// EscSeq works as a stack: ESCItem pushes its object on enable and removes it on disable,
		// and Escape goes to the last entry.
		EscSeq = new List<GameObject>(5);
	}


	void CloseView ()
	{
		_destroyingView = false;
		// The cross-promotion flag is checked first and wins over any other flag; it closes
		// through CPUIViewClose rather than CloseUIView.
		if((_appState.UIViewMode & MageAppUIViewMode.CrossPromotionView) == MageAppUIViewMode.CrossPromotionView)
		{
			_closingView = GameObject.Find(cpUIViewName);

            if (_closingView != null)
            {
                CPUIViewClose _CPUIViewClose = _closingView.GetComponentInChildren<CPUIViewClose>();

                if (_CPUIViewClose == null)
                {
                    return;
                }

                _CPUIViewClose.Invoke("DoTouch", 0f);
            }
		}
		else
		{
			string desiredUIViewName = string.Empty;

			// The parental gate is found with a bit test, so it wins even when combined with other
			// flags; the switch below matches only when the mode is exactly one view.
			if((_appState.UIViewMode & MageAppUIViewMode.ParentalGateView) == MageAppUIViewMode.ParentalGateView)
			{
				desiredUIViewName = pgUIViewName;
			}
			else
			{
				switch(_appState.UIViewMode)
				{
					case MageAppUIViewMode.SettingsView:
						desiredUIViewName = settingsUIViewName;
						break;
					case MageAppUIViewMode.HelpView:
						desiredUIViewName = helpUIViewName;
						break;
					case MageAppUIViewMode.BuyFullVersionView:
						desiredUIViewName = buyFullUIViewName;
						break;
					default:
						// Any other mode closes nothing and leaves the guard off.
						return;
				}
			}

            _closingView = GameObject.Find(desiredUIViewName);

            if (_closingView != null)
            {
                CloseUIView _CloseUIView = _closingView.GetComponentInChildren<CloseUIView>();

                if (_CloseUIView == null)
                {
                    return;
                }

                _CloseUIView.Invoke("DoTouch", 0f);
            }
		}

		// This is also reached when the named view is not found; in that case Update clears the
		// guard on the next frame because _closingView is null.
		MgAudioHelper.Click();
		_destroyingView = true;
		_timeClose = Time.time;
	}

	void Start ()
	{
		_appState = AppState.instance;
		_exitView = GetComponent<OpenUIView>();
	}
	
	void Update ()
	{
		if(_destroyingView)
		{
			// Example: a close at Time.time 10.0 blocks Escape until the view object is destroyed
			// or Time.time passes 11.0.
			if(_closingView == null || Time.time - _timeClose > 1f )
			{
				_destroyingView = false;
				_closingView = null;
			}

			return;
		}

		if(Input.GetKeyUp(KeyCode.Escape))
		{
			if(_appState.UIViewMode != MageAppUIViewMode.None)
			{
                if(ButtonWidget.countTouchInProcess > 0)
                    return;

				CloseView();
				return;
			}

			if(_exitView != null)
			{
				MgAudioHelper.Click();
				_exitView.Invoke("DoTouch", 0f);
				return;
			}
			
			if(EscSeq != null && EscSeq.Count > 0)
			{
				// Every EscSeq entry must carry an ESCItem component.
				EscSeq[EscSeq.Count - 1].GetComponent<ESCItem>().DoEsc();
				return;
			}
			
			if(DoObject != null)
				DoObject.TryDoEsc();
		}
	}

	void OnDestroy ()
	{
		_appState		 = null;
		_exitView 		 = null;
		_closingView 	 = null;
		EscSeq.Clear();
		EscSeq = null;
	}
	
	public void AddEscWaiting (GameObject item)
	{
		EscSeq.Add(item);
	}


	public void ClearEscWaiting (GameObject item)
	{
        // An empty list returns silently. Remove deletes only the first matching entry, so if the
        // item is not in the list the count stays the same and an error is logged.
        int before = EscSeq.Count;

        if (before <= 0)
        {
            return;
        }

		EscSeq.Remove(item);

        if (EscSeq.Count >= before)
        {
            Debug.LogError("CANT DEL "+item.name);
        }
	}
}
