// Stand-in for the Unity engine (UnityEngine): Engine, the host's side (frame loop, world reset, simulated device input, records for tests).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {
	public static class Engine {
		public static List<string> log = new List<string>();
		public static List<KeyValuePair<string, IDictionary<string, object>>> analytics = new List<KeyValuePair<string, IDictionary<string, object>>>();
		public static List<string> openedUrls = new List<string>();
		public static int quitCount;
		public static List<string> playedSounds = new List<string>();
		public static List<string> loadedScenes = new List<string>();
		public static List<string> guiLabels = new List<string>(); // the GUILayout labels drawn in the last frame's OnGUI
		public static int touchCount { get; set; }
		public static Vector3 acceleration { get; set; }
		public static List<string> installedApps = new List<string>(); // the app ids SysUtilsProxy.AppIsInstalled finds on the device

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal class Invocation { public MonoBehaviour owner; public string method; public float due; }

		static readonly Dictionary<int, KeyValuePair<string, Action>> s_Scenes = new Dictionary<int, KeyValuePair<string, Action>>();
		static KeyValuePair<int, string>? s_PendingScene;
		internal static bool s_Building;
		static string s_DataPath;
		static GameObject s_Hover, s_Pressed;
		static float s_FixedAccum;

		internal static string persistentDataPath {
			get {
				// Until Reset passes a path, this is a new temp folder with a random name rather
				// than Unity's fixed per-application folder. Reset with no argument clears it, so
				// the next read creates yet another folder.
				if (s_DataPath == null) s_DataPath = Path.Combine(Path.GetTempPath(), "unity-data-" + Guid.NewGuid().ToString("N"));
				Directory.CreateDirectory(s_DataPath);
				return s_DataPath;
			}
		}

		public static void RegisterScene(int index, string name, Action build) { s_Scenes[index] = new KeyValuePair<string, Action>(name, build); }

		internal static void RequestScene(int index, string name) {
			foreach (var s in s_Scenes) {
				if (name == null && s.Key == index) name = s.Value.Key;
				if (index < 0 && s.Value.Key == name) index = s.Key;
			}
			s_PendingScene = new KeyValuePair<int, string>(index, name ?? "");
		}

		static void LoadPendingScene() {
			var p = s_PendingScene.Value;
			s_PendingScene = null;
			foreach (var go in objects.ToArray()) if (go.transform.m_Parent == null && !go.m_DontDestroy && !go.m_Destroyed) DestroyNow(go);
			SceneManager.s_Index = p.Key; SceneManager.s_Name = p.Value;
			Time.s_LevelLoad = 0f;
			if (p.Key >= 0 && s_Scenes.TryGetValue(p.Key, out var s) && s.Value != null) {
				s_Building = true;
				try { s.Value(); } catch (Exception e) { Debug.LogException(e); } finally { s_Building = false; }
				foreach (var go in objects.ToArray()) go.RefreshComponents();
			}
		}

		public static void Reset(string persistentDataPath = null) {
			foreach (var go in objects.ToArray()) if (go.transform.m_Parent == null && !go.m_Destroyed) { try { DestroyNow(go); } catch (Exception) { } }
			objects.Clear(); destroyQueue.Clear(); coroutines.Clear(); invokes.Clear();
			s_PendingScene = null; s_Building = false; s_Hover = s_Pressed = null; s_FixedAccum = 0f;
			lock (log) log.Clear();
			analytics.Clear(); openedUrls.Clear(); quitCount = 0; playedSounds.Clear(); loadedScenes.Clear(); guiLabels.Clear();
			touchCount = 0; acceleration = Vector3.zero; installedApps.Clear();
			s_DataPath = persistentDataPath;
			foreach (var t in typeof(Engine).Assembly.GetTypes()) {
				if (t.ContainsGenericParameters) continue;
				var m = t.GetMethod("ResetState", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (m != null) m.Invoke(null, null);
			}
			SetScreen(1280, 720, 320f);
		}

		public static void SetMouse(Vector2 position, bool leftDown) { Input.s_MousePosition = new Vector3(position.x, position.y, 0f); SetMouseButton(0, leftDown); }
		public static void SetMouseButton(int button, bool down) {
			if (Input.s_Mouse[button] == down) return;
			Input.s_Mouse[button] = down;
			if (down) Input.s_MouseDown[button] = true; else Input.s_MouseUp[button] = true;
		}
		public static void SetKey(KeyCode key, bool down) {
			if (down ? Input.s_Keys.Add(key) : Input.s_Keys.Remove(key)) (down ? Input.s_KeysDown : Input.s_KeysUp).Add(key);
		}
		public static void SetSystemLanguage(SystemLanguage language) { Application.systemLanguage = language; }
		public static void SetScreen(int width, int height, float dpi) { Screen.s_Width = width; Screen.s_Height = height; Screen.s_Dpi = dpi; }
		public static void Pause(bool paused) { foreach (var c in World()) if (c is MonoBehaviour) Call(c, "OnApplicationPause", paused, true); }
		public static void Quit() { foreach (var c in World()) if (c is MonoBehaviour) Call(c, "OnApplicationQuit"); PlayerPrefs.Save(); }

		public static void Tick(float deltaTime = 1f / 60f) {
			if (s_PendingScene != null) LoadPendingScene();
			Time.Advance(deltaTime);
			foreach (var c in World()) if (Live(c) && c.m_Awoken && !c.m_Started) { c.m_Started = true; Call(c, "Start"); }
			s_FixedAccum += Time.deltaTime;
			Time.s_InFixed = true;
			try {
				while (s_FixedAccum >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f) {
					s_FixedAccum -= Time.fixedDeltaTime;
					foreach (var c in World()) if (Live(c) && c.m_Started) Call(c, "FixedUpdate");
				}
			} finally { Time.s_InFixed = false; }
			MouseEvents();
			foreach (var c in World()) if (Live(c) && c.m_Started) Call(c, "Update");
			RunCoroutines(false);
			foreach (var i in invokes.ToArray()) {
				if (!invokes.Contains(i)) continue;
				if (i.owner == null) { invokes.Remove(i); continue; }
				if (Time.time < i.due) continue;
				invokes.Remove(i);
				if (!Call(i.owner, i.method)) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
			}
			foreach (var c in World()) if (Live(c)) c.EngineAdvance(Time.deltaTime);
			foreach (var c in World()) if (Live(c) && c.m_Started) Call(c, "LateUpdate");
			foreach (var cam in Camera.allCameras) {
				Camera.current = cam;
				foreach (var go in objects.ToArray())
					if (go.activeInHierarchy && go.m_Components.Exists(c => c is Renderer r && r.enabled))
						foreach (var c in go.m_Components.ToArray()) if (c is MonoBehaviour && Live(c)) Call(c, "OnWillRenderObject");
			}
			Camera.current = null;
			guiLabels.Clear();
			foreach (var c in World()) if (c is MonoBehaviour && Live(c)) Call(c, "OnGUI");
			RunCoroutines(true);
			// Queued destructions that are due are carried out only here, after OnWillRenderObject
			// and OnGUI. Unity carries out delayed destruction after the Update loop and before
			// rendering.
			foreach (var d in destroyQueue.ToArray()) if (d.Value <= Time.time) { destroyQueue.Remove(d); DestroyNow(d.Key); }
			Input.EndFrame();
		}

		static List<Component> World() {
			var l = new List<Component>();
			foreach (var g in objects.ToArray()) if (g.activeInHierarchy) l.AddRange(g.m_Components);
			return l;
		}
		static bool Live(Component c) { return !c.m_Destroyed && c.m_GameObject.activeInHierarchy && c.EngineEnabled; }

		static void Send(GameObject g, string message) {
			if (g == null || !g.activeInHierarchy) return;
			foreach (var c in g.m_Components.ToArray()) if (c is MonoBehaviour && !c.m_Destroyed) Call(c, message);
		}

		static GameObject HitUnderMouse() {
			var cam = Camera.main;
			if (cam == null) return null;
			var mp = Input.mousePosition;
			GameObject best = null;
			float bestZ = float.MaxValue;
			foreach (var go in objects.ToArray()) {
				if (!go.activeInHierarchy || go.m_Layer == 2) continue;
				foreach (var c in go.m_Components) {
					if (!(c is Collider) && !(c is Collider2D)) continue;
					float z = c.transform.position.z;
					// Picking projects the mouse point to each collider's own depth, tests that
					// collider and keeps the hit with the smallest world z, rather than casting a
					// physics ray from the camera as Unity does.
					var wp = cam.ScreenToWorldPoint(new Vector3(mp.x, mp.y, z - cam.transform.position.z));
					bool hit = c is Collider c3 ? c3.EngineHitTest(wp) : ((Collider2D)c).EngineHitTest(wp);
					if (hit && z < bestZ) { bestZ = z; best = go; }
				}
			}
			return best;
		}

		static void MouseEvents() {
			var h = HitUnderMouse();
			if (s_Hover != h) { var old = s_Hover; s_Hover = h; Send(old, "OnMouseExit"); Send(h, "OnMouseEnter"); }
			Send(h, "OnMouseOver");
			if (Input.GetMouseButtonDown(0) && h != null) { s_Pressed = h; Send(h, "OnMouseDown"); }
			if (s_Pressed != null && Input.GetMouseButton(0)) Send(s_Pressed, "OnMouseDrag");
			if (Input.GetMouseButtonUp(0) && s_Pressed != null) {
				var p = s_Pressed;
				s_Pressed = null;
				Send(p, "OnMouseUp");
				if (p == h) Send(p, "OnMouseUpAsButton");
			}
		}

		internal static void Resume(Coroutine co) {
			try {
				if (!co.routine.MoveNext()) { co.done = true; return; }
			} catch (Exception e) { co.done = true; Debug.LogException(e); return; }
			var y = co.routine.Current;
			if (y is IEnumerator ie) y = co.owner.StartCoroutine(ie);
			co.wait = y;
			co.waitFrame = Time.frameCount;
			if (y is WaitForSeconds ws) co.waitUntil = Time.time + ws.m_Seconds;
		}

		static bool Ready(Coroutine co, bool endOfFrame) {
			var w = co.wait;
			if (w is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame || Time.frameCount <= co.waitFrame) return false;
			if (w is WaitForSeconds) return Time.time >= co.waitUntil;
			if (w is Coroutine c) return c.done;
			if (w is AsyncOperation ao) return ao.isDone;
			if (w is WWW www) return www.isDone;
			return true;
		}

		static void RunCoroutines(bool endOfFrame) {
			foreach (var co in coroutines.ToArray()) {
				if (co.done) continue;
				if (co.owner == null || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
				if (Ready(co, endOfFrame)) Resume(co);
			}
			coroutines.RemoveAll(c => c.done);
		}

		static readonly Dictionary<(Type, string), MethodInfo[]> s_Methods = new Dictionary<(Type, string), MethodInfo[]>();
		static readonly HashSet<Type> s_Bases = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(object) };

		static MethodInfo[] Methods(Type type, string name) {
			if (s_Methods.TryGetValue((type, name), out var r)) return r;
			var l = new List<MethodInfo>();
			for (var t = type; t != null && !s_Bases.Contains(t); t = t.BaseType)
				foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1 && !l.Exists(x => x.GetBaseDefinition() == m.GetBaseDefinition())) l.Add(m);
			return s_Methods[(type, name)] = l.ToArray();
		}

		internal static MethodInfo FindMethod(Type type, string name, bool withArg) {
			MethodInfo none = null, one = null;
			foreach (var m in Methods(type, name)) if (m.GetParameters().Length == 0) none ??= m; else one ??= m;
			return withArg ? one ?? none : none ?? one;
		}

		static MethodInfo Pick(Type type, string name, object value, bool hasArg) {
			MethodInfo none = null, one = null;
			foreach (var m in Methods(type, name)) {
				var ps = m.GetParameters();
				if (ps.Length == 0) none ??= m;
				else if (value != null ? ps[0].ParameterType.IsInstanceOfType(value) : !ps[0].ParameterType.IsValueType) one ??= m;
			}
			return hasArg && value != null ? one ?? none : none ?? (hasArg ? one : null);
		}

		internal static object Invoke(Component c, MethodInfo m, object value) {
			try {
				return m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
			} catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
		}

		internal static bool Call(Component c, string name, object value = null, bool hasArg = false) {
			var m = Pick(c.GetType(), name, value, hasArg);
			if (m == null) return false;
			if (Invoke(c, m, value) is IEnumerator e && c is MonoBehaviour mb) mb.StartCoroutine(e);
			return true;
		}

		internal static void DestroyNow(Object o) {
			if (o == null) return;
			if (o is GameObject go) {
				var all = new List<GameObject>();
				go.Collect(all);
				foreach (var g in all) foreach (var c in g.m_Components.ToArray()) if (c.m_OnEnabled) { c.m_OnEnabled = false; Call(c, "OnDisable"); }
				foreach (var g in all) foreach (var c in g.m_Components.ToArray()) { Stop(c); if (c.m_Awoken && !c.m_Destroyed) Call(c, "OnDestroy"); }
				foreach (var g in all) { foreach (var c in g.m_Components) c.m_Destroyed = true; g.m_Destroyed = true; objects.Remove(g); }
				if (go.transform.m_Parent != null) go.transform.m_Parent.m_Children.Remove(go.transform);
				if (ReferenceEquals(s_Hover, go)) s_Hover = null;
			} else if (o is Transform) {
				Debug.LogError("Destroying the transform component is not allowed.");
			} else if (o is Component c) {
				if (c.m_OnEnabled) { c.m_OnEnabled = false; Call(c, "OnDisable"); }
				Stop(c);
				if (c.m_Awoken) Call(c, "OnDestroy");
				c.m_Destroyed = true;
				c.m_GameObject.m_Components.Remove(c);
			} else o.m_Destroyed = true;
		}

		static void Stop(Component c) {
			if (!(c is MonoBehaviour mb)) return;
			mb.StopAllCoroutines();
			invokes.RemoveAll(i => ReferenceEquals(i.owner, mb));
		}
	}
}
