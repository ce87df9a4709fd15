// Target platform of the app (MgUnityHelper.platform).
public enum MageAppPlatform
{
	android,
	ios
}
