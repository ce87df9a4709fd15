using UnityEngine;

// Clears its view mode in AppState and destroys its view (uiView, else the topmost parent below the UI container).
public class CloseUIView : ButtonWidget {

	public MageAppUIViewMode uiViewMode;
	public GameObject uiView;

	protected override void DoTouch() {
		AppState.instance.uiViewMode &= ~uiViewMode;
		var view = uiView;
		if (view == null) {
			var t = transform;
			while (t.parent != null && t.parent.name != AppConfig.nameUIContainer) {
				t = t.parent;
			}
			view = t.gameObject;
		}
		Destroy(view);
	}
}
