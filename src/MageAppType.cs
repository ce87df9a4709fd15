// Edition of the app: paid (full), free (lite) or freemium.
public enum MageAppType
{
	paid,
	free,
	freemium
}
