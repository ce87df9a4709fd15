// Stand-in for the Unity engine (UnityEngine): JsonUtility, Unity's field rules handed on to Newtonsoft.Json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine {
	public static class JsonUtility {
		class FieldResolver : DefaultContractResolver {
			protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization) {
				List<JsonProperty> list = new List<JsonProperty>();
				HashSet<string> seen = new HashSet<string>();
				for (Type t = type; t != null && t != typeof(object); t = t.BaseType) {
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (!Serialized(f) || !seen.Add(f.Name)) continue;
						JsonProperty p = CreateProperty(f, memberSerialization);
						p.Readable = p.Writable = true;
						p.Ignored = false;
						list.Add(p);
					}
				}
				return list;
			}
		}

		/// <summary>
		/// Field types are filtered only for Object and delegates, so Newtonsoft.Json writes and
		/// reads Dictionary fields and classes not marked Serializable, both of which Unity's
		/// JsonUtility skips.
		/// </summary>
		static bool Serialized(FieldInfo f) {
			return (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsInitOnly && !f.IsNotSerialized
				&& !IsObject(f.FieldType) && !typeof(Delegate).IsAssignableFrom(f.FieldType);
		}

		static bool IsObject(Type t) {
			if (t.IsArray) t = t.GetElementType();
			else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) t = t.GetGenericArguments()[0];
			return typeof(Object).IsAssignableFrom(t);
		}

		static readonly JsonSerializerSettings settings = new JsonSerializerSettings {
			ContractResolver = new FieldResolver(),
			ObjectCreationHandling = ObjectCreationHandling.Replace,
			ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
			ReferenceLoopHandling = ReferenceLoopHandling.Ignore
		};
		static readonly JsonSerializer serializer = JsonSerializer.Create(settings);

		public static string ToJson(object obj) { return ToJson(obj, false); }
		public static string ToJson(object obj, bool prettyPrint) {
			if (obj == null) return "";
			StringWriter sw = new StringWriter();
			using (JsonTextWriter w = new JsonTextWriter(sw) { Formatting = prettyPrint ? Formatting.Indented : Formatting.None, Indentation = 4 })
				serializer.Serialize(w, obj);
			return sw.ToString();
		}

		public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
		public static object FromJson(string json, Type type) {
			if (string.IsNullOrEmpty(json)) return null;
			try {
				return JsonConvert.DeserializeObject(json, type, settings);
			} catch (JsonException e) {
				throw new ArgumentException("JSON parse error: " + e.Message, e);
			}
		}

		public static void FromJsonOverwrite(string json, object objectToOverwrite) {
			if (string.IsNullOrEmpty(json)) return;
			if (objectToOverwrite == null) throw new ArgumentNullException(nameof(objectToOverwrite));
			try {
				JsonConvert.PopulateObject(json, objectToOverwrite, settings);
			} catch (JsonException e) {
				throw new ArgumentException("JSON parse error: " + e.Message, e);
			}
		}

		internal static object ToObject(JToken token, Type type) { return token.ToObject(type, serializer); }

		// Prefab "fields": any instance field or settable property by name; a string for an Object-typed member is a Resources path.
		internal static void Apply(object target, JObject fields) {
			const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			foreach (JProperty jp in fields.Properties()) {
				FieldInfo f = null;
				PropertyInfo p = null;
				for (Type t = target.GetType(); t != null && f == null && p == null; t = t.BaseType) {
					f = t.GetField(jp.Name, all | BindingFlags.DeclaredOnly);
					if (f == null) p = t.GetProperty(jp.Name, all | BindingFlags.DeclaredOnly);
				}
				Type mt = f != null ? f.FieldType : p != null && p.CanWrite ? p.PropertyType : null;
				if (mt == null) continue;
				object v;
				if (typeof(Object).IsAssignableFrom(mt)) {
					if (jp.Value.Type != JTokenType.String) continue;
					v = Resources.Load((string)jp.Value, mt);
				} else v = ToObject(jp.Value, mt);
				if (f != null) f.SetValue(target, v);
				else p.SetValue(target, v);
			}
		}
	}
}
