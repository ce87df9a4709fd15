/*
 * Holds the app's configuration as one ScriptableObject singleton, with its fields grouped into
 * inspector categories by FullInspector attributes. Most identity values live in dictionaries
 * keyed by MageAppType. Their properties read or write only the entry for appInfo's active app
 * type, so switching that one value changes what every per-type property returns. Bundle and app
 * identifiers are composed from a prefix and a short id for a given app type. The static instance
 * property loads the asset from Resources under a platform-specific name, and falls back to an
 * empty in-memory instance if loading throws.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using FullInspector;
using ZalteRex.Services;
using ZalteRex.Services.DynamicLinks;

/// <summary>
/// Параметры конфигурации приложения.
/// </summary>
public class AppSettings : BaseScriptableObject<FullInspector.FullSerializerSerializer>
{
    /// <summary>
    /// Active runtime platform.
    /// </summary>
    [InspectorCategory ("App Info")]
    [InspectorCategory ("Services")]
    [InspectorOrder (49)]
    [InspectorDivider]
    [InspectorHeader ("Active Runtime Platform")]
    [ShowInInspector]
    [NotSerialized]
    [InspectorMargin (12)]
    public MageAppPlatform activePlatform {
        // Read live from MgUnityHelper.platform on each access; NotSerialized keeps it out of the
        // asset, so it is display-only in the inspector.
        get { return MgUnityHelper.platform;}
    }

    /// <summary>
    /// параметры приложения
    /// </summary>
    [ShowInInspector] [InspectorOrder (1)] [InspectorMargin (16)] [InspectorHeader ("Параметры Application")] [InspectorCategory ("App Info")]
    public AppInformation appInfo;

    /// <summary>
    /// определяет параметры поддержки мультитач
    /// для старых проектов, в которых мульти не используется
    /// </summary>
    [InspectorTooltip("для поддержки проектов без мультитач")]
    [InspectorCategory ("App Info")]
	[InspectorHeader ("Multi Touch")]
	[ShowInInspector][InspectorOrder (48)] [InspectorDivider] [InspectorMargin (12)]
    public bool usingInputMT 
    {
        get { 
            // The project platform settings are fetched from PrjSettings once and then cached; the
            // check is only for null, so later reads keep the first object even if the active
            // platform changes afterwards.
            if (_prjActivePlatformSettings == null)
            {
                _prjActivePlatformSettings = PrjSettings.instance.activePlatformSettings;
            }
            
            return _prjActivePlatformSettings.usingInputMT; 
        }
    }
    
    /// <summary>
    /// push notification service settings
    /// </summary>
    [ShowInInspector] [InspectorOrder (10.3)] [InspectorMargin (20)] [InspectorHeader ("Push Notification Service")]
    [InspectorCategory ("Services")]
    [InspectorName ("PNSList")]
    public Dictionary<MageAppType,PNSSettings> pnsList {
        get { return _pnsList;}
        private set { _pnsList = value; }
    }

    /// <summary>
    /// Uses the dictionary indexer directly, so a missing entry for the active app type throws
    /// KeyNotFoundException, and an unassigned _pnsList throws NullReferenceException.
    /// </summary>
    public PNSSettings pns { 
        get {
            return _pnsList[appInfo.activeAppType];
        }
    }

    /// <summary>
    /// Obsolete alias that only returns the scene field.
    /// </summary>
    [InspectorHidePrimary] [Obsolete ("use field: scene")]
    public SceneSettings Scene { get { return scene;}}

    [InspectorMargin (20)] [InspectorHeader ("Конфигурация сцен")]  [InspectorDivider]
    [InspectorTooltip ("Параметры конфигурации сцен")]
    [ShowInInspector]
    [InspectorCategory ("Scene")]
    [InspectorOrder (50)]
    public SceneSettings scene; 

    [InspectorOrder (21.2)] [InspectorMargin (20)] [InspectorHeader ("Fuzzy logic")] [ShowInInspector]
    [InspectorCategory ("Services")]
    public FuzzyRunServicesSettings fuzzyRunServices;

    /// <summary>
    /// Flag for real-time updating of AppLinks data
    /// </summary>
    [ShowInInspector] [InspectorOrder (10.11)]
    [InspectorCategory ("Services")]
    [InspectorTooltip ("При выходе из фона обновлять статус AppLinks")]
    public bool refreshAppLinksWhenOnPause = true;

    /// <summary>
    /// AppLink list for  Cross Promotion service (CP)
    /// </summary>
    [InspectorHeader ("AppLinks - ссылки для перекрестного продвижения")] [InspectorOrder (10.1)]
    [InspectorMargin (20)]
    [ShowInInspector]
    [InspectorCategory ("Services")]
    public Dictionary<string,AppDomainSettings> appDomain {
        get { return _appDomains;}
        private set { _appDomains = value; }
    }

    /// <summary>
    /// Dictionary backing stores are written by FullInspector's FullSerializer (the base class's
    /// type argument), since Unity's own serializer does not persist dictionaries; the public
    /// properties expose them with private setters.
    /// </summary>
    [SerializeField]
    [InspectorHidePrimary]
    private Dictionary<MageAppType,PNSSettings> _pnsList;

    [InspectorHidePrimary]
    [SerializeField]
    private Dictionary<string, AppDomainSettings> _appDomains;
    
    /// <summary>
    /// Not serialized: a private field without SerializeField, filled lazily by usingInputMT and
    /// empty again on each fresh load.
    /// </summary>
    private PrjSettings.PrjPlatformSettings _prjActivePlatformSettings;

    [InspectorHeader ("Downloadable content(DLC)")] [InspectorOrder (10)]
    [InspectorMargin (20)]
    [ShowInInspector]
    [InspectorCategory ("Services")]
    [InspectorName ("DLC")]
    public DLCSettings dlc;

    /// <summary>
    /// параметры перекрестной рекламв
    /// </summary>
    [InspectorMargin (20)] [InspectorHeader ("Cross-promotion service (CP)")][InspectorOrder (20.1)]
    [ShowInInspector][InspectorName ("CP")]
    [InspectorCategory ("Services")]
    public CPSettings cp;

    /// <summary>
    /// настройки Dynamic-links
    /// </summary>
    [InspectorHeader ("DynamicLinks Settings ")] [InspectorOrder (21.1)] [InspectorMargin (20)]
    [InspectorCategory ("Services")]
    [ShowInInspector][InspectorName ("Dynamic Links")]
    public DynamicLinksSettings dynamicLinks;


    /// <summary>
    /// Параметры IAP
    /// </summary>
    [ShowInInspector] [InspectorOrder (10.2)] [InspectorMargin (20)]
    [InspectorCategory ("Services")]
    [InspectorHeader ("IAP: in-app purchases")]
    [InspectorName ("IAP")]
    public IAPSettings iap;

    /// <summary>
    /// параметры пользовательского интерфейса АР
    /// </summary>
    [ShowInInspector] [InspectorOrder (30)] [InspectorMargin (20)] [InspectorHeader ("Параметры UI: язык, Resources, UIView")][InspectorCategory ("UI")]
    [InspectorName ("UI")]
    public UISettings ui;

    /// <summary>
    /// параметры эффектов (затемнение сцен, etc.)
    /// Можно использовать для настроек других эффектов
    /// </summary>
    [ShowInInspector] [InspectorOrder (30.1)] [InspectorMargin (20)] [InspectorHeader ("Параметры Effects: fading")]
    [InspectorCategory ("UI")]
    public EffectSettings effect;

	/// <summary>
	/// Obsolete capitalised aliases, here and below, each returning the matching lower-case field
	/// unchanged.
	/// </summary>
	[InspectorHidePrimary]
	[Obsolete ("use field: dlc" )]
    public DLCSettings DLC {get { return dlc;}}

	[InspectorHidePrimary]
	[Obsolete ("use field: cp" )]
    public CPSettings CP { get { return cp;}}

    [Obsolete ("use field: iap" )] [InspectorHidePrimary]
    public IAPSettings IAP {get { return iap;}}

	[InspectorHidePrimary]
	[Obsolete ("use field: ui" )]
    public UISettings UI { get { return ui;}}

	[Obsolete ("use field: effect"),]  [InspectorHidePrimary]
	public EffectSettings Effect { get { return effect;}}

    /// <summary>
    /// Only subPath, assetName and bundleVersionPattern are read in this class; the pattern accepts
    /// a string made of digits and dots only, anchored at both ends.
    /// </summary>
    private const string appConfigFolderPath = "Assets/AppConfig/";
    private const string assetName = "AppSettings";
    private const string subPath = "Settings/";
    private const string bundleVersionPattern = "^([\\d\\.]+)$";
    /// <summary>
    /// Cached singleton, filled on the first successful read of instance.
    /// </summary>
    private static AppSettings _instance;


    /// <summary>
    /// Per-app-type identity data (names, versions, bundle ids, store keys); nearly every property
    /// indexes its dictionary with _activeAppType.
    /// </summary>
    [Serializable]
    public class AppInformation
    {
        [ShowInInspector][InspectorOrder (1.1)]
        public string companyName { get { return "IXLEVAN LIMITED";} }

        [InspectorOrder (1.1)]
        [SerializeField]
        [InspectorHidePrimary]
        private Dictionary<MageAppType, string> _productNames;

        [ShowInInspector]
        [InspectorOrder (1.11)]
        public string productName { 
            get { 
                // The map is created lazily so a freshly deserialized or new object still works;
                // SafeGet is given "dummy" as the fallback value for this lookup.
                if (_productNames == null) {
                    _productNames = new Dictionary<MageAppType, string> ();
                }
                return _productNames.SafeGet (_activeAppType, "dummy"); 
            }
            set { 
                // Same lazy creation as the getter, so assigning a name before any read cannot hit
                // a null map.
                if (_productNames == null) {
                    _productNames = new Dictionary<MageAppType, string> ();
                }
                _productNames.SafeSet (_activeAppType, value); 
            }
        }

        /// <summary>
        /// Defaults to paid; this single value selects which entry of every per-type dictionary the
        /// properties below read and write.
        /// </summary>
        [InspectorOrder (1.2)]
        [InspectorHidePrimary]
        [SerializeField]
        private MageAppType _activeAppType = MageAppType.paid;

        [InspectorMargin (12)]
        [ShowInInspector][InspectorOrder (1.21)]
        public MageAppType activeAppType {
            get { 
                return _activeAppType;
            }
            private set {
                _activeAppType = value;
            }
        }


        private System.Version GetVersion (string ver)
        {
            System.Version version = new System.Version (1, 0, 0, 1);
            if (Regex.IsMatch (ver, bundleVersionPattern)) {
                Match m = Regex.Match (ver, bundleVersionPattern);
                try {
                    System.Version parsed = new System.Version (m.Groups [0].Value);
                    int majorNumber = parsed.Major >= 0 ? parsed.Major : 1;
                    int minorNumber = parsed.Minor >= 0 ? parsed.Minor : 0;
                    int buildNumber = parsed.Build >= 0 ? parsed.Build : 0;
                    int revisionNumber = parsed.Revision >= 0 ? parsed.Revision : 0;
                    version = new System.Version (majorNumber, minorNumber, buildNumber, revisionNumber);
                } catch {
                }
            }
            return version;
        }

        private int GetBundleCode (System.Version version)
        {
            return 1000 * (1000 * version.Major + 100 * version.Minor + version.Build) + version.Revision;
        }

        [InspectorOrder (1.31)]
        [ShowInInspector]
        public string bundleVersion {
            get { 
                if (_bundleVersions == null) {
                    _bundleVersions = new Dictionary<MageAppType, string> ();
                }
                return _bundleVersions.SafeGet (_activeAppType, "1.0.0.0"); 
            }
            private set { 
                if (_bundleVersions == null) {
                    _bundleVersions = new Dictionary<MageAppType, string> ();
                }
                _bundleVersions.SafeSet (_activeAppType, value); 
            }
        }

        [SerializeField]
        [InspectorHidePrimary]
        [InspectorOrder (1.3)]
        private Dictionary<MageAppType, string> _bundleVersions;

        public void UpdateBuildVersion (string newVersion, bool updatePlayerSetings= true)
        {
                // Stores the new version string for the active app type through the private
                // setter.
                bundleVersion = newVersion;
        }

        [InspectorOrder (2.1)]
        [SerializeField]
        [InspectorHidePrimary]
        private bool _prerenderedIcon = true;

        [InspectorMargin (12)]
        [InspectorDivider]
        [ShowInInspector][InspectorOrder (2.11)]
        public bool prerenderedIcon {
            // Defaults to true through the serialized backing field.
            get { return _prerenderedIcon; }
            private set { _prerenderedIcon = value; }
        }

        [InspectorOrder (2.2)]
        [SerializeField]
        [InspectorHidePrimary]
        private MageAppCategory _productCategory;

        [ShowInInspector][InspectorOrder (2.21)]
        public MageAppCategory productCategory { 
            get { 
                return _productCategory;
            }
            private set { _productCategory = value;
            }
        }

        [InspectorOrder (2.3)]
        [SerializeField]
        [InspectorHidePrimary]
        Dictionary<MageAppType, string> _shortBundleIds;

        private void __InitShortBundlesId ()
        {
            // Rebuilds the map with one placeholder entry per app type (freemium, paid, free),
            // each made from a fixed prefix joined to the app type's string form; any existing
            // entries are discarded.
            _shortBundleIds = new Dictionary<MageAppType, string> () {
                { MageAppType.freemium, "dummy"+MageAppType.freemium.ConvertToString() },
                { MageAppType.paid, "dummy"+MageAppType.paid.ConvertToString() },
                { MageAppType.free, "dummy"+MageAppType.free.ConvertToString() },
             
            };

        }

        [InspectorMargin (8)]
        [InspectorDivider]
        [ShowInInspector][InspectorOrder (2.31)]
        public string shortBundleId {
            get { 
                // Unlike the lazy helpers below, this indexes the map directly, so a null map or a
                // missing active-type key throws.
                return _shortBundleIds[_activeAppType];
            }
            private set { 
                _shortBundleIds[_activeAppType] = value;
            }
        }

        [InspectorOrder (2.35)]
        [InspectorHidePrimary]
        [SerializeField]
        private Dictionary<MageAppType,string> _prefixBundleId;

        [ShowInInspector][InspectorOrder (2.36)]
        public string prefixBundleId {
            get { 
                // Precondition: _prefixBundleId must hold an entry for the active app type, or the
                // indexer throws; the setter likewise needs a non-null map.
                return _prefixBundleId[activeAppType];}
            private set { _prefixBundleId[activeAppType] = value; }
        }

        public string GetPrefixBundleId (MageAppType appType)
        {
            // Same direct indexing for an explicit app type, so the caller must pass a type that
            // has a prefix entry.
            return _prefixBundleId[appType];
        }

        public string GetLowerInvariantPrefixBundleId ()
        {
            // Lower-cases the active type's prefix with invariant culture, so the result does not
            // depend on the device locale.
            return _prefixBundleId[activeAppType].ToLowerInvariant ();
        }

        /// <summary>
        /// Gets the bundle identifier.
        /// </summary>
        [InspectorMargin (12)]
        [InspectorDivider]
        [ShowInInspector]
        [InspectorIndent]
        [InspectorTooltip ("!C BundleIdentifier = prefixBundleId + shortBundleId")]
        [InspectorHeader ("Application Bundle Identifier:")]
        [InspectorOrder (2.4)]
        [NotSerialized]
        public string bundleIdentifier {get {
                // Prefix and short id are joined by a dot: prefix "com.x" with short "game" gives
                // "com.x.game". An empty or null short id gives the wildcard "com.x.*" instead.
                var bundleId = shortBundleId;
                if (!string.IsNullOrEmpty (bundleId))
                    bundleId = prefixBundleId+"."+shortBundleId;
                else bundleId = prefixBundleId+".*";
                return bundleId;
            }
        }

        public string GetBundleIdentifier (MageAppType appType)
        {

            // When the short-id map is null, this returns the prefix with a wildcard rather than
            // throwing, unlike bundleIdentifier. The prefix lookup still requires an entry for
            // appType.
            if (_shortBundleIds == null) {
                return GetPrefixBundleId (appType) + ".*";
            }

            // A missing key falls back to string.Empty through SafeGet, which then takes the
            // wildcard branch below.
            var shortBml = _shortBundleIds.SafeGet (appType, string.Empty);
            if (!string.IsNullOrEmpty (shortBml))
                shortBml = GetPrefixBundleId (appType) + "." + shortBml;
            else
                shortBml = GetPrefixBundleId (appType) + ".*";
            return shortBml;
        }

        /// <summary>
        /// Gets the application identifier.
        /// </summary>
        /// <value>The app identifier</value>
        [InspectorHeader ("Application ID:")]
        [InspectorDivider]
        [InspectorIndent]
        [InspectorMargin (12)]
        [ShowInInspector][InspectorOrder (3.11)]
        [InspectorTooltip ("App ID приложения используется при поиске в AppStore, etc.")]
        public string appId {get { return bundleIdentifier;}
            // The setter is empty, so assignments are discarded; appId always mirrors
            // bundleIdentifier, and the _appIds map below is not read by it.
            private set {}
        }

        /// <summary>
        /// The URL scheme is the same string as appId, for example "com.x.game".
        /// </summary>
        public string appUrlScheme {get { return appId;}}

        [InspectorOrder (3.1)]
        [SerializeField]
        [InspectorHidePrimary]
        Dictionary<MageAppType,string> _appIds; 

        /// <summary>
        /// Filled from _activeAppType on first read and never reset, so later changes to the active
        /// type leave the old string in place.
        /// </summary>
        string _activeAppTypeStr;

        public string activeAppTypeStr {
            get { 
                if (_activeAppTypeStr == null) {
                    _activeAppTypeStr = _activeAppType.ConvertToString ();
                }
                return _activeAppTypeStr;
            }
        }

        [InspectorOrder (3.17)]
        [SerializeField]
        [InspectorHidePrimary]
        private bool _trackFullVersion;

        [InspectorOrder (3.15)]
        [SerializeField]
        [InspectorHidePrimary]
        private bool _usingLiteFullModel = true;

        [InspectorDivider]
        [InspectorName ("Using Lite-Full Model")]
        [InspectorMargin (12)]
        [InspectorOrder (3.16)]
        [ShowInInspector]
        [InspectorIndent]
        public bool usingLiteFullModel {
            get {
                // Defaults to true; gates the lite/full fields in the inspector via
                // InspectorShowIf.
                return _usingLiteFullModel;
            }
            private set {
                _usingLiteFullModel = value;
            }
        }

        [InspectorMargin (12)]
        [InspectorIndent]
        [InspectorShowIf ("usingLiteFullModel")]
        [InspectorOrder (3.18)]
        [ShowInInspector]
        [InspectorHeader ("Отслеживать наличие полной врсии на устройстве")]
        public bool trackFullVersion {
            get {
                // True only when all three hold: the stored flag, the lite-full model, and an
                // active type other than paid. A paid build therefore always reads false.
                return _trackFullVersion && _usingLiteFullModel && _activeAppType != MageAppType.paid;
            }
            private set {
                // The same conjunction is applied before storing, so setting true while the active
                // type is paid stores false.
                _trackFullVersion = value && _usingLiteFullModel && _activeAppType != MageAppType.paid;
            }
        }

        [InspectorComment (CommentType.Warning, "App ID полной версии приложения!")]
        [InspectorTooltip ("Используется в Lite версии: GetFullVersion, etc.!")]
        [InspectorShowIf ("usingLiteFullModel")]
        [InspectorMargin (12)]
        [InspectorOrder (3.2)]
        [InspectorIndent]
        [ShowInInspector]
        public string fullVersionAppId {
            get { 

                // Resolves to the paid identifier unless the lite-full model is off and the active
                // type is freemium, which gives the freemium identifier. Example: model on and
                // active type free gives GetBundleIdentifier(paid).
                return usingLiteFullModel || activeAppType != MageAppType.freemium ?
                    GetBundleIdentifier (MageAppType.paid) :
                    GetBundleIdentifier (MageAppType.freemium);
            }
            // Empty setter: the value is always derived and cannot be overridden.
            private set {
               
            }
        }

        [InspectorComment (CommentType.Warning, "App ID лайт версии приложения!")]
        [InspectorShowIf ("usingLiteFullModel")]
        [ShowInInspector]
        [InspectorOrder (3.21)]
        [InspectorMargin (12)]
        [InspectorIndent]
        public string liteVersionAppId {
            get { 

                // Resolves to the free identifier for every active type except freemium, which
                // maps to itself.
                return activeAppType != MageAppType.freemium ? GetBundleIdentifier (MageAppType.free) :
                    GetBundleIdentifier (MageAppType.freemium);
            }
            private set {
               
            }
        }

        /// <summary>
        /// Store URL of the full version.
        /// </summary>
        public string GetFullVersionUri ()
        {
            // Always builds the store URI from the paid identifier, whatever the lite-full
            // settings say, using MgCommonUtils.GetAppStoreUri.
            var fvId = string.Empty; 
            fvId = GetBundleIdentifier (MageAppType.paid);
            return MgCommonUtils.GetAppStoreUri (fvId);
        }

        /// <summary>
        /// Not stored in the asset; holds the first non-empty value of fullVersionAppId.
        /// </summary>
        [NonSerialized]
        string _fullVersionAppUrlScheme = string.Empty;

        [NotSerialized]
        public string fullVersionAppUrlScheme {
            get { 
                // Recomputed only while empty, so once set it keeps that value even if the active
                // type or model flag changes.
                if (string.IsNullOrEmpty (_fullVersionAppUrlScheme))
                    _fullVersionAppUrlScheme = fullVersionAppId;
                return _fullVersionAppUrlScheme;
            }
        }

        public string GetFullVersionAppUrl ()
        {
            // Returns the cached scheme, which equals fullVersionAppId at the time it was first
            // read.
            return fullVersionAppUrlScheme;
        }

        public string fullVersionShortBundleId {
            get {
                if (_shortBundleIds == null) {
                    __InitShortBundlesId ();
                }
                // Makes the same paid/freemium choice as fullVersionAppId, but returns only the
                // short id. Placeholders are installed first if the map is null, so the lookup
                // cannot hit a null map.
                return _usingLiteFullModel || _activeAppType != MageAppType.freemium ?
                    _shortBundleIds [MageAppType.paid] :
                    _shortBundleIds [MageAppType.freemium];
            }
        }

        public string liteVersionShortBundleId {
            get {
                if (_shortBundleIds == null) {
                    __InitShortBundlesId ();
                }
                // Always the free entry, after the same lazy placeholder setup.
                return _shortBundleIds [MageAppType.free];
            }
        }

        private string GetShortBundleId (MageAppType appType)
        {
            if (_shortBundleIds == null) {
                __InitShortBundlesId ();
            }
            // Direct indexing after lazy setup: a deserialized map lacking appType still throws
            // KeyNotFoundException.
            return _shortBundleIds [appType];
        }

        public bool IsCurrentAppProduct (string shortBundleId)
        {
            if (_shortBundleIds == null) {
                __InitShortBundlesId ();
            }
            // Compares the given short id against the free, freemium and paid entries in turn; any
            // match returns true. A map missing one of these keys throws before the loop finishes.
            foreach (var appType in new[] { MageAppType.free, MageAppType.freemium, MageAppType.paid }) {
                if (_shortBundleIds [appType] == shortBundleId)
                    return true;
            }
            return false;
        }

        #region app additional
        [NotSerialized]
        public bool isAndroid {
            get {

                // Hard-coded true, so the InspectorShowIf("isAndroid") fields below are always
                // shown.
                return true;
            }
        }

        [NotSerialized]
        public bool isAndroidOBB {get { return false;}}

        [SerializeField]
        [InspectorHidePrimary]
        Dictionary<MageAppType,string> _googleProjectNumber;

        [InspectorDisabled]
        [ShowInInspector][InspectorDivider] [InspectorTooltip ("Project number from the Google cloud service")][InspectorOrder (7.1)]
        [InspectorMargin (12)]
        [InspectorShowIf ("isAndroid")]
        public string googleProjectNumber { 
            get { 
                // Direct indexing with the active type, so the serialized map must contain that
                // key or the getter throws.
                return _googleProjectNumber[_activeAppType];
            }
            private set { 
                _googleProjectNumber[_activeAppType] = value;
            }
        }

        [InspectorHidePrimary]
        [SerializeField]
        Dictionary<MageAppType,string> _googlePublicKey;

        [ShowInInspector][InspectorOrder (7.2)]
        [InspectorShowIf ("isAndroid")]
        [InspectorDisabled]
        [InspectorTooltip ("public key from the Android developer portal")]
        public string googlePublicKey { 
            get { 
                // Same precondition as googleProjectNumber: the map needs an entry for the active
                // app type.
                return _googlePublicKey[_activeAppType];
            }
            private set { 
                _googlePublicKey[_activeAppType] = value;
            }
        }


        [InspectorHidePrimary]
        [SerializeField]
        private Dictionary<MageAppType,bool> _splitBinary;

        [InspectorOrder (7.5)]
        [ShowInInspector]
        [InspectorMargin (10)]
        [InspectorHeader ("APK Expansion")]
        [InspectorShowIf ("isAndroid")]
        public bool splitBinary {
            get {
                if (_splitBinary == null) {
                    // A missing map is replaced with a new one passed through DefValueForEnumKey
                    // with false, and SafeGet falls back to false, so reads return false rather
                    // than throwing.
                    _splitBinary = new Dictionary<MageAppType,bool>().DefValueForEnumKey (false, false);
                }
                return _splitBinary.SafeGet (_activeAppType, false);
            }
            private set {
                if (_splitBinary == null) {
                    // The same lazy creation before writing, so the setter never meets a null map.
                    _splitBinary = new Dictionary<MageAppType,bool>().DefValueForEnumKey (false, false);
                }
                _splitBinary.SafeSet (_activeAppType, value);
            }
        }
        #endregion
    }

    /// <summary>
    /// Scene build indexes. logoIndex is fixed at 0 and mainIndex defaults to 1.
    /// </summary>
    [Serializable]
    public class SceneSettings
    {
        [InspectorHidePrimary]
        [SerializeField]
        private int _mainIndex = 1;

        [ShowInInspector]
        public int logoIndex {
            get {
                // Constant 0, not stored; the logo scene index cannot be changed from the asset.
                return 0;
            }
        }

        [ShowInInspector]
        public int mainIndex {
            get { 
                return _mainIndex;
            }
            set { _mainIndex = value;
            }}
		/// <summary>
		/// It is index for scene with banner to Push-Cross Service
		/// </summary>
        [ShowInInspector] [InspectorMargin (16)] [InspectorHeader ("It is index for scene with banner to Push-Cross Service")]
        public int bannerIndex {
            get { 
                // Read from the serialized _bannerIndex (default -1); the setter is empty, so the
                // value can only come from stored data.
                return _bannerIndex;
            }
            private set {
            }}

        [InspectorHidePrimary]
        [SerializeField]
        private int _bannerIndex = -1;
    }

    [Serializable]
    public class FuzzyRunServicesSettings
    {
        /// <summary>
        /// Sleep period in hours for fuzzy-launch services, limited to 0–72 in the inspector and
        /// defaulting to 25.
        /// </summary>
        [InspectorComment (CommentType.None, "Период сна(в часах) для сервисов с нечеткой логикой запуска")]
        [InspectorRange (0f,72,float.NaN)] [InspectorTooltip ("время в часах")][InspectorOrder (1)]
        public float sleepTimeOut = 25;

        /// <summary>
        /// NotSerialized and disabled in the inspector, so it starts false on each load and can
        /// only be set at runtime.
        /// </summary>
        [InspectorComment (CommentType.None, "Индикатор запуска сервисов с Fuzzy logic")]
        [InspectorOrder (2)]
        [InspectorDisabled]
        [ShowInInspector]
        [NotSerialized]
        public bool disableRun;
    }

    [Serializable]
    public class PNSSettings
    {
        /// <summary>
        /// Disabled in the inspector, so it is shown but not editable there; it is still a
        /// serialized public field.
        /// </summary>
        [InspectorDisabled]
        public string oneSignalAppId;

        [InspectorHidePrimary]
        public bool enabled { 
            get {
                // Computed on each read: false on TV devices, and false when the API level is
                // below AppConfig.minApiLevelToPush.
                return !SysUtilsProxy.isTV && SysUtilsProxy.apiLevel >= AppConfig.minApiLevelToPush; }
        }

        /// <summary>
        /// Push initialization wait in seconds, limited to 0–10 in the inspector.
        /// </summary>
        [InspectorHeader ("Время ожидания Push инициализации (в сек.)")]
        [InspectorRange (0, 10, float.NaN)]
        public float timeWaitPushInit;
    }

    /// <summary>
    /// Holds one app id; AppDomainSettings maps each app type to one of these.
    /// </summary>
    [Serializable]
    public class AppLinkSettings
    {
        public string appId;
    }

    [Serializable]
    public class AppDomainSettings
    {
        [InspectorHidePrimary]
        [SerializeField]
        private Dictionary<MageAppType, AppLinkSettings> _appLinks;

        [InspectorMargin (20)] [InspectorOrder (0.1f)]
        [InspectorHeader ("Список AppLinks для AppDomain")]

        [ShowInInspector]
        public Dictionary<MageAppType, AppLinkSettings> appLinks {
            get {
                // Created lazily through DefValueForEnumKey with a null default and
                // showErrorOnUndefined set, so a fresh domain entry still returns a usable map.
                if (_appLinks == null) {
                    _appLinks = new Dictionary<MageAppType, AppLinkSettings> ().DefValueForEnumKey<MageAppType, AppLinkSettings>
                        (null, showErrorOnUndefined: true);
                }
                return _appLinks;
            }
            private set { _appLinks = value; }
        }

        [InspectorOrder (0.3f)]
        [InspectorHeader ("Из платной переходить на платную")]
        [InspectorMargin (10)]
        public bool paidToPaid;
    }

    [Serializable]
    public class DLCSettings
    {
        /// <summary>
        /// Computed constant returned on each read, not stored in the asset.
        /// </summary>
        [ShowInInspector][InspectorOrder (2)]
        public string suffixContentUri { get { return "http://u.studio-site.example";}}
    }

    [Serializable]
    public class CPSettings
    {
        [InspectorName ("uiViewMode")] [InspectorOrder (5)]
        public MageAppUIViewMode uiViewMode = MageAppUIViewMode.CrossPromotionView;
		
		[InspectorOrder (1)]
		[InspectorComment (CommentType.Warning, "TestMode!")]
		public bool testMode = false;

        [InspectorOrder (2)]
        [InspectorComment (CommentType.None, "!D TestMode: Reseting setting.")]
        [InspectorShowIf ("testMode")]
        [InspectorTooltip ("Применяется при testMode == true. Если true то сбрасывает сохраненные настройки!")]
        public bool resetActiveUpdate = true;

        [InspectorOrder (4)] [InspectorTooltip ("Индекс сцены с которой отключается фоновая загрузка контента. Если -1, то работает всегда.")]
        [InspectorComment (CommentType.None, "Индекс сцены с которой отключается фоновая загрузка контента.")]
        public int denyRunUpdateFromLevel = -1;

        [InspectorOrder (5.5)]
        [InspectorHidePrimary]
        [SerializeField]
        private Dictionary<MageAppUILang,string> _uriPrefabs;

        [ShowInInspector][InspectorOrder (5.51)]
        public Dictionary<MageAppUILang,string> uriPrefabs {
            get { 
                // Language-keyed prefab paths with a private setter, so the map is replaced only
                // inside this class or by deserialization.
                return _uriPrefabs;
            }
            private set { _uriPrefabs = value;
            }
        }

        [InspectorOrder (6)] 
        [InspectorComment (CommentType.None, "Пауза перед завершением задачи загрузки изображений. (>=0.25 sec)")]
        public float waitBeforeCompleteImagesLoading = 0.25f;

        

        [InspectorOrder (0.1)]
        [InspectorComment (CommentType.Warning, "Отключить кросс промоушен")]
        public bool disable;
    }

    [Serializable]
    public class DynamicLinksSettings
    {
        /// <summary>
        /// IDs mapping table
        /// </summary>
        [NonSerialized]
        public AppsIdState appsId;

    }

    [Serializable]
    public class IAPSettings
    {

        #region IAP
        /// <summary>
        /// Drives which IAP fields the inspector shows: the InAppView mode and uriPrefabs when
        /// true, and the full-version view mode and getFullVersionUriPrefabs when false.
        /// </summary>
        [InspectorOrder (1)]
        public bool enabled;

        [InspectorOrder (2)]
        [InspectorShowIf ("enabled")]
        [InspectorName ("UIView Mode")]
        public MageAppUIViewMode uiViewMode = MageAppUIViewMode.InAppView;

        [InspectorOrder (2.05)]
        [InspectorHideIf ("enabled")]
        public MageAppUIViewMode getFullVersionViewMode = MageAppUIViewMode.BuyFullVersionView;

        [InspectorOrder (2.1)]
        [InspectorName ("Broadcast PlayMaker Events")]
        public bool broadcastPMEvents = true;

        [InspectorOrder (3)]
        [InspectorHidePrimary]
        [SerializeField]
        private Dictionary<MageAppUILang,string> _uriPrefabs;

        [InspectorOrder (3.1)]
        [ShowInInspector]
        [InspectorShowIf ("enabled")]
        public Dictionary<MageAppUILang,string> uriPrefabs {
            get { 
                // Shown only when IAP is enabled; may be null until the asset provides a map.
                return _uriPrefabs;
            }
            private set { _uriPrefabs = value;
            }
        }

        [InspectorOrder (3.05)]
        [InspectorHidePrimary]
        [SerializeField]
        private Dictionary<MageAppUILang,string> _uriGfVPrefabs;

        [InspectorOrder (3.15)]
        [ShowInInspector]
        [InspectorHideIf ("enabled")]
        public Dictionary<MageAppUILang,string> getFullVersionUriPrefabs {
            get { 
                // Shown only when IAP is disabled, for the get-full-version screen.
                return _uriGfVPrefabs;
            }
            private set {
                _uriGfVPrefabs = value;
            }
        }

        [InspectorOrder (4.1)]
        [InspectorTooltip ("Задержка перед закрытием UIView InApp/GetFullVersion для создания эффектов")]
        [InspectorRange (0.2f, 2.5f, float.NaN)]
        public float timeWaitBeforeClose = 0.2f;

        #endregion
    }

    [Serializable]
    public class UISettings
    {
        /// <summary>
        /// Number of supported-language slots expected. supportedLang rebuilds itself below this
        /// count, and its setter accepts only maps of exactly this size.
        /// </summary>
        const int langCount = 18;

        [ShowInInspector]
        [InspectorComment (CommentType.None, "!R")]
        public bool isMultiLang {
            get {
                return _isMultiLang;
            }
            private set {
                // Switching multi-language on forces English as the default and clears the cached
                // default string, so defaultLangStr is recomputed on its next read.
                _isMultiLang = value;
                if (_isMultiLang) {
                    _defaultLang = MageAppUILang.en;
                    _defaultLangStr = string.Empty;
                }
            }
        }

        [InspectorHidePrimary]
        [SerializeField]
        private Dictionary<MageAppUILang, bool> _supportedLang;

        [InspectorComment (CommentType.None, "!R")]
        [ShowInInspector]
        public MageAppUILang defaultLang {
            get {
                return _defaultLang;
            }
            private set {
                // The cached string is always cleared first. In multi-language mode only English
                // is accepted and any other value logs an error. In single-language mode only
                // non-English values are stored and English is ignored, so the previous default
                // stays.
                _defaultLangStr = string.Empty;
                if (_isMultiLang) {
                    if (value == MageAppUILang.en) {
                        _defaultLang = value;
                    } else {
                        Debug.LogError ("AppSettings:DefaultLang: '".AddTime () + value + "' no suppoerted value!");
                    }

                } else {
                    if (value != MageAppUILang.en) {
                        _defaultLang = value;
                    }
                }
            }
        }

        [InspectorHidePrimary]
        [SerializeField]
        private bool _isMultiLang = true;

        [InspectorHidePrimary]
        [SerializeField]
        private MageAppUILang _defaultLang = MageAppUILang.en;

        string _defaultLangStr = string.Empty;

        public string defaultLangStr {
            get { 
                // Converted once from defaultLang and cached until isMultiLang or defaultLang
                // clears it.
                if (string.IsNullOrEmpty (_defaultLangStr)) {
                    _defaultLangStr = defaultLang.ConvertToString ();
                }
                return _defaultLangStr;
            }
        }

        [ShowInInspector][InspectorShowIf ("_isMultiLang")]
        public Dictionary<MageAppUILang, bool> supportedLang {
            get {
                // Repairs the map whenever it is null or holds fewer than langCount entries. Every
                // enum language that is missing is added as false, and English is then forced to
                // true. Example: a stored map with only de set true keeps de, gains the rest as
                // false, and gets en set true.
                if (_supportedLang == null || _supportedLang.Count < langCount) {

                    if (_supportedLang == null) {
                        _supportedLang = new Dictionary<MageAppUILang, bool> ();
                    } 
                    foreach (MageAppUILang lang in Enum.GetValues(typeof(MageAppUILang))) {
                        if (!_supportedLang.ContainsKey (lang))
                            _supportedLang.Add (lang, false);
                    }
                    _supportedLang [MageAppUILang.en] = true;

                }
                return _supportedLang;

            }
            private set {
                // A null map or one of the wrong size is silently ignored, leaving the current map
                // unchanged.
                if (value != null && value.Count == langCount) {
                    _supportedLang = value;
                }
            }
        }
			

		[InspectorComment (CommentType.None, "Сайт: домашняя страница")] [InspectorMargin (12)]
		[ShowInInspector]
        public string uriHome { get { return "http://studio-site.example";} }

        [System.ObsoleteAttribute ("AppSettings.UI.Nested.cs - use property uriHome")]
        public string UrlHome { get { return uriHome;} }

        [InspectorComment (CommentType.None, "Путь к текстовым assets в Resources")]
        [ShowInInspector]
        public string uriTexts {
            get {
                // Resources-relative folder for text assets; the trailing slash lets callers
                // append a file name directly.
                return "UI/Texts/";
            }
        }

        [Obsolete ("AppSettings.UI.Nested.cs - use property uriTexts")]
        public string UriTexts {
            get {
                return uriTexts;
            }
        }

        [ShowInInspector, InspectorComment (CommentType.None, "Путь к текстурам в Resources")]
        public string uriTextures { get { return  "UI/Textures/"; } }

        [System.ObsoleteAttribute ("AppSettings.UI.Nested.cs - use property uriTextures")]
        public string UriTextures { get { return uriTextures; } }

        [InspectorComment (CommentType.None, "Путь к звуковым эффектам в Resources")]
        [ShowInInspector]
        public string uriSounds { get { return  "UI/Sounds/"; } }



        [System.ObsoleteAttribute ("AppSettings.UI.Nested.cs - use property uriSounds")]
        public string UriSounds { get { return uriSounds; } }

        /// <summary>
        /// NonSerialized, so every load starts from "SingleClick".
        /// </summary>
        [NonSerialized]
        string _clickName = "SingleClick";

        [InspectorComment (CommentType.None, "Имя аудиофайла клика")]
        [ShowInInspector]
        public string clickName {
            get {
                return _clickName;
            }
            private set {
                // An empty or null value resets the name to "SingleClick" instead of clearing it.
                if (!string.IsNullOrEmpty (value)) {
                    _clickName = value;
                } else {
                    _clickName = "SingleClick";
                }
            }
        }

        [ShowInInspector]
        public string uriClick { get { return uriSounds + clickName;} }

        [InspectorRange (-2f, 300, float.NaN)]
        [InspectorComment (CommentType.None, "Screen SleepTimeout.NeverSleep = -1 or SleepTimeout.SystemSetting = -2")]
        public int sleepTimeout = -1;
    }

    /// <summary>
    /// Presets for effects
    /// </summary>
    [Serializable]
    public class EffectSettings
    {
        [InspectorTooltip ("Параметры по умолчанию для ScreenFading")]
        public Mage.Effects.FadingParams fading;

		[InspectorTooltip ("Параметры по умолчанию для фона затемнения Parental Gate")]
		public Mage.Effects.BackScreenParams parentalGateBackScreen;

    }

    /// <summary>
    /// Platform-specific asset name with an empty base; only assetFullName is read in this class.
    /// </summary>
    static string assetNameSuffix {get { return PrjSettings.GetAssetNameToActivePlatform (string.Empty);}}
	/// <summary>
	/// The asset name adjusted by PrjSettings for the active platform; instance loads the asset
	/// under this name.
	/// </summary>
	public static string assetFullName {get { return PrjSettings.GetAssetNameToActivePlatform (assetName);}}

    public static AppSettings instance {
        get {
            try {
                // Loads lazily from Resources under subPath with the ".asset" extension. If the
                // loader returns null without throwing, _instance stays null and the next read
                // tries again.
                if (_instance == null) {
                    _instance = MgUnityHelper.CreateFromResources<AppSettings> (
					            subPath, assetFullName, ".asset");
                }
            } catch {
                // When loading throws, an empty instance with default field values is created and
                // cached, so later reads return it and do not retry the load.
                _instance = ScriptableObject.CreateInstance<AppSettings> ();
            }
            return _instance;
        }
    }
}
