// Actions on the cross-promotion stamp (banner), broadcast as "mg_cpStampAction".
public enum CPStampAction
{
	Show
}
