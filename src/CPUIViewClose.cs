// Closes the cross-promotion view: clears AppSettings.cp.uiViewMode and destroys the view.
public class CPUIViewClose : CloseUIView {

	protected override void DoTouch() {
		uiViewMode = AppSettings.instance.cp.uiViewMode;
		base.DoTouch();
	}
}
