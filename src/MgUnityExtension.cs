using System;
using UnityEngine;

// Unity helpers usable as extensions or static calls: time-stamped messages, child search by name.
public static class MgUnityExtension
{
	public static string AddTime(this string message)
	{
		return "[" + DateTime.Now.ToString("HH:mm:ss.fff") + "] " + message;
	}

	public static GameObject FindChild(this GameObject go, string name)
	{
		var child = go.transform.Find(name);
		if (child != null) return child.gameObject;
		foreach (Transform t in go.transform) {
			var found = t.gameObject.FindChild(name);
			if (found != null) return found;
		}
		return null;
	}
}
