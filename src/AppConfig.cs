/*
 * Holds compile-time constants shared by the app: naming prefixes and suffixes for generated
 * objects and assets, service and store address prefixes, wait intervals in seconds, wait counts
 * in frames, and shader property names. AppState looks up its UI container by nameUIContainer, and
 * AppsIdState builds its remote address from dlcPrefixServiceUri. These are C# const values, so
 * they are copied into the code that uses them when that code is compiled. A changed value takes
 * effect only after the users are rebuilt.
 */
using UnityEngine;

/// <summary>
/// App config.
/// </summary>
public static class AppConfig
{
	/// <summary>
	/// The prefix zalterex.
	/// </summary>
	public const string prefixZalteRex = "mtk_";
	
	/// <summary>
	/// The default name of the product.
	/// </summary>
	public const string defaultProductName = "dummy";
	
	/// <summary>
	/// The dlc prefix service URI.
	/// </summary>
	public const string dlcPrefixServiceUri = "http://u.appvendor.example/services";
	
	/// <summary>
	/// The default name of the company.
	/// </summary>
	public const string defaultCompanyName = "IXLEVAN LIMITED";
	
	/// <summary>
	/// The default prefix bundle identifier.
	/// </summary>
	public const string defaultPrefixBundleId = "biz.ixlevan";
	
	/// <summary>
	///  The default URL home. 
	/// </summary>
	public const string defaultUrlHome = "http://appvendor.example";

	/// <summary>
	/// The default suffix content URI.
	/// </summary>
	public const string defaultSuffixContentUri = "http://u.appvendor.example";
		
	/// <summary>
	/// The default email feedback.
	/// </summary>
	public const string emailFeedback = "support@appvendor.example";

	/// <summary>
	/// The prefix apps dev URI.
	/// </summary>
	public const string prefixAppsDevUri = "https://play.google.com/store/apps/dev?id=";

	/// <summary>
	/// The identifier apps dev URI.
	/// </summary>
	public const string idAppsDevUri = "YOUR_DEVELOPER_ID";
	
	/// <summary>
	/// The name of the user interface container.
	/// </summary>
	public const string nameUIContainer = "UIContainer";
	
	/// <summary>
	/// The prefix auto object.
	/// </summary>
	public const string prefixAutoObject = "_auto_";

	/// <summary>
	/// The prefix auto global singleton.
	/// </summary>
	public const string prefixAutoGlobalSingleton = "_autoGlobal_";

	/// <summary>
	/// The prefix FVT auto object.
	/// </summary>
	public const string prefixFVTAutoObject = "_fvtAuto_";

    /// <summary>
    /// Bare form of the universal-assets tag. sufixToUniAssets below is the same text with a
    /// leading underscore, so changing one without the other makes the two disagree.
    /// </summary>
    public const string langToUniAssets = "uni";
	
	/// <summary>
	/// The sufix to universal assets.
	/// </summary>
	public const string sufixToUniAssets = "_uni";
    
	/// <summary>
	/// The sufix to alpha texture.
	/// </summary>
	public const string sufixToAlphaTexture= "_Alpha";
	
	/// <summary>
	/// The sufix to mesh.
	/// </summary>
	public const string sufixToMesh = "_mesh";

	/// <summary>
	/// The sufix to portrait.
	/// </summary>
	public const string sufixToPortrait = "_P";
	
	/// <summary>
	/// The time wait quantum.
	/// </summary>
	public const float timeWaitQuantium	= 0.05f;
	
	/// <summary>
	/// The time wait finishing.
	/// </summary>
	public const float timeWaitFinishing = 0.2f;
	
	/// <summary>
	/// The time wait unload.
	/// </summary>
	public const float timeWaitUnload = 0.25f;
	
	/// <summary>
	/// The time wait frame.
	/// </summary>
	public const float timeWaitFrame = 0.12f;

	/// <summary>
	/// Measured in seconds like the other timeWait values. The frameWait values below are instead
	/// whole frame counts.
	/// </summary>
	public const float timeWaitRunServices = 1f;

	/// <summary>
	/// The frame wait async.
	/// </summary>
	public const int frameWaitAsync = 3;

	/// <summary>
	/// The frame wait async short.
	/// </summary>
	public const int frameWaitAsyncShort = 1;

	/// <summary>
	/// The fvt frame wait async.
	/// </summary>
	public const int fvtFrameWaitAsync = 5;

	/// <summary>
	/// The image file ext.
	/// </summary>
	public const string imageFileExt = ".png";
	
	/// <summary>
	/// The minimum API level to push.
	/// </summary>
	public const int minApiLevelToPush = 16;

    /// <summary>
    /// Shader property names that may hold a separate alpha texture, kept in the listed order. An
    /// array cannot be const, so this one is static readonly and is built once, when the class is
    /// first used.
    /// </summary>
    public static readonly string[] propAlphaTextureInShader = new []{
        "_MainTex_Alpha",
        "_AlphaMap"
    };
}
