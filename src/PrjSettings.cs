/*
 * Holds project-wide settings as a singleton asset: the brand and a per-platform set of package
 * and debug flags. activePlatformSettings picks the entry for the running platform from
 * MgUnityHelper, falling back to _defaultSettings. GetAssetNameToActivePlatform combines that
 * entry's store with the platform to name platform-specific assets, which InAppProducts uses to
 * choose its product list. Most flags are stored in hidden serialized fields and exposed as
 * properties with private setters, so the inspector can edit them while other code only reads
 * them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PrjSettings : FullInspector.BaseScriptableObject<FullInspector.FullSerializerSerializer> {
	/// <summary>
	/// Each bool lives in a private serialized field hidden in the inspector and is shown through a
	/// matching property; the decimal InspectorOrder values place each property just after its
	/// field. Only appStore and usingOBB have public setters.
	/// </summary>
	[Serializable]
	public class PrjPlatformSettings {

		[FullInspector.InspectorOrder(3.1)]
		[SerializeField]
		[FullInspector.InspectorHidePrimary]
		bool _usingPush;
		[FullInspector.InspectorOrder(3.2)]
		[SerializeField]
		[FullInspector.InspectorHidePrimary]
		bool _usingAds;

		[FullInspector.InspectorOrder(6.1)]
		[SerializeField]
		[FullInspector.InspectorHidePrimary]
		bool _usingIAP;
		[FullInspector.InspectorOrder(6.2)]
		[SerializeField]
		[FullInspector.InspectorHidePrimary]
		bool _usingPlayMaker = true;
		[FullInspector.InspectorOrder(6.3)]
		[SerializeField]
		[FullInspector.InspectorHidePrimary]
		bool _usingUni2d = true;
		[FullInspector.InspectorOrder(6.5)]
		[SerializeField]
		[FullInspector.InspectorHidePrimary]
		bool _usingGalleryScreenshot;
		[FullInspector.InspectorOrder(6.6)]
		[SerializeField]
		[FullInspector.InspectorHidePrimary]
		bool _usingOBB;
		
		[FullInspector.InspectorOrder(20)]		
		[SerializeField]
		[FullInspector.InspectorHidePrimary]
		bool _fileLog;
		[FullInspector.InspectorOrder(20.1)]		
		[SerializeField]
		[FullInspector.InspectorHidePrimary]
		bool _mageDebug;
		[FullInspector.InspectorOrder(20.2)]
		[SerializeField]
		[FullInspector.InspectorHidePrimary]
		bool _iapDebug;
		[FullInspector.InspectorOrder(20.3)]
		[SerializeField]
		[FullInspector.InspectorHidePrimary]
		bool _dlcDebug;
		[FullInspector.InspectorOrder(20.4)]
		[SerializeField]
		[FullInspector.InspectorHidePrimary]
		bool _pushDebug;
		[FullInspector.InspectorOrder(20.5)]
		[SerializeField]
		[FullInspector.InspectorHidePrimary]
		bool _tvDebug;
		[FullInspector.InspectorOrder(20.62)]
		[SerializeField]
		[FullInspector.InspectorHidePrimary]
		bool _prefsDebug;
		
		public PrjPlatformSettings ShallowCopy() {
			// Every field is a bool or the store value, so changing a flag on the copy leaves the
			// original unchanged.
			return (PrjPlatformSettings)this.MemberwiseClone();  
		}
		
		[FullInspector.InspectorOrder(1)]
		[SerializeField]
		[FullInspector.InspectorHidePrimary]
		MageAppStore _appStore 	= MageAppStore.std;
		/// <summary>
		/// Changing the store changes the names GetAssetNameToActivePlatform builds, and so which
		/// platform-specific assets are loaded.
		/// </summary>
		[FullInspector.ShowInInspector]
		[FullInspector.InspectorOrder(1.1)]
		public MageAppStore appStore {
			get {
				return _appStore;
			}
			set {
				_appStore = value;
			}
		}

		[FullInspector.InspectorOrder(3.0)]
		[SerializeField]
		[FullInspector.InspectorHidePrimary]
		bool _usingInputMT = true;
		[FullInspector.InspectorHeader("Mage packages")]
		[FullInspector.ShowInInspector]
		[FullInspector.InspectorOrder(3.01)]
		[FullInspector.InspectorTooltip("MAGE_MT - InputMT для поддержки мультитач в проектах без мультитач")]
		[FullInspector.InspectorMargin(8)]
		public bool usingInputMT {
			get {
				return _usingInputMT;
			}
			private set {
				_usingInputMT = value;
			}
		}

		[FullInspector.ShowInInspector]
		[FullInspector.InspectorOrder(3.11)]
		public bool usingPush {
			get {
				return _usingPush;
			}
			private set {
				_usingPush = value;
			}
		}
		[FullInspector.ShowInInspector]
		[FullInspector.InspectorTooltip("MAGE_ADS - On/off Ads")]
		[FullInspector.InspectorOrder(3.21)]
		public bool usingAds {
			get {
				return _usingAds;
			}
			private set {
				_usingAds = value;
			}
		}

		[FullInspector.InspectorMargin(8)]
		[FullInspector.InspectorHeader("3rd party packages")]
		[FullInspector.ShowInInspector]
		[FullInspector.InspectorOrder(6.11)]
		[FullInspector.InspectorName("using IAP")]
		public bool usingIAP {
			get {
				return _usingIAP;
			}
			private set {
				_usingIAP = value;
			}
		}
		[FullInspector.ShowInInspector]
		[FullInspector.InspectorOrder(6.21)]
		public bool usingPlayMaker {
			get {
				return _usingPlayMaker;
			}
			private set {
				_usingPlayMaker = value;
			}
		}
		[FullInspector.ShowInInspector]
		[FullInspector.InspectorOrder(6.31)]
		public bool usingUni2d {
			get {
				return _usingUni2d;
			}
			private set {
				_usingUni2d = value;
			}
		}
		[FullInspector.ShowInInspector]
		[FullInspector.InspectorOrder(6.51)]
		public bool usingGalleryScreenshot {
			get {
				return _usingGalleryScreenshot;
			}
			private set {
				_usingGalleryScreenshot = value;
			}
		}
		[FullInspector.InspectorName("using OBB")]
		[FullInspector.InspectorOrder(6.61)]
		[FullInspector.ShowInInspector]
		public bool usingOBB {
			get { 
				return _usingOBB;
			}
			set {
				_usingOBB = value;
			}
		}
		
		/// <summary>
		/// The tooltips name scripting symbols; the code here only stores the flags.
		/// </summary>
		[FullInspector.InspectorHeader("Debug settings")]
		[FullInspector.ShowInInspector]
		[FullInspector.InspectorMargin(8)]
		[FullInspector.InspectorTooltip("MAGE_FILE_LOG - запись сообщений unity console в файл Application.persistentDataPath/AppLogs.txt")]
		[FullInspector.InspectorOrder(20.01)]
		public bool fileLog {
			get { 
				return _fileLog;
			}
			private set {
				_fileLog = value;
			}
		}
		[FullInspector.ShowInInspector]
		[FullInspector.InspectorTooltip("MAGE_DEBUG - расширенный вывод сообщений в консоль")]
		[FullInspector.InspectorOrder(20.11)]		
		public bool mageDebug {
			get { 
				return _mageDebug;
			}
			private set {
				_mageDebug = value;
			}
		}
		[FullInspector.ShowInInspector]
		[FullInspector.InspectorName("IAP Debug")]
		[FullInspector.InspectorTooltip("MAGE_IAP_DEBUG - тестовый режим для проверки IAP")]
		[FullInspector.InspectorOrder(20.21)]
		public bool iapDebug {
			get { 
				return _iapDebug;
			}
			private set {
				_iapDebug = value;
			}
		}
		[FullInspector.InspectorOrder(20.31)]
		[FullInspector.InspectorTooltip("MAGE_DLC_DEBUG - тестовый режим для проверки DLC")]
		[FullInspector.InspectorName("DLC Debug")]
		[FullInspector.ShowInInspector]
		public bool dlcDebug {
			get { 
				return _dlcDebug;
			}
			private set {
				_dlcDebug = value;
			}
		}
		[FullInspector.InspectorTooltip("MAGE_PUSH_DEBUG - тестовый режим для проверки push notification")]
		[FullInspector.InspectorOrder(20.41)]
		[FullInspector.ShowInInspector]
		public bool pushDebug {			
			get { 
				return _pushDebug;
			}
			private set {
				_pushDebug = value;
			}
		}
		[FullInspector.InspectorName("TV Debug")]
		[FullInspector.InspectorOrder(20.51)]
		[FullInspector.ShowInInspector]
		[FullInspector.InspectorTooltip("MAGE_TV_DEBUG - test mode for TV")]
		public bool tvDebug {			
			get { 
				return _tvDebug;
			}
			private set {
				_tvDebug = value;
			}
		}
		[FullInspector.InspectorOrder(20.63)]
		[FullInspector.ShowInInspector]
		[FullInspector.InspectorTooltip("MAGE_PREFS_DEBUG - test mode for local prefs")]
		[FullInspector.InspectorMargin(4)]
		[FullInspector.InspectorName("Prefs Debug")]
		public bool prefsDebug {			
			get { 
				return _prefsDebug;
			}
			private set {
				_prefsDebug = value;
			}
		}
		
	}
	
	const string assetName 		= "PrjSettings";	
	const string subPath		= "Settings/";		
	static PrjSettings 	_instance;	


	[FullInspector.InspectorOrder(1)]
	[SerializeField]
	[FullInspector.InspectorHidePrimary]
	MageAppBrand _brand = MageAppBrand.MAGE;
	[FullInspector.ShowInInspector]
	[FullInspector.InspectorOrder(1.1)]
	public MageAppBrand brand {
		get {
			return _brand;
		}		
		private set {
			_brand = value;
		}
	}
	/// <summary>
	/// Not serialized; it is read from MgUnityHelper.platform each time and shown only for
	/// information.
	/// </summary>
	[FullInspector.NotSerialized]
	[FullInspector.InspectorOrder(1.2)]
	[FullInspector.ShowInInspector]
	public MageAppPlatform activeRuntimePlatform {
		get {
			return MgUnityHelper.platform;
		}		
	}

	[FullInspector.InspectorOrder(2)]
	[SerializeField]
	[FullInspector.InspectorHidePrimary]
	Dictionary<MageAppPlatform, PrjPlatformSettings> _platformSettings;
	[FullInspector.InspectorMargin(16)]
	[FullInspector.InspectorOrder(0.05)]
	[SerializeField]
	[FullInspector.InspectorHidePrimary]
	PrjPlatformSettings _defaultSettings = new PrjPlatformSettings();
	[FullInspector.InspectorMargin(16)]
	[FullInspector.InspectorDivider]
	[FullInspector.InspectorHeader("Platform dependency settings")]
	[FullInspector.InspectorOrder(2.1)]	
	[FullInspector.ShowInInspector]
	public PrjPlatformSettings activePlatformSettings {
		get {			
			MageAppPlatform platform = MgUnityHelper.platform;
			// _defaultSettings is passed as the fallback value, so an unlisted platform reads the
			// shared default settings.
			return _platformSettings.SafeGet(platform, _defaultSettings);
		}
		
		private set {
			MageAppPlatform platform = MgUnityHelper.platform;
			// The private setter writes under the current platform's key, so inspector edits go to
			// the running platform only.
			_platformSettings.SafeSet(platform, value);			
		}
	}
	
	
	public static PrjSettings instance {
		get {
			try {				
				// If loading returns null without throwing, _instance stays null and the next
				// access tries again.
				if (_instance == null) {
					_instance = MgUnityHelper.CreateFromResources<PrjSettings>(subPath, assetName, ".asset");
				}
			} catch {
				// If loading throws, an in-memory instance with field defaults is kept in
				// _instance and reused by later accesses.
				_instance = CreateInstance<PrjSettings>();
			}
			return _instance;
		}
	}
	
	public static string GetAssetNameToActivePlatform(string assetName) {
		
		MageAppStore store = PrjSettings.instance.activePlatformSettings.appStore;		
		// With platform string P and store string S, "InAppProducts" becomes "InAppProducts_P_S".
		return assetName + "_" + MgUnityHelper.platform.ConvertToString() + "_" + store.ConvertToString();
	}
}
