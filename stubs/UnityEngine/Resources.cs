// Stand-in of UnityEngine.Resources and the asset types: files under 002_Assets/src/Assets/Resources
// load as TextAsset; a prefab the host registered is built; anything else is a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] _bytes;
		public TextAsset() : this("") { }
		public TextAsset(string text) { _bytes = Encoding.UTF8.GetBytes(text ?? ""); }
		internal TextAsset(byte[] bytes) { _bytes = bytes; }
		public string text
		{
			get
			{
				int skip = _bytes.Length >= 3 && _bytes[0] == 0xEF && _bytes[1] == 0xBB && _bytes[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(_bytes, skip, _bytes.Length - skip);
			}
		}
		public byte[] bytes { get { return _bytes; } }
		public override string ToString() { return text; }
	}

	public class ResourceRequest : AsyncOperation
	{
		internal Object _asset;
		public Object asset { get { return _asset; } }
	}

	public static class Resources
	{
		static readonly string[] s_extensions = { ".txt", ".csv", ".json", ".bytes", ".xml", ".tsv" };
		static readonly Dictionary<string, Func<GameObject>> s_prefabs = new Dictionary<string, Func<GameObject>>(StringComparer.OrdinalIgnoreCase);
		static readonly Dictionary<string, Object> s_loaded = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
		static string s_root;
		internal static bool BuildingAsset;

		/// <summary>The folder the Resources files are read from.</summary>
		public static string root
		{
			get
			{
				if (s_root != null) return s_root;
				var env = Environment.GetEnvironmentVariable("UNITY_RESOURCES");
				if (!string.IsNullOrEmpty(env)) return s_root = env;
				foreach (var start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
					for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
					{
						var p = Path.Combine(d.FullName, "002_Assets", "src", "Assets", "Resources");
						if (Directory.Exists(p)) return s_root = p;
					}
				return s_root = Path.Combine(Directory.GetCurrentDirectory(), "Resources");
			}
			set { s_root = value; }
		}

		/// <summary>The host registers what a prefab holds (prefabs are not in the repository).</summary>
		public static void RegisterPrefab(string path, Func<GameObject> build) { s_prefabs[path] = build; }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type type)
		{
			if (path == null) return null;
			bool wantsText = type == typeof(TextAsset) || type == typeof(Object);
			if (wantsText)
			{
				var file = FindFile(path);
				if (file != null) return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileNameWithoutExtension(file) };
				if (type == typeof(TextAsset)) return null;
			}
			if (type == typeof(Object) || typeof(Texture).IsAssignableFrom(type))
			{
				var image = FindImage(path);
				if (image != null)
				{
					var tex = new Texture2D { name = Path.GetFileNameWithoutExtension(image) };
					tex.LoadImage(File.ReadAllBytes(image));
					return tex;
				}
			}
			var key = path + "|" + type.FullName;
			if (s_loaded.TryGetValue(key, out var o) && o) return o;
			if (s_prefabs.TryGetValue(path, out var build) && (type == typeof(Object) || type == typeof(GameObject)))
			{
				BuildingAsset = true;
				try { return s_loaded[key] = build(); }
				finally { BuildingAsset = false; }
			}
			return s_loaded[key] = Placeholder(path, type);
		}

		static Object Placeholder(string path, Type type)
		{
			var name = path.Substring(path.LastIndexOf('/') + 1);
			if (type == typeof(Object) || type == typeof(GameObject))
			{
				var go = GameObject.CreatePlaceholder(name);
				GameObject.RemoveRoot(go);
				go._inScene = false;
				return go;
			}
			if (type.IsAbstract || typeof(Component).IsAssignableFrom(type)) return null;
			var ctor = type.GetConstructor(Type.EmptyTypes);
			if (ctor == null) return null;
			var asset = (Object)ctor.Invoke(null);
			asset.name = name;
			return asset;
		}

		static string FindImage(string path)
		{
			var basePath = Path.Combine(root, path.Replace('/', Path.DirectorySeparatorChar));
			foreach (var ext in new[] { ".png", ".jpg" })
				if (File.Exists(basePath + ext)) return basePath + ext;
			return null;
		}

		internal static string FindFile(string path)
		{
			var basePath = Path.Combine(root, path.Replace('/', Path.DirectorySeparatorChar));
			foreach (var ext in s_extensions)
				if (File.Exists(basePath + ext)) return basePath + ext;
			return null;
		}

		public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
		public static T[] LoadAll<T>(string path) where T : Object { return Array.ConvertAll(LoadAll(path, typeof(T)), x => (T)x); }
		public static Object[] LoadAll(string path, Type type)
		{
			var dir = Path.Combine(root, path);
			var list = new List<Object>();
			if (Directory.Exists(dir) && (type == typeof(Object) || type == typeof(TextAsset)))
				foreach (var f in Directory.GetFiles(dir))
					if (Array.IndexOf(s_extensions, Path.GetExtension(f)) >= 0)
						list.Add(new TextAsset(File.ReadAllBytes(f)) { name = Path.GetFileNameWithoutExtension(f) });
			return list.ToArray();
		}
		public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
		public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }
		public static ResourceRequest LoadAsync(string path, Type type) { return new ResourceRequest { _asset = Load(path, type), isDone = true }; }
		public static void UnloadAsset(Object o) { }
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}
}
