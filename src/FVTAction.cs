// Actions of full version tracking, broadcast as "mg_fvtAction".
public enum FVTAction
{
	CreateUIView
}
