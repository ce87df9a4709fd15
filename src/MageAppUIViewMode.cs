// Flags of the UI views currently shown (AppState.uiViewMode).
[System.Flags]
public enum MageAppUIViewMode
{
	None = 0,
	DummyView = 1,
	ParentalGateView = 1 << 1,
	CrossPromotionView = 1 << 2,
	InAppView = 1 << 3,
	InAppActionView = 1 << 4,
	InfoWithInAppView = 1 << 5,
	BuyFullVersionView = 1 << 6,
	SettingsView = 1 << 7,
	HelpView = 1 << 8,
	FadingView = 1 << 9,
	PlayMakerView = 1 << 10
}
