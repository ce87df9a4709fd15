// Stand-in for the Unity engine (UnityEngine): Component and Behaviour (lifecycle state, lookups delegated to the GameObject).
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Component : Object {
		internal GameObject m_GameObject;
		internal bool m_Awoken, m_Started, m_OnEnabled;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.transform; } }

		internal virtual void EngineAdvance(float dt) { }
		internal virtual bool EngineEnabled { get { return true; } }

		// Sends Awake / OnEnable / OnDisable as the object's activation and the enabled flag require.
		internal void RefreshState() {
			if (m_Destroyed || Engine.s_Building) return;
			bool active = m_GameObject.activeInHierarchy;
			if (active && !m_Awoken) { m_Awoken = true; Engine.Call(this, "Awake"); if (m_Destroyed) return; }
			bool want = active && EngineEnabled;
			if (want != m_OnEnabled) { m_OnEnabled = want; Engine.Call(this, want ? "OnEnable" : "OnDisable"); }
			if (!active && this is MonoBehaviour mb) mb.StopAllCoroutines();
		}

		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
		public void GetComponents<T>(List<T> results) { m_GameObject.GetComponents(results); }
		public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(); }
		public Component[] GetComponentsInChildren(Type type) { return m_GameObject.GetComponentsInChildren(type); }

		public void SendMessage(string methodName) { m_GameObject.SendMessage(methodName); }
	}

	public class Behaviour : Component {
		internal bool m_Enabled = true;
		public bool enabled {
			get { return m_Enabled; }
			set { if (m_Enabled == value) return; m_Enabled = value; if (m_GameObject != null) RefreshState(); }
		}
		internal override bool EngineEnabled { get { return m_Enabled; } }
	}
}
