// Stand-in for the Unity engine (UnityEngine): Material, Shader and MaterialPropertyBlock (named properties kept, nothing drawn).
using System.Collections.Generic;

namespace UnityEngine {
	public class Shader : Object {
		/// <summary>
		/// Any name gives a new shader here, so Find never returns null; Unity returns null when no
		/// shader of that name exists.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class MaterialPropertyBlock {
		internal Dictionary<string, object> props = new Dictionary<string, object>();

		internal void CopyFrom(MaterialPropertyBlock other) { props = new Dictionary<string, object>(other.props); }
		internal T Get<T>(string name, T def) { return props.TryGetValue(name, out var v) && v is T t ? t : def; }

		public void Clear() { props.Clear(); }
		public void SetFloat(string name, float value) { props[name] = value; }
		public void SetColor(string name, Color value) { props[name] = value; }
		public void SetVector(string name, Vector4 value) { props[name] = value; }
		public void SetTexture(string name, Texture value) { props[name] = value; }
		public float GetFloat(string name) { return Get(name, 0f); }
		public Color GetColor(string name) { return Get(name, default(Color)); }
		public Vector4 GetVector(string name) { return Get(name, default(Vector4)); }
		public Texture GetTexture(string name) { return Get<Texture>(name, null); }
	}

	public class Material : Object {
		MaterialPropertyBlock values = new MaterialPropertyBlock();
		internal Renderer owner;

		public Shader shader { get; set; }
		public int renderQueue { get; set; } = -1;
		public Vector2 mainTextureOffset { get; set; }
		public Vector2 mainTextureScale { get; set; } = Vector2.one;

		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) {
			name = source.name;
			shader = source.shader;
			renderQueue = source.renderQueue;
			mainTextureOffset = source.mainTextureOffset;
			mainTextureScale = source.mainTextureScale;
			values.CopyFrom(source.values);
		}

		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }

		/// <summary>
		/// _Color and _MainTex always count as present here, whatever the shader; Unity answers
		/// from the shader's own property list.
		/// </summary>
		public bool HasProperty(string name) { return name == "_Color" || name == "_MainTex" || values.props.ContainsKey(name); }
		public void SetFloat(string name, float value) { values.SetFloat(name, value); }
		public void SetColor(string name, Color value) { values.SetColor(name, value); }
		public void SetTexture(string name, Texture value) { values.SetTexture(name, value); }
		public float GetFloat(string name) { return values.GetFloat(name); }
		public Color GetColor(string name) { return values.Get(name, name == "_Color" ? Color.white : default(Color)); }
		public Texture GetTexture(string name) { return values.GetTexture(name); }
	}
}
