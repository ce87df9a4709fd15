// Stand-in for the Unity engine (UnityEngine): Resources, loading assets from the Resources folder beside the running assembly.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine {
	public static class Resources {
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

		internal static void ResetState() {
			cache.Clear();
			RenderTexture.active = null;
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path, Type systemTypeInstance) {
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path.TrimStart('/')) ?? "");
			string name = Path.GetFileName(path);
			if (!Directory.Exists(dir)) return null;
			string[] files = Directory.GetFiles(dir);
			Array.Sort(files, StringComparer.Ordinal);
			foreach (string f in files) {
				if (!string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase)) continue;
				string ext = Path.GetExtension(f).ToLowerInvariant();
				Type at = AssetType(ext);
				if (at == null || !systemTypeInstance.IsAssignableFrom(at) && !(at == typeof(ScriptableObject) && at.IsAssignableFrom(systemTypeInstance))) continue;
				if (cache.TryGetValue(f, out Object cached) && cached != null && systemTypeInstance.IsInstanceOfType(cached)) return cached;
				Object o = LoadFile(f, ext, Path.GetFileNameWithoutExtension(f), systemTypeInstance);
				if (o != null && systemTypeInstance.IsInstanceOfType(o)) {
					cache[f] = o;
					return o;
				}
			}
			return null;
		}

		public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }
		/// <summary>
		/// In this stub the asset is loaded at once and the request is already done when it is
		/// returned, unlike Unity, where the load runs in the background and isDone becomes true on
		/// a later frame.
		/// </summary>
		public static ResourceRequest LoadAsync(string path, Type type) { return new ResourceRequest(Load(path, type)); }

		/// <summary>
		/// In this stub nothing is unloaded and the Load cache keeps every entry; the operation is
		/// returned already done, unlike Unity, where unreferenced assets are freed and the
		/// operation finishes later.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }

		/// <summary>
		/// Only these extensions map to an asset type, so Load skips any file of another kind and
		/// returns null for it, unlike Unity, which imports many more formats.
		/// </summary>
		static Type AssetType(string ext) {
			switch (ext) {
				case ".txt": case ".json": case ".bytes": case ".xml": case ".csv": return typeof(TextAsset);
				case ".wav": return typeof(AudioClip);
				case ".png": return typeof(Texture2D);
				case ".font": return typeof(Font);
				case ".prefab": return typeof(GameObject);
				case ".asset": return typeof(ScriptableObject);
				default: return null;
			}
		}

		static Object LoadFile(string file, string ext, string name, Type type) {
			switch (ext) {
				case ".wav": return AudioClip.FromWav(name, File.ReadAllBytes(file));
				case ".png": return Texture2D.FromPng(name, File.ReadAllBytes(file));
				case ".font": return new Font(name);
				case ".prefab": return BuildPrefab(JObject.Parse(File.ReadAllText(file)), null, name);
				case ".asset":
					string json = File.ReadAllText(file);
					if (!typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract || type == typeof(ScriptableObject)) {
						string script = (string)JObject.Parse(json)["m_Script"];
						type = script != null ? FindType(script, typeof(ScriptableObject)) ?? typeof(ScriptableObject) : typeof(ScriptableObject);
					}
					return ScriptableObject.Create(type, so => {
						so.name = name;
						JsonUtility.FromJsonOverwrite(json, so);
					});
				default: return new TextAsset(File.ReadAllBytes(file)) { name = name };
			}
		}

		static GameObject BuildPrefab(JObject j, Transform parent, string name) {
			GameObject go = GameObject.CreateTemplate(name ?? (string)j["name"] ?? "GameObject");
			Transform t = go.transform;
			if (parent != null) t.SetParent(parent, false);
			if (j["tag"] != null) go.tag = (string)j["tag"];
			if (j["layer"] != null) go.layer = (int)j["layer"];
			t.localPosition = Vec(j["position"], Vector3.zero);
			t.localRotation = Quaternion.Euler(Vec(j["rotation"], Vector3.zero));
			t.localScale = Vec(j["scale"], Vector3.one);
			HashSet<Component> used = new HashSet<Component>();
			if (j["components"] is JArray comps) {
				foreach (JObject c in comps) {
					Type type = FindType((string)c["type"], typeof(Component));
					if (type == null) {
						Debug.LogWarning("The referenced script (" + c["type"] + ") on this Behaviour is missing!");
						continue;
					}
					Component comp = null;
					foreach (Component e in go.GetComponents(type))
						if (e.GetType() == type && used.Add(e)) { comp = e; break; }
					if (comp == null) {
						comp = go.AddComponent(type);
						used.Add(comp);
					}
					if (c["fields"] is JObject fields) JsonUtility.Apply(comp, fields);
					if (c["clips"] is JObject clips && comp is Animation anim) {
						foreach (JProperty p in clips.Properties()) {
							AnimationClip clip = new AnimationClip { name = p.Name, length = (float)p.Value };
							anim.AddClip(clip, p.Name);
							if (anim.clip == null) anim.clip = clip;
						}
					}
				}
			}
			if (j["children"] is JArray children)
				foreach (JObject ch in children) BuildPrefab(ch, t, null);
			if (j["active"] != null && !(bool)j["active"]) go.SetActive(false);
			return go;
		}

		static Vector3 Vec(JToken a, Vector3 def) {
			return a is JArray v && v.Count >= 3 ? new Vector3((float)v[0], (float)v[1], (float)v[2]) : def;
		}

		static Type FindType(string name, Type baseType) {
			if (string.IsNullOrEmpty(name)) return null;
			if (types.TryGetValue(name, out Type found) && baseType.IsAssignableFrom(found)) return found;
			Type byName = null;
			foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies()) {
				Type[] all;
				try { all = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { all = e.Types; }
				foreach (Type t in all) {
					if (t == null || !baseType.IsAssignableFrom(t)) continue;
					if (t.FullName == name) { byName = t; break; }
					if (t.Name == name && byName == null) byName = t;
				}
				if (byName != null && byName.FullName == name) break;
			}
			if (byName != null) types[name] = byName;
			return byName;
		}
	}

	public class AsyncOperation : YieldInstruction {
		public bool isDone { get; internal set; }
	}

	public class ResourceRequest : AsyncOperation {
		internal ResourceRequest(Object asset) {
			this.asset = asset;
			isDone = true;
		}

		public Object asset { get; private set; }
	}
}
