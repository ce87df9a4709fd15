// Common screen aspect ratios (long side to short side); AspectOthers for any other.
public enum MageAppAspectRatio
{
	Aspect4by3,
	Aspect3by2,
	Aspect16by10,
	Aspect5by3,
	Aspect16by9,
	Aspect2by1,
	AspectOthers
}
