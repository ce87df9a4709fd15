using System;
using UnityEngine;

// Settings of the dimmed back screen behind a UI view.
namespace Mage.Effects
{
	[Serializable]
	public class BackScreenParams
	{
		public Color color = new Color(0f, 0f, 0f, 0.5f);
		public float timeFade = 0.25f;
	}
}
