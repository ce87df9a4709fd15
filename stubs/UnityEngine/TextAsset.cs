// Stand-in for the Unity engine (UnityEngine): TextAsset, AudioClip and Font assets (data holders).
using System.IO;
using System.Text;

namespace UnityEngine {
	public class TextAsset : Object {
		byte[] data;

		internal TextAsset(byte[] bytes) { data = bytes; }

		public byte[] bytes { get { return data; } }
		public string text { get { using (StreamReader r = new StreamReader(new MemoryStream(data), Encoding.UTF8, true)) return r.ReadToEnd(); } }
		public override string ToString() { return text; }
	}

	public class AudioClip : Object {
		public float length { get; internal set; }
		public int samples { get; internal set; }
		public int frequency { get; internal set; }
		public int channels { get; internal set; }

		/// <summary>
		/// In this stub the stream argument is ignored and no sample storage is created, so the
		/// clip holds only its size figures.
		/// </summary>
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) {
			return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
		}

		internal static AudioClip FromWav(string name, byte[] d) {
			AudioClip c = new AudioClip { name = name };
			int byteRate = 0, blockAlign = 1;
			for (int p = 12; p + 8 <= d.Length;) {
				string id = Encoding.ASCII.GetString(d, p, 4);
				int size = d[p + 4] | d[p + 5] << 8 | d[p + 6] << 16 | d[p + 7] << 24;
				if (id == "fmt " && p + 24 <= d.Length) {
					c.channels = d[p + 10] | d[p + 11] << 8;
					c.frequency = d[p + 12] | d[p + 13] << 8 | d[p + 14] << 16 | d[p + 15] << 24;
					byteRate = d[p + 16] | d[p + 17] << 8 | d[p + 18] << 16 | d[p + 19] << 24;
					blockAlign = System.Math.Max(1, d[p + 20] | d[p + 21] << 8);
				} else if (id == "data") {
					c.samples = size / blockAlign;
					c.length = byteRate > 0 ? (float)size / byteRate : 0f;
					break;
				}
				p += 8 + size + (size & 1);
			}
			return c;
		}
	}

	public class Font : Object {
		public Font(string name) { this.name = name; }

		public Material material { get; set; }
	}
}
