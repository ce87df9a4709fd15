// Stand-in for the Unity engine (UnityEngine): ScriptableObject, a data asset created by CreateInstance (Awake and OnEnable called).
using System;
using System.Reflection;

namespace UnityEngine {
	public class ScriptableObject : Object {
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
		public static ScriptableObject CreateInstance(Type type) { return Create(type, null); }

		internal static ScriptableObject Create(Type type, Action<ScriptableObject> fill) {
			ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
			fill?.Invoke(so);
			Call(so, "Awake");
			Call(so, "OnEnable");
			return so;
		}

		static void Call(object target, string method) {
			for (Type t = target.GetType(); t != null && t != typeof(ScriptableObject); t = t.BaseType) {
				MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (m != null) { m.Invoke(target, null); return; }
			}
		}
	}
}
