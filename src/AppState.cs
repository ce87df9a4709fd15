/*
 * Keeps app-wide runtime state on one persistent singleton behaviour. That state covers flags
 * stored in PlayerPrefs, first-run and version bookkeeping in MgLocalPrefs, scene loading, the UI
 * container under the main camera, a bit-flag UI view mode and the UI language. DoAwake records
 * run dates and versions and sets the service throttling flags in AppSettings. Start then launches
 * the service controllers spread over several frames and finishes with CPStateController. Many
 * getters load lazily: a -1 or unknown field means "not read yet", and the Reset methods restore
 * that marker so the next read recomputes. The view mode and language setters broadcast through
 * Messenger only when the event table holds that event name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;

/// <summary>
/// App state.
/// </summary>
public class AppState : GlobalSingletonBehaviour<AppState>
{
	
	[NonSerialized]
	public bool lockWidgets = false;
	
	[NonSerialized]
	public bool breakScroll = false;
	
	/// <summary>
	/// -1 means not yet read; checkDUID then loads it from PlayerPrefs, with 1 when the key is
	/// absent.
	/// </summary>
	[NonSerialized]
	int _checkDUID = -1;

	[NonSerialized]
	int _inAppPatch = -1;

	[NonSerialized]
	int _loadingSceneIndex = -1;

	public bool forceLoadBanner = false;

	AppSettings _appSettings = null;
	MgLocalPrefs _localPrefs = null;

	[NonSerialized]
	MageAppAspectRatio _aspect = MageAppAspectRatio.AspectOthers;

	[NonSerialized]
	int _aspectIndex = -1;
	
	/// <value>The check DUID.</value>
	public int checkDUID {
		get {
			if (_checkDUID < 0) {
				_checkDUID = PlayerPrefs.GetInt("mg_CheckDUID", 1);
			}
		
			return _checkDUID;
		}

		// Writes through and calls PlayerPrefs.Save at once, so the value is on disk before the
		// setter returns.
		set {
			_checkDUID = value;
			PlayerPrefs.SetInt("mg_CheckDUID", _checkDUID);
			PlayerPrefs.Save();
		}
	}

	/// <value>The in app patch.</value>
	public int inAppPatch {
		get {
			// The first read replaces the -1 marker with the stored value, which is 0 when the key
			// is absent, so later reads use the cached field.
			if (_inAppPatch < 0) {
				ReadInAppPatch();
			}

			return _inAppPatch;
		}
	}

	/// <summary>
	/// Updates the cache and storage together, so inAppPatch and PlayerPrefs agree afterwards.
	/// </summary>
	public void ApplyInAppPatch(int patch = 1)
	{
		_inAppPatch = patch;
		PlayerPrefs.SetInt("mg_InAppPatch", _inAppPatch);
		PlayerPrefs.Save();
	}

	public void ReadInAppPatch()
	{
		_inAppPatch = PlayerPrefs.GetInt("mg_InAppPatch", 0);
	}

	public void ResetInAppPatch()
	{
		// Both values return to their absent-key defaults (patch 0, checkDUID 1), and both are
		// saved.
		ApplyInAppPatch(0);
		checkDUID = 1;
	}

	public MageAppPlatform platform {
		get {
			return MgUnityHelper.platform;
		}
	}

	public IParentalGateService parentalGateSvc {
		get; private set;
	}

	/// <summary>
	/// Awake this instance.
	/// </summary>
	protected override void DoAwake()
	{
		base.DoAwake();
		_appSettings = AppSettings.instance;
		_localPrefs = MgLocalPrefs.instance;

		// One UTC timestamp is used both for the stored run dates and for the elapsed-time check
		// below.
		var now = DateTimeOffset.UtcNow;
		var curVer = _appSettings.appInfo.bundleVersion;
		var storedValue = _localPrefs["firstVer"];
		if (string.IsNullOrEmpty(storedValue)) {
			_localPrefs["firstVer"] = curVer;
		}

		storedValue = _localPrefs["firstRunApp"];
		if (string.IsNullOrEmpty(storedValue)) {
			// The stored text is later turned back into a date through ToUtcDateTime, so that call
			// must still read this format.
			_localPrefs["firstRunApp"] = now.ToString("yyyy.MM.dd HH:mm:ss.fff");
		}

		storedValue = _localPrefs["curVer"];
		// A version change restarts the per-version first-run stamp. firstVer and firstRunApp are
		// only ever written while they are empty.
		if (string.IsNullOrEmpty(storedValue) || storedValue != curVer) {
			_localPrefs["curVer"] = curVer;
			_localPrefs["firstRunCurVer"] = now.ToString("yyyy.MM.dd HH:mm:ss.fff");
		}

		var firstRunAppDate = _localPrefs["firstRunApp"].ToUtcDateTime();
		// Example: the first run was 10 hours ago and sleepTimeOut is 24, so 10 < 24 and
		// disableRun is true until 24 hours have passed.
		_appSettings.fuzzyRunServices.disableRun = (now - firstRunAppDate).TotalHours < _appSettings.fuzzyRunServices.sleepTimeOut;
		// OR-assignment keeps an earlier true. Otherwise cp is disabled on TV, or outside test
		// mode while fuzzy services are still asleep.
		_appSettings.cp.disable |= SysUtilsProxy.isTV || (!_appSettings.cp.testMode && _appSettings.fuzzyRunServices.disableRun);

		Application.targetFrameRate = 60;
		Input.multiTouchEnabled = false;
		Screen.sleepTimeout = _appSettings.ui.sleepTimeout;
		loadingSceneIndex = _appSettings.scene.mainIndex;

		// analytic info
		var deviceInfoSent = 0;
		// The flag is stored before the event is sent, so DeviceInfo goes out at most once while
		// these local prefs are kept.
		_localPrefs.GetInt("ua_DeviceInfo", ref deviceInfoSent);
		if (deviceInfoSent == 0) {
			_localPrefs.SetInt("ua_DeviceInfo", 1);
			var screenSize = SysUtilsProxy.screenSize;
			// The ratio is folded to at least 1 so portrait and landscape report alike. For
			// example, 1080x1920 gives 0.5625, then 1.78.
			var aspectRatio = (float)Screen.width / (float)Screen.height;
			if (aspectRatio < 1f) {
				aspectRatio = 1f / aspectRatio;
			}
			Analytics.CustomEvent("DeviceInfo", new Dictionary<string, object> {
				{"Platform", MgUnityHelper.platform.ConvertToString()},
				{"ApiLevel", SysUtilsProxy.apiLevel},
				{"Aspect", string.Format("{0:0.00}", aspectRatio)},
				{"ScreenSize", string.Format("{0:0.0}", screenSize)},
			});
		}

		// Flushes every MgLocalPrefs change made above in one save.
		_localPrefs.Save(true);
	}

	/// <summary>
	/// Each yield return null moves the next startup step to a later frame. Paid apps skip the IAP
	/// or GFV controller and the full-version tracking.
	/// </summary>
	IEnumerator Start()
	{
		// The class must be registered before instance is read, or the factory has nothing to
		// build.
		MgSvcFactory<IParentalGateService>.RegisterClass<ParentalGateService>();
		parentalGateSvc = MgSvcFactory<IParentalGateService>.instance;

		AppDomainController.Run();

		ZalteRex.Services.DynamicLinks.AppsIdContoller.Run ();

		yield return null;
		
		if (_appSettings.pns.enabled) {
			ZalteRex.Services.Push.OneSignalPushController.Run();
		}
		
		yield return null;
		
		if (_appSettings.appInfo.activeAppType != MageAppType.paid) {
			if (_appSettings.iap.enabled) {
				IAPProxyController.Run();
			} else {
				GFVController.Run();
			}
			
			yield return null;
			
			if (_appSettings.appInfo.trackFullVersion) {
				FVTSwitchAppController.Run();
			}
		}

		// Multi-touch is switched off again here, because InitInputMT only turns it back on after
		// its delay.
		Input.multiTouchEnabled = false;

		yield return null;

		InitInputMT();

		// This loop and the next one wait 2 and then 3 frames, 5 frames in all, before
		// CPStateController.Run.
		for (var i = 0; i <= 1; ++i) {
            yield return null;
		}

		for (var i = 0; i <= 2; ++i) {
            yield return null;
        }

		CPStateController.Run();
	}
	
	protected override void DoDestroy()
	{
		// Saves pending local prefs before the base teardown runs.
		if (_localPrefs != null) {
			_localPrefs.Save(true);
		}

		base.DoDestroy();
	}

	public int loadingSceneIndex
	{
		get {
			return _loadingSceneIndex;
		}

		private set {
			_loadingSceneIndex = value;
		}
	}
	
	/// <summary>
	/// Loads the scene.
	/// </summary>
	/// <param name="loadBanner">If set to <c>true</c> loads the banner scene.</param>
	public void LoadScene(bool loadBanner)
	{
		// Loading the banner clears forceLoadBanner; this overload leaves loadingSceneIndex
		// unchanged.
		if (loadBanner) {
			forceLoadBanner = false;
			SceneManager.LoadScene(_appSettings.scene.bannerIndex);
		} else {
			SceneManager.LoadScene(_appSettings.scene.mainIndex);
		}
	}

	/// <summary>
	/// Loads the scene.
	/// </summary>
	/// <param name="sceneIndex">Scene index</param>
	public void LoadScene(int sceneIndex)
	{
		loadingSceneIndex = sceneIndex;
		// A negative index becomes 1. When forceLoadBanner is set, the banner scene loads instead,
		// while the requested index stays recorded in loadingSceneIndex.
		if (_loadingSceneIndex < 0) loadingSceneIndex = 1;

		if (forceLoadBanner) {
			forceLoadBanner = false;
			SceneManager.LoadScene(_appSettings.scene.bannerIndex);
		} else {
			SceneManager.LoadScene(_loadingSceneIndex);
		}
	}

	/// <summary>
	/// Inits the input mt.
	/// </summary>
	void InitInputMT()
	{
		// When usingInputMT is off, multi-touch is not switched back on, so it stays as Awake and
		// Start left it.
		if (AppSettings.instance.usingInputMT) {
			var inputMT = InputMT.Instance;
			StartCoroutine(MgCoroutineHelper.WaitThenCallback(1, () => {
				Input.multiTouchEnabled = true;
			}));
		}
	}

	/// <summary>
	/// Reset the state.
	/// </summary>
	public void ResetState()
	{
		// Fields are assigned directly, so resetting the view mode sends no Messenger broadcast.
		_loadingSceneIndex = _appSettings.scene.mainIndex;
		lockWidgets = false;
		breakScroll = false;
		_uiViewMode = MageAppUIViewMode.None;

		ButtonWidget.ResetTouchInProcess();

		ResetAspect();

		InitInputMT();
	}

	public void ResetAspect()
	{
		// AspectOthers and -1 are the "not computed" markers. If GetAspectRatio itself returns
		// AspectOthers, the aspect getter recomputes on every read.
		_aspect = MageAppAspectRatio.AspectOthers;
		_aspectIndex = -1;
		MgCommonUtils.ResetAspect();
	}

	public MageAppAspectRatio aspect {
		get {
			if (_aspect == MageAppAspectRatio.AspectOthers) {
				_aspect = MgCommonUtils.GetAspectRatio();
			}
			return _aspect;
		}
	}

	public int aspectIndex {
		get {
			if (_aspectIndex < 0) {
				_aspectIndex = MgCommonUtils.GetAspectRatioToIndex();
			}
			return _aspectIndex;
		}
	}

	[NonSerialized]
	GameObject _uiContainer = null;
	[NonSerialized]
	public bool forceCreateUIContainer = true;

	[NonSerialized]
	public Vector3 uiContainerLocalPos = new Vector3(0, 0, 10f);

	public GameObject uiContainer {
		get {
			// Unity's null check also matches a destroyed container, so the container is looked up
			// again, or recreated, under the current main camera. It stays null when no child
			// named nameUIContainer exists and forceCreateUIContainer is off. A new container sits
			// 10 units in front of the camera by default.
			if (_uiContainer == null) {
				_uiContainer = Camera.main.gameObject.FindChild(AppConfig.nameUIContainer);
				if (_uiContainer == null && forceCreateUIContainer) {
					_uiContainer = new GameObject(AppConfig.nameUIContainer);
					_uiContainer.transform.parent = Camera.main.transform;
					_uiContainer.transform.localPosition = uiContainerLocalPos;
					_uiContainer.transform.localScale = Vector3.one;
					_uiContainer.AddComponent<AdaptUIContainer>();
				}
			}
			return _uiContainer;
		}
	}

	[Obsolete("use property uiContainer")]
	public GameObject UIContainer {
		get {
			return uiContainer;
		}
	}

	#region UI view controll state
	MageAppUIViewMode _uiViewMode = MageAppUIViewMode.None;
	
	public MageAppUIViewMode uiViewMode {
		get {
			return _uiViewMode;
		}
		
		set {
			// Assigning the same mode does nothing, and no broadcast is sent when no listener
			// entry exists.
			if (_uiViewMode != value) {
				_uiViewMode = value;
				if (Messenger.eventTable.ContainsKey("MageAppUIViewMode")) {
					Messenger.Broadcast("MageAppUIViewMode", _uiViewMode);
				}
			}
		}
	}

	[Obsolete("use property uiViewMode")]
	public MageAppUIViewMode UIViewMode {
		get {
			return _uiViewMode;
		}
		
		set {
			uiViewMode = value;
		}
	}
	
	public bool isShowUIView {
		get {
			// When all DummyView bits are set, a view counts as shown only if other bits are set
			// too. Examples: DummyView alone gives false, DummyView plus ParentalGateView gives
			// true, None gives false.
			return ((_uiViewMode & MageAppUIViewMode.DummyView) == MageAppUIViewMode.DummyView) ? _uiViewMode != MageAppUIViewMode.DummyView : _uiViewMode != MageAppUIViewMode.None;
		}
	}

	[Obsolete("use property isShowUIView")]
	public bool IsShowUIView {
		get {
			return isShowUIView;
		}
	}
	
	public bool isShowParentalGate {
		get {
			return (_uiViewMode & MageAppUIViewMode.ParentalGateView) == MageAppUIViewMode.ParentalGateView;
		}
	}

	[Obsolete("use property isShowParentalGate")]
	public bool IsShowParentalGate {
		get {
			return isShowParentalGate;
		}
	}
	
	public bool isShowCrossPromotion {
		get {
			return (_uiViewMode & MageAppUIViewMode.CrossPromotionView) == MageAppUIViewMode.CrossPromotionView;
		}
	}

	[Obsolete("use property isShowCrossPromotion")]
	public bool IsShowCrossPromotion {
		get {
			return isShowCrossPromotion;
		}
	}
	
	public bool isShowBuyFullVersion {
		get {
			// Every bit of the configured full-version mode must be present, not just any one of
			// them.
			return (_uiViewMode & AppSettings.instance.iap.getFullVersionViewMode) == AppSettings.instance.iap.getFullVersionViewMode;
		}
	}

	[Obsolete("use property isShowBuyFullVersion")]
	public bool IsShowBuyFullVersion {
		get {
			return isShowBuyFullVersion;
		}
	}
	
	public bool isShowInAppUIView {
		get {
			// True when any one of the three in-app view flags is fully set.
			return 
				(_uiViewMode & MageAppUIViewMode.InAppView) == MageAppUIViewMode.InAppView
					|| (_uiViewMode & MageAppUIViewMode.InAppActionView) == MageAppUIViewMode.InAppActionView
					|| (_uiViewMode & MageAppUIViewMode.InfoWithInAppView) == MageAppUIViewMode.InfoWithInAppView;
		}
	}

	[Obsolete("use property isShowInAppUIView")]
	public bool IsShowInAppUIView {
		get {
			return isShowInAppUIView;
		}
	}

	public bool isShowDummyView {
		get {
			return (_uiViewMode & MageAppUIViewMode.DummyView) == MageAppUIViewMode.DummyView;
		}
	}

	[Obsolete("use property isShowDummyView")]
	public bool IsShowDummyView {
		get {
			return isShowDummyView;
		}
	}

	[Obsolete("use property isShowFadingView")]
	public bool IsShowFadingView {
		get {
			return (_uiViewMode & MageAppUIViewMode.FadingView) == MageAppUIViewMode.FadingView;
		}
	}

	public bool isShowFadingView {
		get {
			return (_uiViewMode & MageAppUIViewMode.FadingView) == MageAppUIViewMode.FadingView;
		}
	}

	public bool ApplyPlayMakerUIView()
	{
		// Refuses while another view is shown. Otherwise it sets the flag directly, without a
		// broadcast, as ResetPlayMakerUIView also does when clearing it.
		if (isShowUIView) {
			return false;
		}

		_uiViewMode |= MageAppUIViewMode.PlayMakerView;
		return true;
	}
	
	public void ResetPlayMakerUIView()
	{
		_uiViewMode &= ~MageAppUIViewMode.PlayMakerView;
	}
	
	#endregion

	#region localization

	public MageAppUILang defaultLang {
		get {
			// Order of choice: the system language, then the configured default, then en. That
			// choice is used only if supportedLang lists it as true; otherwise the configured
			// default or en is returned without the supported check. Example: an unsupported
			// system language with an unknown default gives en. In single-language mode an unknown
			// default gives ru.
			if (_appSettings.ui.isMultiLang) {
				var lang = Application.systemLanguage.ToMageAppUILang();
				if (lang == MageAppUILang.unknown) {
					lang = _appSettings.ui.defaultLang;
					if (lang == MageAppUILang.unknown) {
						lang = MageAppUILang.en;
					}
				}

				var supLangs = _appSettings.ui.supportedLang;
				if (supLangs.ContainsKey(lang) && supLangs[lang]) {
					return lang;
				}

				lang = _appSettings.ui.defaultLang;
				if (lang == MageAppUILang.unknown) {
					lang = MageAppUILang.en;
				}
					
				return lang;
			} else {
				var lang = _appSettings.ui.defaultLang;
				return lang == MageAppUILang.unknown ? MageAppUILang.ru : lang;
			}
		}
	}

	[Obsolete("use property DefaultLang")]
	public MageAppUILang DefaultLang {
		get {
			return defaultLang;
		}
	}

	[NonSerialized]
	MageAppUILang _currentLang = MageAppUILang.unknown;

	/// <summary>
	/// Gets or sets the current lang.
	/// If you choose Unknown then will selected a default lang
	/// </summary>
	/// <value>The current lang.</value>
	public MageAppUILang currentLang {
		get {
			if (_currentLang == MageAppUILang.unknown) {
				var defLang = defaultLang;
				if (_appSettings.ui.isMultiLang) {
					var langStr = PlayerPrefs.GetString("MageAppUIViewEvent.LangUI", defLang.ConvertToString());
					// A stored name that is not defined in MageAppUILang falls back to the
					// default. The result is cached, so later changes to the system language are
					// not seen.
					_currentLang = Enum.IsDefined(typeof(MageAppUILang), langStr) ? langStr.ConverToEnum<MageAppUILang>() : defLang;
				} else {
					_currentLang = defLang;
				}
			}

			return _currentLang;
		}
		
		set {
			// unknown is rejected with a log entry, and the current language is kept.
			if (value == MageAppUILang.unknown) {
				Debug.LogError(MgUnityExtension.AddTime("CurrentLang: attempt set ") + value);
				return;
			}
			
			var oldLang = _currentLang;
			_currentLang = value;
			
			if (Messenger.eventTable.ContainsKey("MageAppUIViewEvent.LangUI")) {
				// The broadcast fires even when the value is unchanged, but storage is written
				// only on a real change.
				Messenger.Broadcast("MageAppUIViewEvent.LangUI", _currentLang);
			}
			
			if (_currentLang != oldLang) {
				PlayerPrefs.SetString("MageAppUIViewEvent.LangUI", _currentLang.ConvertToString());
				PlayerPrefs.Save();
			}
		}
	}

	[Obsolete("use property currentLang")]
	public MageAppUILang CurrentLang {
		get {
			return currentLang;
		}
		
		set {
			currentLang = value;
		}
	}

	public string currentLangStr {
		get {
			return currentLang.ConvertToString();
		}

		set {
			// Enum.Parse is case-sensitive and throws on a name it does not know or on null. A
			// parsed "unknown" is then rejected by the currentLang setter.
			currentLang = (MageAppUILang)Enum.Parse(typeof(MageAppUILang), value);
		}
	}
	#endregion localization
}
