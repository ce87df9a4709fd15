// Stand-in for the Unity engine (UnityEngine.Rendering): rendering enums.
namespace UnityEngine.Rendering {
	public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}
