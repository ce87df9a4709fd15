/*
 * Shows and hides a single full-version offer view and routes taps on its buttons, all coordinated
 * through Messenger broadcasts. GFVController listens for "mg_gfvCreateUIView" and
 * "mg_gfvCloseUIView". On create it instantiates a prefab chosen by language, adds its view-mode
 * bits to AppState.uiViewMode and remembers the sender. On close it raises __isclosing, waits the
 * configured time, then tears the view down through RealaseUIView. GFVCloseView (button or Escape)
 * and GetFullVersionButton both end by broadcasting the close message; GetFullVersionButton also
 * reads senderEvent to name its analytics events.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.Analytics;

public class GFVController : GlobalSingletonBehaviour<GFVController> {

	GameObject 			_gfvUIViewInstance;
	/// <summary>
	/// Mode bits this controller added to AppState.uiViewMode; None means no view is open, and
	/// RealaseUIView removes exactly these bits.
	/// </summary>
	MageAppUIViewMode	_gfvUIViewMode;
	/// <summary>
	/// Sender given at creation, exposed through senderEvent until RealaseUIView clears it.
	/// </summary>
	GameObject 			_senderEvent;

	bool CreateUIView(GameObject parentUIView, GameObject sender) {

		// Only one view at a time: a second request while an instance or its mode is still set
		// does nothing and returns false.
		if (_gfvUIViewInstance != null || _gfvUIViewMode != MageAppUIViewMode.None) {
			return false;
		}

		Dictionary<MageAppUILang, string> paths = AppSettings.instance.iap.getFullVersionUriPrefabs;		
		// The prefab path is looked up by the current language, with the default UI language
		// passed as the fallback key.
		string path = paths.SafeGetByDefKey(AppState.instance.currentLang, AppSettings.instance.ui.defaultLang);
		var prefab = Resources.Load(path) as GameObject;
		if (prefab == null) {
			return false;
		}
		_gfvUIViewInstance = Instantiate(prefab);
		_gfvUIViewMode = AppSettings.instance.iap.getFullVersionViewMode;
		// OR-ing keeps whatever modes other views already set; RealaseUIView later masks out only
		// these bits.
		AppState.instance.uiViewMode |= _gfvUIViewMode;
		_gfvUIViewInstance.name = prefab.name;
		_senderEvent = sender;		
		// Setting the parent changes the local transform, so the prefab's local position and scale
		// are copied back afterwards; with no parent the instance keeps its own values at the
		// scene root.
		if (parentUIView) {
			_gfvUIViewInstance.transform.parent = parentUIView.transform;
			_gfvUIViewInstance.transform.localPosition = prefab.transform.localPosition;
			_gfvUIViewInstance.transform.localScale = prefab.transform.localScale;
		}

		return true;
	}

	void OnCreateUIView(GameObject parentUIView, GameObject sender = null) {
		
		var showUIView = CreateUIView(parentUIView, sender);
		// Listeners receive true only when a new view was created; a request made while one is
		// open broadcasts false.
		Messenger.Broadcast<bool>("mg_gfvShowUIView", showUIView);
	}

	/// <summary>
	/// True from the start of a close until its delayed callback finishes; close buttons read it
	/// through isClosingView to ignore taps meanwhile.
	/// </summary>
	bool __isclosing;
	public bool isClosingView {
		get {
			return __isclosing;
		}
	}

	void OnCloseUIView() {
		if (__isclosing || _gfvUIViewInstance == null) {
			return;
		}
		__isclosing = true;

		AppSettings.IAPSettings settings = AppSettings.instance.iap;		
		if (settings.broadcastPMEvents) {
			PlayMakerFSM.BroadcastEvent("MG_GFV_BEFORE_CLOSE_UIVIEW");
		}
		// Destruction waits timeWaitBeforeClose seconds so handlers of the PlayMaker "before
		// close" event can run first; the flag is cleared in the callback whatever RealaseUIView
		// returns.
		StartCoroutine(MgCoroutineHelper.WaitThenCallback(settings.timeWaitBeforeClose, () => {
			
			if (RealaseUIView()) {			
				Messenger.Broadcast("mg_gfvAfterCloseUIView");
				if (settings.broadcastPMEvents) {
					PlayMakerFSM.BroadcastEvent("MG_GFV_CLOSE_UIVIEW");
				}
			}
			
			__isclosing = false;
		}));
	}
	
	/// <summary>
	/// Tears the view down at once, without the delay. Returns true only if a mode was set, so the
	/// after-close events fire once; a second call finds the mode None and returns false.
	/// </summary>
	public bool RealaseUIView() {
		_senderEvent = null;
		AppState.instance.uiViewMode &= ~_gfvUIViewMode;
		bool result = (_gfvUIViewMode == MageAppUIViewMode.None) ? false : true;
		_gfvUIViewMode = MageAppUIViewMode.None;
		if (_gfvUIViewInstance != null) {
			Destroy(_gfvUIViewInstance);
			_gfvUIViewInstance = null;
		}
		return result;
	}

	public GameObject senderEvent {
		get {
			return _senderEvent;
		}
	}
	
	#region GlobalSingletonBehaviour
	
	protected override void DoAwake() {
		Messenger.AddListener<GameObject, GameObject>("mg_gfvCreateUIView", OnCreateUIView);
		Messenger.AddListener("mg_gfvCloseUIView", OnCloseUIView);
	}
	
	protected override void DoDestroy () {
		// Each removal is guarded by a check that the event name is still present in
		// Messenger.eventTable.
		if (Messenger.eventTable.ContainsKey("mg_gfvCreateUIView")) {
			Messenger.RemoveListener<GameObject, GameObject>("mg_gfvCreateUIView", OnCreateUIView);
		}
		if (Messenger.eventTable.ContainsKey("mg_gfvCloseUIView")) {
			Messenger.RemoveListener("mg_gfvCloseUIView", OnCloseUIView);
		}
	}
	#endregion
}

[DisallowMultipleComponent]
public class GFVCloseView : ButtonWidget {
	
	[FullInspector.InspectorCategory("Action")]
	[FullInspector.InspectorHeader("Закрытие Get Full Version UIView:")]
	[FullInspector.InspectorMargin(16)]
	public bool callUnloadAssets;	// unity unload unused assets
	
	protected override bool DoBreakTouch() {
		bool result = base.DoBreakTouch();
		if (!result) {			
			// A touch is also broken while the controller's delayed close is pending.
			result = GlobalSingletonBehaviour<GFVController>.instance.isClosingView;	
		}
		return result;
	}

	protected override void DoTouch() {
		if (GlobalSingletonBehaviour<GFVController>.instance.isClosingView) {
			return;
		}

		// The close is logged under the GetFullVersionButton type name with action "close", so
		// both buttons share one analytics event name.
		string eventName = typeof(GetFullVersionButton).Name;
		Analytics.CustomEvent(eventName, new Dictionary<string, object>(){													  
								{"action", "close"},
								});

		Messenger.Broadcast("mg_gfvCloseUIView");
	}

	protected override void DoDestroy() {
		// When set, unused assets are unloaded as this close widget is destroyed together with the
		// view.
		if (callUnloadAssets) {
			Resources.UnloadUnusedAssets();
		}		
	}
	
	void Update() {	
		// Escape acts as a tap on this button unless the parental gate is showing; ResetInputAxes
		// clears input state for the rest of the frame.
		if (Input.GetKeyUp(KeyCode.Escape) && !AppState.instance.isShowParentalGate) {
			Input.ResetInputAxes();
			Touch();
		}
	}
}

[DisallowMultipleComponent]
public class GetFullVersionButton : ButtonWidget {
	
	[FullInspector.InspectorCategory("Action")]
	[FullInspector.InspectorHeader("Переход в стор на полную версию приложения")]
	[FullInspector.InspectorMargin(16)]
	public bool			checkShowUIView;
	[FullInspector.InspectorCategory("Action")]
	public bool			checkFullVersion = true;
	[FullInspector.InspectorCategory("Action")]
	[FullInspector.InspectorTooltip("Если false то позволяет блокировать обработку Touch через AppState.instance.lockWidgets")]
	public bool			ignoreLockWidget;	
	[FullInspector.InspectorCategory("Action")]
	[FullInspector.InspectorShowIf("usingPlayMaker")]
	[FullInspector.InspectorTooltip("Отпралять сообщение в PM: MG_GFV_BUTTON_DO_TOUCH")]
	public bool			broadcastDoTouchPMEvent;

	/// <summary>
	/// Returns true, which breaks the touch, only when full-version tracking is on and the
	/// full-version app is installed; the user is then handed to the FVT view instead of the store.
	/// </summary>
	bool StartFVT() {

		AppSettings settings = AppSettings.instance;
		if (!settings.appInfo.trackFullVersion) {
			return false;
		}

		if (SysUtilsProxy.AppIsInstalled(settings.appInfo.GetFullVersionAppUrl())) {
			
			Messenger.Broadcast<FVTAction>("mg_fvtAction", FVTAction.CreateUIView);			
			return true;
		}
		
		return false;
	}

	protected override bool DoBreakTouch() {
		AppState state = AppState.instance;

		// The touch is broken unless the widget can execute, no UI view is shown (when
		// checkShowUIView is set) and widgets are unlocked (or the lock is ignored).
		if (widgetSettings.canExecute && (!checkShowUIView || !state.isShowUIView) && (!state.lockWidgets || ignoreLockWidget)) {
			return checkFullVersion && StartFVT();
		}
		else {
			return true;
		}
	}
	
	protected override void DoTouch() {		

		string eventName = GetType().Name; // action - open/ touch
		GameObject sender = GlobalSingletonBehaviour<GFVController>.instance.senderEvent;
		string target = string.Empty;
		string targetName = gameObject.name;
		// With a sender named "Menu" the event name becomes "GetFullVersionButton-Menu"; with no
		// sender it stays the type name.
		if (sender != null) {
			target = sender.name;
			eventName = eventName + "-" + target;
		}		
		target = target.ToUnityAnalytics();
		targetName = targetName.ToUnityAnalytics();

		Analytics.CustomEvent(eventName, new Dictionary<string, object>(){							{"target", targetName},
																			{"action", "touch"},
																			});		

		// The "touch" event is always logged; with a parental gate the "open" event, store URI,
		// close broadcast and PlayMaker event run only in the callback passed to the gate.
		if (widgetSettings.parentalGate) {
			AppState.instance.parentalGateSvc.CreateUIView(p => {
				
				Analytics.CustomEvent(eventName, new Dictionary<string, object>(){											{"target", targetName},
																							{"action", "open"},
																							});
				MgCommonUtils.OpenUriWithAudit(this, AppSettings.instance.appInfo.GetFullVersionUri());
				
				Messenger.Broadcast("mg_gfvCloseUIView");
				
				if (broadcastDoTouchPMEvent) {
					PlayMakerFSM.BroadcastEvent("MG_GFV_BUTTON_DO_TOUCH");
				}
			});
		}
		else {
			
			Analytics.CustomEvent(eventName, new Dictionary<string, object>(){										{"target", targetName},
																				{"action", "open"},
																				});
			MgCommonUtils.OpenUriWithAudit(this, AppSettings.instance.appInfo.GetFullVersionUri());
			
			Messenger.Broadcast("mg_gfvCloseUIView");

			if (broadcastDoTouchPMEvent) {
				PlayMakerFSM.BroadcastEvent("MG_GFV_BUTTON_DO_TOUCH");
			}
		}
	}
}
