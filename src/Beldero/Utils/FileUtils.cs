using UnityEngine;

// Helpers over resource and file paths.
namespace Beldero.Utils
{
	public static class FileUtils
	{
		public static T LoadResource<T>(string path) where T : Object
		{
			return Resources.Load<T>(path);
		}

		// The path without its last part, e.g. "a/b/c" gives "a/b" and "c" gives "".
		public static string StripFilename(string path)
		{
			var i = path.LastIndexOf('/');
			return i < 0 ? string.Empty : path.Substring(0, i);
		}
	}
}
