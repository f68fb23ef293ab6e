// Stand-in of Unity's platform services: PlayerPrefs (a file in the working folder), Application,
// Screen, SystemInfo, Handheld and Input (the host feeds the touches and keys).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, string> s_values;
		// as Unity's player does, the preferences are written when the application quits
		static PlayerPrefs() { AppDomain.CurrentDomain.ProcessExit += (s, e) => { if (s_values != null) Save(); }; }
		/// <summary>The file the preferences are kept in (PLAYERPREFS_FILE, or PlayerPrefs.txt in the working folder).</summary>
		public static string file
		{
			get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? Path.Combine(Directory.GetCurrentDirectory(), "PlayerPrefs.txt"); }
		}
		static Dictionary<string, string> Values
		{
			get
			{
				if (s_values != null) return s_values;
				s_values = new Dictionary<string, string>();
				if (File.Exists(file))
					foreach (var line in File.ReadAllLines(file))
					{
						int tab = line.IndexOf('\t');
						if (tab > 0) s_values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
					}
				return s_values;
			}
		}
		public static void Reload() { s_values = null; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); }
		public static void DeleteAll() { Values.Clear(); }
		public static void SetInt(string key, int value) { Values[key] = value.ToString(); }
		public static void SetFloat(string key, float value) { Values[key] = value.ToString(System.Globalization.CultureInfo.InvariantCulture); }
		public static void SetString(string key, string value) { Values[key] = value ?? ""; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue)
		{
			return Values.TryGetValue(key, out var v) && float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var f) ? f : defaultValue;
		}
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out var v) ? v : defaultValue; }
		public static void Save()
		{
			File.WriteAllLines(file, Values.Select(p => Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value)));
		}
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
	public enum SystemLanguage { Chinese = 6, English = 10, French = 14, German = 15, Japanese = 22, Korean = 23, Spanish = 34, Thai = 36, Vietnamese = 39, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }

	public static class Application
	{
		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return false; } }
		public static bool isMobilePlatform { get { return false; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		public static string version { get; set; } = "1.0.0";
		public static string bundleIdentifier { get { return identifier; } }
		public static string identifier { get; set; } = "com.game.client";
		public static string productName { get { return "Game"; } }
		public static string companyName { get { return "Studio"; } }
		public static string unityVersion { get { return "5.6.0"; } }
		public static string dataPath { get { return Directory.GetCurrentDirectory(); } }
		public static string persistentDataPath { get { return Path.Combine(Directory.GetCurrentDirectory(), "persistent"); } }
		public static string temporaryCachePath { get { return Path.Combine(Path.GetTempPath(), "game-cache"); } }
		public static string streamingAssetsPath { get { return Path.Combine(Directory.GetCurrentDirectory(), "StreamingAssets"); } }
		public static int targetFrameRate { get; set; } = 30;
		public static bool runInBackground { get; set; }
		public static ThreadPriority backgroundLoadingPriority { get; set; }
		public static bool isQuitting { get; private set; }
		public static event Action<string, string, LogType> logMessageReceived { add { Debug.logged += value; } remove { Debug.logged -= value; } }
		public static void OpenURL(string url) { Debug.Log("[Application.OpenURL] " + url); }
		public static void Quit() { Debug.Log("[Application.Quit]"); isQuitting = true; }
		public static void ExternalCall(string functionName, params object[] args) { }
	}

	public struct Resolution { public int width, height, refreshRate; }
	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = 3 }

	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
		public static float dpi { get { return 160f; } }
		public static bool fullScreen { get; set; }
		public static int sleepTimeout { get; set; }
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
		public static bool autorotateToPortrait { get; set; }
		public static bool autorotateToPortraitUpsideDown { get; set; }
		public static bool autorotateToLandscapeLeft { get; set; }
		public static bool autorotateToLandscapeRight { get; set; }
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = 60 }; } }
		public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
	}
	public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

	public enum DeviceType { Unknown, Handheld, Console, Desktop }
	public static class SystemInfo
	{
		public static string operatingSystem { get { return "Linux " + Environment.OSVersion.Version; } }
		public static string deviceUniqueIdentifier { get { return "local-" + Environment.MachineName; } }
		public static string deviceModel { get { return "Stand-in"; } }
		public static string deviceName { get { return Environment.MachineName; } }
		public static DeviceType deviceType { get { return DeviceType.Handheld; } }
		public static int systemMemorySize { get { return 4096; } }
		public static int graphicsMemorySize { get { return 1024; } }
		public static string graphicsDeviceName { get { return "none"; } }
		public static string graphicsDeviceVersion { get { return "none"; } }
		public static int graphicsDeviceType { get { return 0; } }
		public static int processorCount { get { return Environment.ProcessorCount; } }
	}

	public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }
	public enum FullScreenMovieScalingMode { None, AspectFit, AspectFill, Fill }
	public static class Handheld
	{
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode control, FullScreenMovieScalingMode scaling)
		{
			Debug.Log("[Handheld.PlayFullScreenMovie] " + path);
			return true;
		}
		public static bool PlayFullScreenMovie(string path) { return true; }
		public static void Vibrate() { }
	}

	public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9, A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown, F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, LeftShift = 304, LeftControl = 306, Menu = 319, Mouse0 = 323, Mouse1, Mouse2 }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
		public int tapCount { get; set; }
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>(), s_up = new HashSet<KeyCode>(), s_held = new HashSet<KeyCode>();
		static readonly List<Touch> s_touches = new List<Touch>();
		public static Vector3 mousePosition { get; set; }
		public static bool multiTouchEnabled { get; set; }
		public static bool anyKey { get { return s_held.Count > 0; } }
		public static bool anyKeyDown { get { return s_down.Count > 0; } }
		public static string inputString { get; set; } = "";
		public static Vector3 acceleration { get { return Vector3.zero; } }
		public static int touchCount { get { return s_touches.Count; } }
		public static Touch[] touches { get { return s_touches.ToArray(); } }
		public static Touch GetTouch(int i) { return s_touches[i]; }
		/// <summary>The host presses a key for this frame.</summary>
		public static void PressKey(KeyCode key) { s_down.Add(key); s_up.Add(key); }
		/// <summary>The host's touch at a screen position for this frame (a click on an object is one).</summary>
		public static void Touch(Vector2 position) { s_touches.Add(new Touch { position = position, phase = TouchPhase.Began, tapCount = 1 }); }
		internal static void EndFrame() { s_down.Clear(); s_up.Clear(); s_touches.Clear(); s_released = false; }
		static int s_holdFrames = -1;
		static bool s_released;
		static Action s_release;
		/// <summary>The host holds the pointer (mouse button 0) down at a screen position for that many frames, then lets it go:
		/// the release action runs at the start of the frame it is let go in.</summary>
		public static void Hold(Vector2 position, int frames, Action release)
		{
			mousePosition = new Vector3(position.x, position.y, 0f);
			s_holdFrames = Math.Max(0, frames);
			s_release = release;
		}
		internal static void BeginFrame()
		{
			if (s_holdFrames < 0) return;
			if (s_holdFrames-- > 0) return;
			s_released = true;
			var release = s_release;
			s_release = null;
			release?.Invoke();
		}
		public static bool GetKey(KeyCode key) { return s_held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_up.Contains(key); }
		public static bool GetKeyDown(string key) { return Enum.TryParse<KeyCode>(key, true, out var k) && GetKeyDown(k); }
		public static bool GetKeyUp(string key) { return Enum.TryParse<KeyCode>(key, true, out var k) && GetKeyUp(k); }
		public static bool GetMouseButton(int button) { return button == 0 && s_holdFrames >= 0; }
		// a touch is also the mouse button 0 (Unity's simulateMouseWithTouches)
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_touches.Count > 0; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && (s_touches.Count > 0 || s_released); }
		public static float GetAxis(string axis) { return 0f; }
		public static bool GetButtonDown(string name) { return false; }
	}
}
