// Stand-in for the Unity engine (UnityEngine): Object (fake null, names, Destroy, Instantiate as a deep copy, FindObjectOfType).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {
	public class Object {
		static int s_nextId;
		int m_InstanceID;
		internal string m_Name = "";
		internal bool m_Destroyed;

		public string name {
			get { return this is Component c ? c.gameObject.m_Name : m_Name; }
			set { if (this is Component c) c.gameObject.m_Name = value; else m_Name = value; }
		}
		public HideFlags hideFlags { get; set; }
		public int GetInstanceID() { if (m_InstanceID == 0) m_InstanceID = ++s_nextId; return m_InstanceID; }
		public override int GetHashCode() { return GetInstanceID(); }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && m_Destroyed; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		static bool Dead(Object o) { return (object)o == null || o.m_Destroyed; }
		public static bool operator ==(Object a, Object b) {
			if ((object)a == (object)b) return true;
			bool da = Dead(a), db = Dead(b);
			if (da || db) return da && db;
			return false;
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !Dead(o); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (!Dead(obj)) Engine.destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + Math.Max(0f, t))); }
		public static void DestroyObject(Object obj) { Destroy(obj, 0f); }
		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }

		public static void DontDestroyOnLoad(Object target) {
			var go = target is Component c ? c.gameObject : target as GameObject;
			if (go != null) go.transform.root.gameObject.m_DontDestroy = true;
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static T[] FindObjectsOfType<T>() where T : Object { return Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o); }
		public static Object FindObjectOfType(Type type) { var a = FindObjectsOfType(type); return a.Length > 0 ? a[0] : null; }
		public static Object[] FindObjectsOfType(Type type) {
			var r = new List<Object>();
			foreach (var go in Engine.objects.ToArray()) {
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) r.Add(go);
				foreach (var c in go.m_Components) if (type.IsInstanceOfType(c)) r.Add(c);
			}
			return r.ToArray();
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, false, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Clone(original, null, false, new ClonePose(position, rotation)); }

		class ClonePose { public Vector3 p; public Quaternion r; public ClonePose(Vector3 p, Quaternion r) { this.p = p; this.r = r; } }

		static Object Clone(Object original, Transform parent, bool worldStays, ClonePose pose) {
			if (Dead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var srcGo = original is Component oc ? oc.gameObject : original as GameObject;
			if (srcGo == null) {
				var o = (Object)RuntimeHelpers.GetUninitializedObject(original.GetType());
				map[original] = o;
				CopyFields(original, o, original.GetType(), map);
				o.m_InstanceID = 0; o.m_Destroyed = false; o.m_Name = original.m_Name + "(Clone)";
				return o;
			}
			var pairs = new List<KeyValuePair<Component, Component>>();
			var root = CloneTree(srcGo, map, pairs);
			foreach (var p in pairs) CopyFields(p.Key, p.Value, p.Key.GetType(), map);
			root.m_Name = srcGo.m_Name + "(Clone)";
			var t = root.transform;
			if (parent != null) t.SetParentRaw(parent);
			if (pose != null) { t.position = pose.p; t.rotation = pose.r; }
			else if (parent == null || worldStays) { t.position = srcGo.transform.position; t.rotation = srcGo.transform.rotation; }
			var all = new List<GameObject>();
			root.Collect(all);
			foreach (var g in all) { g.m_Template = false; Engine.objects.Add(g); }
			foreach (var g in all) g.RefreshComponents();
			return map[original] as Object;
		}

		static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs) {
			var go = new GameObject(src.m_Name, true);
			go.m_ActiveSelf = src.m_ActiveSelf; go.m_Layer = src.m_Layer; go.m_Tag = src.m_Tag; go.hideFlags = src.hideFlags;
			map[src] = go; map[src.transform] = go.transform;
			go.transform.CopyLocal(src.transform);
			foreach (var c in src.m_Components) {
				if (c is Transform) continue;
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.m_GameObject = go;
				go.m_Components.Add(n);
				if (c is Behaviour b) ((Behaviour)n).m_Enabled = b.m_Enabled;
				map[c] = n;
				pairs.Add(new KeyValuePair<Component, Component>(c, n));
			}
			foreach (var ch in src.transform.m_Children) CloneTree(ch.gameObject, map, pairs).transform.SetParentRaw(go.transform);
			return go;
		}

		static readonly HashSet<Type> s_Engine = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(GameObject) };
		const BindingFlags kFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		// As Unity's serializer leaves a new script: its serialized fields of serializable types are not null.
		internal static void InitSerialized(object o, Type t, int depth) {
			for (; depth < 8 && t != null && t != typeof(object) && !s_Engine.Contains(t); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					var ft = f.FieldType;
					if (f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.GetValue(o) != null) continue;
					object v = null;
					if (ft == typeof(string)) v = "";
					else if (ft.IsArray && ft.GetArrayRank() == 1) v = Array.CreateInstance(ft.GetElementType(), 0);
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(ft);
					else if (ft.IsClass && !ft.IsAbstract && ft.IsSerializable && !typeof(Object).IsAssignableFrom(ft) && !typeof(Delegate).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null) {
						v = Activator.CreateInstance(ft);
						InitSerialized(v, ft, depth + 1);
					}
					if (v != null) f.SetValue(o, v);
				}
		}

		/// <summary>
		/// Copies every instance field of the script's own classes, private and [NonSerialized]
		/// ones included, and stops at the engine base types; Unity's Instantiate copies only
		/// serialized fields, so in a Unity clone the other fields keep the values its constructor
		/// gives them.
		/// </summary>
		static void CopyFields(object src, object dst, Type t, Dictionary<object, object> map) {
			for (; t != null && t != typeof(object) && !s_Engine.Contains(t); t = t.BaseType)
				foreach (var f in t.GetFields(kFields)) f.SetValue(dst, CopyValue(f.GetValue(src), map));
		}

		/// <summary>
		/// Delegates, dictionaries and objects of non-serializable classes, which Unity's
		/// serializer skips, still reach the clone here: a single-target delegate whose target was
		/// cloned is rebound to the copy, dictionaries are deep-copied, and non-serializable
		/// objects from outside this assembly are shared with the original.
		/// </summary>
		static object CopyValue(object v, Dictionary<object, object> map) {
			if (v == null) return null;
			var t = v.GetType();
			if (t.IsValueType || v is string || v is MemberInfo) return v;
			if (v is Delegate del) return del.Target is Object o0 && map.TryGetValue(o0, out var nt) && del.GetInvocationList().Length == 1 ? Delegate.CreateDelegate(t, nt, del.Method) : v;
			if (map.TryGetValue(v, out var done)) return done;
			if (v is Object) return v;
			if (v is Array a) {
				if (a.Rank != 1) return v;
				var r = Array.CreateInstance(t.GetElementType(), a.Length);
				map[v] = r;
				for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), map), i);
				return r;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				var l = (IList)Activator.CreateInstance(t);
				map[v] = l;
				foreach (var e in (IList)v) l.Add(CopyValue(e, map));
				return l;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>)) {
				var d = (IDictionary)Activator.CreateInstance(t);
				map[v] = d;
				foreach (DictionaryEntry e in (IDictionary)v) d[CopyValue(e.Key, map)] = CopyValue(e.Value, map);
				return d;
			}
			if (t.Assembly == typeof(object).Assembly) return v;
			if ((t.Attributes & TypeAttributes.Serializable) == 0 && t.Assembly != typeof(Object).Assembly) return v;
			var o = RuntimeHelpers.GetUninitializedObject(t);
			map[v] = o;
			CopyFields(v, o, t, map);
			return o;
		}
	}
}
