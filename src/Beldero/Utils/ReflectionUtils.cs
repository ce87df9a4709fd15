/*
 * Lazily yields every concrete subclass of T from all assemblies loaded in the current domain, one
 * type at a time as the caller iterates.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

// Helpers over types.
namespace Beldero.Utils
{
	public static class ReflectionUtils
	{
		// Non-abstract subclasses of T in the loaded assemblies.
		public static IEnumerable<Type> Subclasses<T>()
		{
			foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies()) {
				Type[] types;
				try {
					types = assembly.GetTypes();
				} catch (ReflectionTypeLoadException e) {
					// A partly loadable assembly still gives the types that did load; the ones
					// that failed come back as null entries and are skipped below.
					types = e.Types;
				}
				foreach (var type in types) {
					if (type != null && !type.IsAbstract && type.IsSubclassOf(typeof(T))) yield return type;
				}
			}
		}
	}
}
