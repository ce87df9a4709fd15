// Base of the buttons that lead to the store page of this app.
public class ReviewButton : ButtonWidget {

	public string GetUri() {
		return MgCommonUtils.GetAppStoreUri(AppSettings.instance.appInfo.appId);
	}
}
