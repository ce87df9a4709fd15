using UnityEngine;

// Opens its view prefab under AppState.uiContainer and adds its view mode to AppState.uiViewMode.
public class OpenUIView : ButtonWidget {

	public GameObject uiViewPrefab;
	public MageAppUIViewMode uiViewMode;

	protected override bool DoBreakTouch() {
		return base.DoBreakTouch() || AppState.instance.isShowUIView;
	}

	protected override void DoTouch() {
		var state = AppState.instance;
		var view = Instantiate(uiViewPrefab);
		view.transform.parent = state.uiContainer.transform;
		view.transform.localPosition = uiViewPrefab.transform.localPosition;
		view.transform.localScale = uiViewPrefab.transform.localScale;
		state.uiViewMode |= uiViewMode;
	}
}
