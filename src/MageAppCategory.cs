// Store category of the product.
public enum MageAppCategory
{
	education,
	games,
	entertainment
}
