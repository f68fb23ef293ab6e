// Stand-in of Unity's WWW, AssetBundle and Caching: WWW does real HTTP through HttpClient (or reads a file://
// address or a path) on a background task; a coroutine that yields it resumes when it is done.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>Stand-in of WWWForm: fields sent url-encoded.</summary>
	public class WWWForm
	{
		readonly StringBuilder _body = new StringBuilder();
		public void AddField(string name, string value)
		{
			if (_body.Length > 0) _body.Append('&');
			_body.Append(Uri.EscapeDataString(name)).Append('=').Append(Uri.EscapeDataString(value ?? ""));
		}
		public void AddField(string name, int value) { AddField(name, value.ToString()); }
		public byte[] data { get { return Encoding.UTF8.GetBytes(_body.ToString()); } }
	}

	public class WWW : CustomYieldInstruction, IDisposable
	{
		// an idle connection is not reused after 10 s: a server (HttpListener's) closes it after 15 s, and a request sent on it as it closes fails
		static readonly HttpClient s_http = new HttpClient(new SocketsHttpHandler { PooledConnectionIdleTimeout = TimeSpan.FromSeconds(10) }) { Timeout = TimeSpan.FromSeconds(30) };
		readonly object _lock = new object();
		readonly string _url;
		volatile bool _done;
		byte[] _bytes;
		string _error;
		AssetBundle _bundle;
		Texture2D _texture;

		public WWW(string url)
		{
			_url = url ?? "";
			Task.Run(() => Fetch(_url, null));
		}
		/// <summary>Posts the form.</summary>
		public WWW(string url, WWWForm form)
		{
			_url = url ?? "";
			Task.Run(() => Fetch(_url, form.data));
		}
		/// <summary>Downloads as WWW does; there is no bundle cache here.</summary>
		public static WWW LoadFromCacheOrDownload(string url, int version, uint crc) { return new WWW(url); }

		async Task Fetch(string address, byte[] post)
		{
			byte[] bytes = null;
			string error = null;
			try
			{
				if (address.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || address.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
				{
					var content = post == null ? null : new ByteArrayContent(post);
					if (content != null) content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/x-www-form-urlencoded");
					using (var resp = await (content == null ? s_http.GetAsync(address) : s_http.PostAsync(address, content)).ConfigureAwait(false))
					{
						bytes = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
						if (!resp.IsSuccessStatusCode) error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
					}
				}
				else
				{
					var path = address.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? new Uri(address).LocalPath : address;
					if (File.Exists(path)) bytes = File.ReadAllBytes(path);
					else error = "Couldn't open file " + path;
				}
			}
			catch (Exception e)
			{
				error = e is TaskCanceledException ? "Request timeout" : e.InnerException?.Message ?? e.Message;
			}
			lock (_lock)
			{
				_bytes = bytes ?? new byte[0];
				_error = error;
			}
			_done = true;
		}

		public bool isDone { get { return _done; } }
		public override bool keepWaiting { get { return !_done; } }
		/// <summary>Null while loading and on success, as in Unity.</summary>
		public string error { get { lock (_lock) return _done ? _error : null; } }
		public byte[] bytes { get { lock (_lock) return _done ? _bytes : new byte[0]; } }
		public int size { get { return bytes.Length; } }
		public string text
		{
			get
			{
				var b = bytes;
				int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(b, skip, b.Length - skip);
			}
		}
		public Texture2D textureNonReadable
		{
			get
			{
				if (!_done) return null;
				if (_texture == null)
				{
					_texture = new Texture2D(8, 8) { name = Path.GetFileNameWithoutExtension(_url.Split('?')[0]) };
					_texture.LoadImage(bytes);
				}
				return _texture;
			}
		}
		public AssetBundle assetBundle
		{
			get
			{
				lock (_lock)
				{
					if (!_done || _error != null) return null;
					return _bundle ?? (_bundle = new AssetBundle { name = Path.GetFileNameWithoutExtension(_url.Split('?')[0]) });
				}
			}
		}
		public void Dispose() { }
	}

	/// <summary>
	/// Stand-in of an asset bundle: Unity's bundle format can't be read here, so a downloaded bundle holds no
	/// assets (Contains is false, LoadAsset gives null).
	/// </summary>
	public class AssetBundle : Object
	{
		internal AssetBundle() { }
		public bool Contains(string name) { return false; }
		public string[] GetAllAssetNames() { return new string[0]; }
		public Object LoadAsset(string name) { return null; }
		public Object LoadAsset(string name, Type type) { return null; }
		public void Unload(bool unloadAllLoadedObjects) { _destroyed = true; }
	}

	public static class Caching
	{
		public static bool ready { get { return true; } }
		public static bool CleanCache() { return true; }
	}
}
