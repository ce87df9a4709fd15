// Brand the project is published under.
public enum MageAppBrand
{
	MAGE
}
