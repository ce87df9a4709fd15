// Stand-in for PlayMaker (HutongGames.PlayMaker): the enums the attributes and arrays take.
namespace HutongGames.PlayMaker {
	public enum UIHint { None, Variable, Animation, ScriptComponent }

	public enum ActionCategory { UnityObject }

	public enum VariableType { Float, Int, Bool, GameObject, String, Vector2, Vector3, Color, Rect, Material, Texture, Quaternion, Object, Array }
}
