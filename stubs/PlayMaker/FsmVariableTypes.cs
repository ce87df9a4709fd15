// Stand-in for PlayMaker (HutongGames.PlayMaker): NamedVariable and the typed Fsm variables (Value, implicit conversion from the value).
using System;
using UnityEngine;

namespace HutongGames.PlayMaker {
	[Serializable]
	public abstract class NamedVariable {
		public string Name;
		public bool UseVariable;

		// Not set: a variable slot left empty ("None"), not a named variable and no value of its own.
		public bool IsNone { get { return UseVariable && string.IsNullOrEmpty(Name); } }
	}

	[Serializable]
	public class FsmFloat : NamedVariable {
		public float Value;
		public static implicit operator FsmFloat(float value) { return new FsmFloat { Value = value }; }
		public override string ToString() { return Value.ToString(); }
	}

	[Serializable]
	public class FsmInt : NamedVariable {
		public int Value;
		public static implicit operator FsmInt(int value) { return new FsmInt { Value = value }; }
		public override string ToString() { return Value.ToString(); }
	}

	[Serializable]
	public class FsmBool : NamedVariable {
		public bool Value;
		public static implicit operator FsmBool(bool value) { return new FsmBool { Value = value }; }
		public override string ToString() { return Value.ToString(); }
	}

	[Serializable]
	public class FsmString : NamedVariable {
		public string Value;
		public static implicit operator FsmString(string value) { return new FsmString { Value = value }; }
		public override string ToString() { return Value; }
	}

	[Serializable]
	public class FsmVector2 : NamedVariable {
		public Vector2 Value;
		public static implicit operator FsmVector2(Vector2 value) { return new FsmVector2 { Value = value }; }
		public override string ToString() { return Value.ToString(); }
	}

	[Serializable]
	public class FsmVector3 : NamedVariable {
		public Vector3 Value;
		public static implicit operator FsmVector3(Vector3 value) { return new FsmVector3 { Value = value }; }
		public override string ToString() { return Value.ToString(); }
	}

	/// <summary>
	/// PlayMaker defines an implicit conversion from Color to FsmColor, and in the same way for
	/// Rect, Quaternion, Material and Texture to their Fsm types; this stub gives FsmColor,
	/// FsmRect, FsmQuaternion, FsmMaterial and FsmTexture no such conversion, so such code has to
	/// build the object and set Value itself.
	/// </summary>
	[Serializable]
	public class FsmColor : NamedVariable {
		public Color Value;
		public override string ToString() { return Value.ToString(); }
	}

	[Serializable]
	public class FsmRect : NamedVariable {
		public Rect Value;
		public override string ToString() { return Value.ToString(); }
	}

	[Serializable]
	public class FsmQuaternion : NamedVariable {
		public Quaternion Value;
		public override string ToString() { return Value.ToString(); }
	}

	[Serializable]
	public class FsmGameObject : NamedVariable {
		public GameObject Value;
		public static implicit operator FsmGameObject(GameObject value) { return new FsmGameObject { Value = value }; }
		public override string ToString() { return Value == null ? "None" : Value.ToString(); }
	}

	[Serializable]
	public class FsmObject : NamedVariable {
		public UnityEngine.Object Value;
		public static implicit operator FsmObject(UnityEngine.Object value) { return new FsmObject { Value = value }; }
		public override string ToString() { return Value == null ? "None" : Value.ToString(); }
	}

	[Serializable]
	public class FsmMaterial : NamedVariable {
		public Material Value;
		public override string ToString() { return Value == null ? "None" : Value.ToString(); }
	}

	[Serializable]
	public class FsmTexture : NamedVariable {
		public Texture Value;
		public override string ToString() { return Value == null ? "None" : Value.ToString(); }
	}
}
