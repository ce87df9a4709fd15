// Settings shared by the scenario helpers.
namespace Beldero.Utils
{
	public static class ScenarioUtils
	{
		// Scale of all animation speeds (not of durations).
		public static float AnimSpeed = 1f;
	}
}
