// Stand-in for the Unity engine (UnityEngine): Camera (orthographic and perspective point conversions, no pixels).
using System.Collections.Generic;

namespace UnityEngine {

	public class Camera : Behaviour {
		static List<Camera> registry = new List<Camera>();
		public static Camera current { get; internal set; }

		[SerializeField] bool m_Orthographic;
		[SerializeField] float m_OrthographicSize = 5f;
		[SerializeField] float m_FieldOfView = 60f;
		[SerializeField] float m_NearClipPlane = 0.3f;
		[SerializeField] Rect m_NormalizedViewPortRect = new Rect(0f, 0f, 1f, 1f);
		float m_Aspect = -1f;

		public Camera() { registry.Add(this); }

		internal static void ResetState() { registry.Clear(); current = null; }

		static bool Live(Camera c) { return c != null && c.enabled && c.gameObject.activeInHierarchy; }

		public static Camera main {
			get {
				registry.RemoveAll(c => c == null);
				foreach (var c in registry) if (Live(c) && c.gameObject.CompareTag("MainCamera")) return c;
				return null;
			}
		}

		public static Camera[] allCameras {
			get { registry.RemoveAll(c => c == null); return registry.FindAll(Live).ToArray(); }
		}


		public bool orthographic { get => m_Orthographic; set => m_Orthographic = value; }
		public float orthographicSize { get => m_OrthographicSize; set => m_OrthographicSize = value; }
		public float fieldOfView { get => m_FieldOfView; set => m_FieldOfView = value; }
		public float nearClipPlane { get => m_NearClipPlane; set => m_NearClipPlane = value; }
		public RenderTexture targetTexture { get; set; }
		public Rect rect { get => m_NormalizedViewPortRect; set => m_NormalizedViewPortRect = value; }

		float targetWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
		float targetHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }

		public Rect pixelRect {
			get { var r = rect; return new Rect(r.x * targetWidth, r.y * targetHeight, r.width * targetWidth, r.height * targetHeight); }
			set { rect = new Rect(value.x / targetWidth, value.y / targetHeight, value.width / targetWidth, value.height / targetHeight); }
		}

		public float aspect {
			get { if (m_Aspect > 0f) return m_Aspect; var r = pixelRect; return r.height > 0f ? r.width / r.height : 1f; }
			set { m_Aspect = value; }
		}

		Vector3 HalfExtent(float z) {
			float h = orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector3(h * aspect, h, 1f);
		}

		public Vector3 ViewportToWorldPoint(Vector3 v) {
			var e = HalfExtent(v.z);
			var local = new Vector3((2f * v.x - 1f) * e.x, (2f * v.y - 1f) * e.y, v.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToViewportPoint(Vector3 p) {
			var local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			var e = HalfExtent(local.z);
			return new Vector3(local.x / e.x * 0.5f + 0.5f, local.y / e.y * 0.5f + 0.5f, local.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 s) {
			var r = pixelRect;
			return new Vector3((s.x - r.x) / r.width, (s.y - r.y) / r.height, s.z);
		}

		public Vector3 ViewportToScreenPoint(Vector3 v) {
			var r = pixelRect;
			return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(ScreenToViewportPoint(s)); }
		public Vector3 WorldToScreenPoint(Vector3 p) { return ViewportToScreenPoint(WorldToViewportPoint(p)); }

		public Ray ScreenPointToRay(Vector3 s) {
			var origin = ScreenToWorldPoint(new Vector3(s.x, s.y, nearClipPlane));
			var dir = orthographic ? transform.forward : (origin - transform.position).normalized;
			return new Ray(origin, dir);
		}


		/// <summary>
		/// Unity renders the camera's view once when Render is called; this stub draws nothing.
		/// </summary>
		public void Render() { }
	}
}
