using System;
using UnityEngine;

// Settings of the screen fading effect.
namespace Mage.Effects
{
	[Serializable]
	public class FadingParams
	{
		public Color color = Color.black;
		public float timeFadeIn = 0.5f;
		public float timeFadeOut = 0.5f;
	}
}
