// Stand-in for the Unity engine (UnityEngine): GameObject (activation, tags, components, Find, SendMessage family).
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public sealed class GameObject : Object {
		internal List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true, m_Template, m_DontDestroy;
		internal int m_Layer;
		internal string m_Tag = "Untagged";
		Transform m_Transform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }
		public GameObject(string name, params Type[] components) : this(name, false) { foreach (var t in components) AddComponent(t); }
		internal GameObject(string name, bool template) {
			m_Name = name; m_Template = template;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			if (!template) Engine.objects.Add(this);
		}

		internal static GameObject CreateTemplate(string name) { return new GameObject(name, true); }

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any int is stored as the layer, unlike Unity, which logs an error for a layer outside 0
		/// to 31.
		/// </summary>
		public int layer { get { return m_Layer; } set { m_Layer = value; } }
		/// <summary>
		/// Any string is accepted as a tag in this stub, unlike Unity, which throws for a tag not
		/// defined in the project.
		/// </summary>
		public string tag { get { return m_Tag; } set { m_Tag = value; } }
		public bool CompareTag(string tag) { return m_Tag == tag; }
		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy {
			get { return !m_Destroyed && !m_Template && m_ActiveSelf && (m_Transform.m_Parent == null || m_Transform.m_Parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) {
			if (m_ActiveSelf == value) return;
			m_ActiveSelf = value;
			var all = new List<GameObject>();
			Collect(all);
			foreach (var g in all) g.RefreshComponents();
		}

		internal void Collect(List<GameObject> list) {
			list.Add(this);
			foreach (var c in m_Transform.m_Children) c.gameObject.Collect(list);
		}
		internal void RefreshComponents() { foreach (var c in m_Components.ToArray()) c.RefreshState(); }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) {
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					if (req != null && GetComponent(req) == null) AddComponent(req);
			if (type == typeof(Transform)) return m_Transform;
			var c = (Component)Activator.CreateInstance(type, true);
			if (type.Assembly != typeof(Object).Assembly) InitSerialized(c, type, 0);
			c.m_GameObject = this;
			m_Components.Add(c);
			c.RefreshState();
			return c;
		}

		public T GetComponent<T>() { foreach (var c in m_Components) if (c is T t && !c.m_Destroyed) return t; return default(T); }
		public Component GetComponent(Type type) { foreach (var c in m_Components) if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c; return null; }
		public T[] GetComponents<T>() { var l = new List<T>(); GetComponents(l); return l.ToArray(); }
		public void GetComponents<T>(List<T> results) { results.Clear(); foreach (var c in m_Components) if (c is T t && !c.m_Destroyed) results.Add(t); }
		public Component[] GetComponents(Type type) { return m_Components.FindAll(c => type.IsInstanceOfType(c) && !c.m_Destroyed).ToArray(); }

		void Walk(bool down, bool includeInactive, Type type, List<Component> r, bool first) {
			if (!includeInactive && !activeInHierarchy && down) return;
			foreach (var c in m_Components) if (type.IsInstanceOfType(c) && !c.m_Destroyed) { r.Add(c); if (first) return; }
			if (down) foreach (var ch in m_Transform.m_Children) { if (first && r.Count > 0) return; ch.gameObject.Walk(true, includeInactive, type, r, first); }
			else if (m_Transform.m_Parent != null && !(first && r.Count > 0)) m_Transform.m_Parent.gameObject.Walk(false, includeInactive, type, r, first);
		}
		internal Component[] Search(Type type, bool down, bool includeInactive, bool first) {
			var r = new List<Component>();
			Walk(down, includeInactive, type, r, first);
			return r.ToArray();
		}
		static T[] Cast<T>(Component[] a) { return Array.ConvertAll(a, c => (T)(object)c); }

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { var a = Search(typeof(T), true, includeInactive, true); return a.Length > 0 ? (T)(object)a[0] : default(T); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return Cast<T>(Search(typeof(T), true, includeInactive, false)); }
		public Component[] GetComponentsInChildren(Type type) { return Search(type, true, false, false); }

		public static GameObject Find(string name) {
			if (name.Contains("/")) {
				var parts = name.TrimStart('/').Split(new[] { '/' }, 2);
				foreach (var go in Engine.objects.ToArray())
					if (go.transform.m_Parent == null && go.m_Name == parts[0] && go.activeInHierarchy) {
						var t = parts.Length > 1 ? go.transform.Find(parts[1]) : go.transform;
						if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
					}
				return null;
			}
			foreach (var go in Engine.objects.ToArray()) if (go.m_Name == name && go.activeInHierarchy) return go;
			return null;
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Deliver(new[] { this }, methodName, value, options); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) {
			var l = new List<GameObject>();
			for (var t = m_Transform; t != null; t = t.m_Parent) l.Add(t.gameObject);
			Deliver(l, methodName, value, options);
		}
		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options) {
			var l = new List<GameObject>();
			Collect(l);
			Deliver(l, methodName, value, options);
		}

		static void Deliver(IEnumerable<GameObject> targets, string methodName, object value, SendMessageOptions options) {
			bool any = false;
			foreach (var g in targets) {
				if (!g.activeInHierarchy) continue;
				foreach (var c in g.m_Components.ToArray())
					if (c is MonoBehaviour && !c.m_Destroyed && Engine.Call(c, methodName, value, true)) any = true;
			}
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}
}
