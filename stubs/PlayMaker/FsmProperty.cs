// Stand-in for PlayMaker (HutongGames.PlayMaker): FsmProperty, a public property or field (dotted path) of an object, set by reflection.
using System;
using System.Reflection;
using UnityEngine;

namespace HutongGames.PlayMaker {
	[Serializable]
	public class FsmProperty {
		public FsmObject TargetObject;
		public string PropertyName;
		public bool setProperty;
		public FsmBool BoolParameter;
		public FsmFloat FloatParameter;
		public FsmInt IntParameter;
		public FsmString StringParameter;
		public FsmVector2 Vector2Parameter;
		public FsmVector3 Vector3Parameter;
		public FsmRect RectParamater;
		public FsmQuaternion QuaternionParameter;
		public FsmColor ColorParameter;
		public FsmGameObject GameObjectParameter;
		public FsmMaterial MaterialParameter;
		public FsmTexture TextureParameter;
		public FsmObject ObjectParameter;

		public void SetValue() {
			if (TargetObject == null || TargetObject.Value == null || string.IsNullOrEmpty(PropertyName)) return;
			object target = TargetObject.Value;
			string[] path = PropertyName.Split('.');
			for (int i = 0; i < path.Length - 1; i++) {
				PropertyInfo step = target.GetType().GetProperty(path[i]);
				target = step != null ? step.GetValue(target) : target.GetType().GetField(path[i]).GetValue(target);
			}
			string last = path[path.Length - 1];
			PropertyInfo property = target.GetType().GetProperty(last);
			if (property != null) {
				property.SetValue(target, ValueFor(property.PropertyType));
			} else {
				FieldInfo field = target.GetType().GetField(last);
				field.SetValue(target, ValueFor(field.FieldType));
			}
		}

		object ValueFor(Type type) {
			if (type == typeof(bool)) return BoolParameter.Value;
			if (type == typeof(float)) return FloatParameter.Value;
			if (type == typeof(int)) return IntParameter.Value;
			if (type == typeof(string)) return StringParameter.Value;
			if (type == typeof(Vector2)) return Vector2Parameter.Value;
			if (type == typeof(Vector3)) return Vector3Parameter.Value;
			if (type == typeof(Rect)) return RectParamater.Value;
			if (type == typeof(Quaternion)) return QuaternionParameter.Value;
			if (type == typeof(Color)) return ColorParameter.Value;
			if (type == typeof(GameObject)) return GameObjectParameter.Value;
			if (typeof(Material).IsAssignableFrom(type)) return MaterialParameter.Value;
			if (typeof(Texture).IsAssignableFrom(type)) return TextureParameter.Value;
			return ObjectParameter.Value;
		}
	}
}
