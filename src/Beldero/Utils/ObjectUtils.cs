using UnityEngine;

// Helpers over game objects and transforms.
namespace Beldero.Utils
{
	public static class ObjectUtils
	{
		// Size of one screen pixel of the camera in the transform's local units (x and y).
		public static Vector2 PixelSize(Camera camera, Transform transform)
		{
			var screen = camera.WorldToScreenPoint(transform.position);
			var right = transform.InverseTransformPoint(camera.ScreenToWorldPoint(screen + Vector3.right));
			var up = transform.InverseTransformPoint(camera.ScreenToWorldPoint(screen + Vector3.up));
			return new Vector2(right.magnitude, up.magnitude);
		}

		// Names from the root down to the transform, e.g. "Root/Panel/Button".
		public static string HierarchyPath(Transform transform)
		{
			var path = transform.name;
			for (var t = transform.parent; t != null; t = t.parent) {
				path = t.name + "/" + path;
			}
			return path;
		}

		public static void ResetToParent(Transform transform, Transform parent)
		{
			transform.parent = parent;
			transform.localPosition = Vector3.zero;
			transform.localRotation = Quaternion.identity;
			transform.localScale = Vector3.one;
		}

		public static void EnableAllComponents(GameObject go, bool enable, bool children, bool renderers, bool activate)
		{
			if (activate) go.SetActive(enable);
			var components = children ? go.GetComponentsInChildren<Component>(true) : go.GetComponents<Component>();
			foreach (var c in components) {
				if (c is Behaviour) {
					((Behaviour)c).enabled = enable;
				} else if (renderers && c is Renderer) {
					((Renderer)c).enabled = enable;
				}
			}
		}
	}
}
