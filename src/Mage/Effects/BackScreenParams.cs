using System;

// Settings of the dimmed back screen behind a UI view.
namespace Mage.Effects
{
	[Serializable]
	public class BackScreenParams
	{
	}
}
