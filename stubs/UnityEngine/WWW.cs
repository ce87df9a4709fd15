// Stand-in for the Unity engine (UnityEngine): WWW, a real HTTP GET (HttpClient) or file:// read in the background; WWW_HOST redirects http(s) hosts.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine {
	public class WWW : IDisposable {
		static readonly HttpClient client = new HttpClient();

		volatile bool done;
		byte[] data = new byte[0];
		string err;

		public WWW(string url) {
			this.url = url;
			// The request is addressed when it is made, not when the background task gets to run.
			string host = Environment.GetEnvironmentVariable("WWW_HOST");
			Task.Run(() => Fetch(url, host));
		}

		async Task Fetch(string address, string host) {
			try {
				Uri uri = new Uri(address);
				if (uri.IsFile) data = File.ReadAllBytes(uri.LocalPath);
				else {
					if (!string.IsNullOrEmpty(host) && (uri.Scheme == "http" || uri.Scheme == "https")) {
						string[] hp = host.Split(':');
						UriBuilder b = new UriBuilder(uri) { Scheme = "http", Host = hp[0], Port = hp.Length > 1 ? int.Parse(hp[1]) : 80 };
						uri = b.Uri;
					}
					using (HttpResponseMessage r = await client.GetAsync(uri)) {
						data = await r.Content.ReadAsByteArrayAsync();
						if (!r.IsSuccessStatusCode) err = (int)r.StatusCode + " " + r.ReasonPhrase;
					}
				}
			} catch (Exception e) {
				err = e.Message;
			}
			done = true;
		}

		public string url { get; private set; }
		public bool isDone { get { return done; } }
		public string error { get { return done ? err : null; } }
		public byte[] bytes { get { return done ? data : new byte[0]; } }
		public void Dispose() { }
	}
}
