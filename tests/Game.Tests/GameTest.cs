/*
 * Gives every test a fresh engine world. The constructor makes a private prefs folder, resets the
 * engine into it, and sets every writable static field of the game's assemblies back to the value
 * captured when the first test was built. Dispose resets the engine and deletes the folder. Tick,
 * TickUntil and Tap drive frames and pointer input through Engine. TestServer answers loopback
 * HTTP requests from a path-to-text map and points WWW_HOST at itself until it is disposed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;

namespace Game.Tests {
	// Base of every test: a reset engine world with its prefs in a temporary folder.
	public abstract class GameTest : IDisposable {
		/// <summary>
		/// A Guid in "N" form (32 hex digits) gives each test instance its own prefs folder, so
		/// tests never share saved prefs.
		/// </summary>
		protected readonly string prefsDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

		protected GameTest() {
			Directory.CreateDirectory(prefsDir);
			// The folder must exist before Engine.Reset receives it, and the statics below are
			// captured only after this reset.
			Engine.Reset(prefsDir);
			if (initialStatics == null) {
				initialStatics = new List<KeyValuePair<FieldInfo, object>>();
				// Const and readonly fields are left out, and types with open generic parameters
				// are skipped because their static fields cannot be read.
				foreach (var asm in new[] { typeof(AppState).Assembly, typeof(PlayMakerFSM).Assembly, typeof(iTween).Assembly, typeof(Messenger).Assembly })
					foreach (var t in asm.GetTypes())
						if (!t.ContainsGenericParameters)
							foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
								if (!f.IsLiteral && !f.IsInitOnly) initialStatics.Add(new KeyValuePair<FieldInfo, object>(f, f.GetValue(null)));
			}
			// Only empty non-array collections are replaced with new ones; any other value,
			// including a non-empty collection, is set back as the same reference.
			foreach (var p in initialStatics) p.Key.SetValue(null, Fresh(p.Value));
		}

		// The game's static state as a fresh start of the program has it: empty collections are made anew.
		static List<KeyValuePair<FieldInfo, object>> initialStatics;

		static object Fresh(object value) {
			var c = value as System.Collections.ICollection;
			// For example an empty List<string> becomes a new empty List<string>, while an empty
			// array or a null comes back unchanged.
			return c != null && c.Count == 0 && !(value is Array) ? Activator.CreateInstance(value.GetType()) : value;
		}

		public virtual void Dispose() {
			Engine.Reset();
			try { Directory.Delete(prefsDir, true); } catch (IOException) { }
		}

		protected static void Tick(int frames = 1, float dt = 1f / 60f) {
			for (var i = 0; i < frames; i++) Engine.Tick(dt);
		}

		// Ticks until the condition holds (downloads finish on other threads), at most the given time.
		protected static bool TickUntil(Func<bool> done, float seconds = 10f) {
			// The limit is wall-clock time, not ticks. The condition is checked before each tick,
			// so a condition that already holds returns true with no tick.
			var end = DateTime.UtcNow.AddSeconds(seconds);
			while (!done()) {
				if (DateTime.UtcNow > end) return false;
				Engine.Tick(1f / 60f);
				Thread.Sleep(1);
			}
			return true;
		}

		protected static void Tap(Vector2 screen) {
			Engine.SetMouse(screen, true);
			Tick();
			Engine.SetMouse(screen, false);
			Tick();
		}

		protected static GameObject MainCamera(float size = 5f) {
			var go = new GameObject("Main Camera");
			go.tag = "MainCamera";
			var cam = go.AddComponent<Camera>();
			cam.orthographic = true;
			cam.orthographicSize = size;
			// At z -10 facing +z, objects on the z 0 plane are in view, and the orthographic size
			// is half the view's height in world units.
			go.transform.position = new Vector3(0f, 0f, -10f);
			return go;
		}
	}

	// A small HTTP server on 127.0.0.1 serving the given paths; WWW_HOST points the game's hosts at it.
	public sealed class TestServer : IDisposable {
		readonly HttpListener _listener = new HttpListener();
		readonly Dictionary<string, string> _files;
		readonly string _oldHost = Environment.GetEnvironmentVariable("WWW_HOST");
		public readonly List<string> requests = new List<string>();

		public TestServer(Dictionary<string, string> files) {
			_files = files;
			var port = FreePort();
			_listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			_listener.Start();
			Environment.SetEnvironmentVariable("WWW_HOST", "127.0.0.1:" + port);
			new Thread(Serve) { IsBackground = true }.Start();
		}

		static int FreePort() {
			// Port 0 lets the system choose an unused loopback port, which is read and released so
			// the HttpListener can take it.
			var l = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
			l.Start();
			var port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			return port;
		}

		void Serve() {
			while (_listener.IsListening) {
				HttpListenerContext ctx;
				// GetContext throws once Stop has run, and returning here ends the background
				// thread.
				try { ctx = _listener.GetContext(); } catch (Exception) { return; }
				var path = ctx.Request.Url.AbsolutePath;
				lock (requests) requests.Add(path);
				string body;
				if (_files.TryGetValue(path, out body)) {
					var bytes = Encoding.UTF8.GetBytes(body);
					ctx.Response.StatusCode = 200;
					ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
				} else {
					ctx.Response.StatusCode = 404;
				}
				ctx.Response.Close();
			}
		}

		public void Dispose() {
			_listener.Stop();
			// Putting back the earlier value removes WWW_HOST again if it was unset before.
			Environment.SetEnvironmentVariable("WWW_HOST", _oldHost);
		}
	}
}
