/*
 * Handles release of the Escape key. While AppState reports an open UI view, CloseView finds that
 * view by name and triggers its close component. Otherwise the exit view is triggered and the
 * three object lists are processed. After a close, _destroyingView blocks Escape until the view
 * object is gone or one second has passed. Start must fill _appState before Update reads it.
 */
using UnityEngine;

public class UIViewRecognizer : MonoBehaviour 
{
	public GameObject[] BreakEscIfActive;
	public GameObject[] CloseWhenPressEsc;
	public bool CanOpenExit = false;
	public GameObject[] OpenWhenPressEsc;

	public string cpUIViewName = "CPUIViewControl_P";
	public string pgUIViewName = "parentalGateUIView_P(Clone)";
	public string settingsUIViewName = "SettingsUIView_P(Clone)";
	public string buyFullUIViewName = "GetFullUIView_P(Clone)";
	public string helpUIViewName = "ExitUIView_P(Clone)";

	private AppState _appState;
	private bool _destroyingView;
	private GameObject _obj;
	private OpenUIView _exitView;

	private float _timeClose;

	private void CloseView()
	{
		_destroyingView = false;

		// The cross-promotion flag is tested first, so it takes precedence over every other mode
		// bit.
		if((_appState.UIViewMode & MageAppUIViewMode.CrossPromotionView) == MageAppUIViewMode.CrossPromotionView)
		{
			_obj = GameObject.Find(cpUIViewName);
			if(_obj != null) 
			{
				CPUIViewClose cp = _obj.GetComponentInChildren<CPUIViewClose>();
				// A missing close component returns before the click and before _destroyingView is
				// set, so the next Escape tries again.
				if(cp == null) return;
				cp.Invoke("DoTouch", 0f);
			}
		}
		else
		{
			string name = string.Empty;
			// Parental gate is tested as a flag. The other modes must match exactly, so any other
			// combination reaches default and does nothing.
			if((_appState.UIViewMode & MageAppUIViewMode.ParentalGateView) == MageAppUIViewMode.ParentalGateView) name = pgUIViewName;
			else switch (_appState.UIViewMode)
				{
				case MageAppUIViewMode.SettingsView: name = settingsUIViewName; break;
				case MageAppUIViewMode.HelpView: name = helpUIViewName; break;
				case MageAppUIViewMode.BuyFullVersionView: name = buyFullUIViewName; break;
				default: return;
				}
			
			_obj = GameObject.Find(name);
			// If no object has that name, the code still clicks and sets _destroyingView. Update
			// then clears it on the next frame because _obj is null.
			if(_obj != null) 
			{
				CloseUIView closeUIView = _obj.GetComponentInChildren<CloseUIView>();
				if(closeUIView == null) return;
				closeUIView.Invoke("DoTouch", 0f);
			}		
		}
		MgAudioHelper.Click();
		_destroyingView = true;
		_timeClose = Time.time;
	}
	void OnCloseUIView(MageAppUIViewMode mode) {
	   
	}
	void OnBreakCloseUIView(MageAppUIViewMode mode) {
	    
	}
	void Start()
	{
		_appState = AppState.instance;
		_exitView = GetComponent<OpenUIView>();
	}

	void Update()
	{
		if(_destroyingView)
		{
			// Limits the wait to one second in case the closed view is never destroyed.
			if(_obj == null || Time.time - _timeClose > 1f) 
			{
				_destroyingView = false;
				_obj = null;
			}
		}
		else  if(Input.GetKeyUp(KeyCode.Escape)) 
		{
			if(_appState.UIViewMode != MageAppUIViewMode.None) 
			{
				// Escape is ignored while any button touch is still in progress.
				if(ButtonWidget.countTouchInProcess <= 0) CloseView();
			} else
			{
				if(_exitView != null) {
					MgAudioHelper.Click();
					_exitView.Invoke("DoTouch", 0f);
				}
				// The first active BreakEscIfActive object stops the rest. Otherwise only the
				// first active CloseWhenPressEsc object is hidden per press. Only then, and only
				// with CanOpenExit, are all OpenWhenPressEsc objects shown.
				for(int i=0;i<BreakEscIfActive.Length;i++)
					if(BreakEscIfActive[i] != null && BreakEscIfActive[i].activeSelf) return;
				for(int i=0;i<CloseWhenPressEsc.Length;i++)
					if(CloseWhenPressEsc[i] != null && CloseWhenPressEsc[i].activeSelf) 
					{
						CloseWhenPressEsc[i].SetActive(false);
						return;
					}
				if(!CanOpenExit) return;
				for(int i=0;i<OpenWhenPressEsc.Length;i++)
					if(OpenWhenPressEsc[i] != null) OpenWhenPressEsc[i].SetActive(true);
			}
		}
	}

	void OnDestroy()
	{
		_appState = null;
		_exitView = null;
		_obj = null;
	}
}
