// Stand-in for PlayMaker (HutongGames.PlayMaker): ReflectionUtils.GetGlobalType, a type by its full name from any loaded assembly.
using System;
using System.Reflection;

namespace HutongGames.PlayMaker {
	public static class ReflectionUtils {
		public static Type GetGlobalType(string typeName) {
			Type type = Type.GetType(typeName);
			if (type != null) return type;
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies()) {
				type = assembly.GetType(typeName);
				if (type != null) return type;
			}
			return null;
		}
	}
}
