using System;

// Settings of the screen fading effect.
namespace Mage.Effects
{
	[Serializable]
	public class FadingParams
	{
	}
}
