// Stand-in of Unity's rendering assets and components (Texture, Texture2D, Sprite, Material, Shader, Font,
// Renderer and its kinds, ParticleSystem, LayerMask): they keep their settings and draw nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

	/// <summary>A texture; a blank placeholder one is 1x1.</summary>
	public class Texture : Object
	{
		public virtual int width { get; set; } = 1;
		public virtual int height { get; set; } = 1;
	}

	public class Texture2D : Texture
	{
		byte[] _data;
		public Texture2D() { }
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { this.width = width; this.height = height; }

		/// <summary>Keeps the encoded image and reads its size from a PNG or JPEG header.</summary>
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length == 0) return false;
			_data = data;
			if (ReadSize(data, out int w, out int h)) { width = w; height = h; return true; }
			width = height = 8;
			return false;
		}
		public byte[] EncodeToPNG() { return _data ?? new byte[0]; }
		public void Apply() { }
		public bool Resize(int w, int h) { width = w; height = h; return true; }
		/// <summary>Would copy screen pixels: there is no screen, so the texture stays as it is.</summary>
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }

		static bool ReadSize(byte[] d, out int w, out int h)
		{
			w = h = 0;
			if (d.Length >= 24 && d[0] == 0x89 && d[1] == (byte)'P' && d[2] == (byte)'N' && d[3] == (byte)'G')
			{
				w = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
				h = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
				return true;
			}
			if (d.Length >= 4 && d[0] == 0xFF && d[1] == 0xD8)
			{
				int i = 2;
				while (i + 9 < d.Length)
				{
					if (d[i] != 0xFF) { i++; continue; }
					byte marker = d[i + 1];
					int len = (d[i + 2] << 8) | d[i + 3];
					if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
					{
						h = (d[i + 5] << 8) | d[i + 6];
						w = (d[i + 7] << 8) | d[i + 8];
						return true;
					}
					i += 2 + len;
				}
			}
			return false;
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { texture = texture, rect = rect, name = texture != null ? texture.name : "" };
		}
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();
		/// <summary>Every shader name is found (the shaders are not in the repository): a blank one of that name.</summary>
		public static Shader Find(string name)
		{
			if (name == null) return null;
			lock (s_shaders)
			{
				if (!s_shaders.TryGetValue(name, out var s) || !s) s_shaders[name] = s = new Shader { name = name };
				return s;
			}
		}

		/// <summary>The render queue the shader draws in (the geometry queue; nothing is drawn).</summary>
		public int renderQueue { get { return 2000; } }
	}

	public class Material : Object
	{
		public Material() { shader = Shader.Find("Standard"); }
		public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
		public Material(Material source) { shader = source.shader; name = source.name; mainTexture = source.mainTexture; color = source.color; renderQueue = source.renderQueue; }

		public Shader shader { get; set; }
		public Texture mainTexture { get; set; }
		public int renderQueue { get; set; } = -1;
		public Color color { get; set; } = Color.white;
	}

	public class Font : Object
	{
		/// <summary>Would render the characters into the font texture: nothing to render here.</summary>
		public void RequestCharactersInTexture(string characters, int size, FontStyle style) { }
	}

	public class Renderer : Component
	{
		Material[] _materials;
		bool _shared = true;
		public bool enabled { get; set; } = true;

		internal override void OnCloned() { _shared = true; _materials = (Material[])_materials?.Clone(); }
		Material[] Slots
		{
			get
			{
				if (_materials == null) _materials = new[] { new Material(Shader.Find("Standard")) { name = gameObject != null ? gameObject.name : "Material" } };
				return _materials;
			}
		}
		public Material sharedMaterial
		{
			get { return _materials != null && _materials.Length > 0 ? _materials[0] : null; }
			set { _materials = new[] { value }; _shared = true; }
		}
		/// <summary>The renderer's own copy of its first material (made on first use, as in Unity).</summary>
		public Material material
		{
			get { OwnCopies(); return Slots[0]; }
			set { _materials = new[] { value }; _shared = false; }
		}
		public Material[] materials
		{
			get { OwnCopies(); return (Material[])Slots.Clone(); }
			set { _materials = (Material[])value.Clone(); _shared = false; }
		}
		void OwnCopies()
		{
			var slots = Slots;
			if (!_shared) return;
			for (int i = 0; i < slots.Length; i++)
				if (slots[i] != null) slots[i] = new Material(slots[i]);
			_shared = false;
		}
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public enum ParticleSystemRenderMode { Billboard = 0, Stretch = 1, HorizontalBillboard = 2, VerticalBillboard = 3, Mesh = 4, None = 5 }
	public class ParticleSystemRenderer : Renderer
	{
		public ParticleSystemRenderMode renderMode { get; set; }
	}

	/// <summary>Stand-in of a particle system: plays for its duration (or until stopped when looping), emits nothing.</summary>
	public class ParticleSystem : Component
	{
		float _startTime;
		bool _playing, _paused, _emissionEnabled = true;
		public float duration { get; set; } = 5f;
		public bool loop { get; set; } = true;
		public float startDelay { get; set; }
		public float startLifetime { get; set; } = 5f;
		public float startRotation { get; set; }
		public Vector3 startRotation3D { get; set; }
		public float emissionRate { get; set; } = 10f;
		public EmissionModule emission { get { return new EmissionModule(this); } }
		public float time { get { return _playing ? Time.time - _startTime : 0f; } set { _startTime = Time.time - value; } }

		public struct EmissionModule
		{
			readonly ParticleSystem _system;
			internal EmissionModule(ParticleSystem system) { _system = system; }
			public bool enabled { get { return _system._emissionEnabled; } set { _system._emissionEnabled = value; } }
		}

		public bool isPlaying
		{
			get
			{
				if (!_playing || _paused) return false;
				if (!loop && time >= duration + startDelay + startLifetime) _playing = false;
				return _playing;
			}
		}

		IEnumerable<ParticleSystem> With(bool withChildren)
		{
			if (!withChildren || gameObject == null) return new[] { this };
			return gameObject.GetComponentsInChildren<ParticleSystem>(true);
		}
		public void Play() { Play(true); }
		public void Play(bool withChildren) { foreach (var p in With(withChildren)) { p._startTime = Time.time; p._playing = true; p._paused = false; } }
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { foreach (var p in With(withChildren)) { p._playing = false; p._paused = false; } }
		public void Pause() { Pause(true); }
		public void Pause(bool withChildren) { foreach (var p in With(withChildren)) p._paused = true; }
		public void Clear() { }
		public void Clear(bool withChildren) { }
	}

	public struct LayerMask
	{
		static readonly List<string> s_names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

		/// <summary>The layer of that name. The project's layer table is not in the repository, so a new name takes the next free layer (8 and up).</summary>
		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName)) return -1;
			lock (s_names)
			{
				int i = s_names.IndexOf(layerName);
				if (i >= 0) return i;
				if (s_names.Count >= 32) return -1;
				s_names.Add(layerName);
				return s_names.Count - 1;
			}
		}
	}
}
