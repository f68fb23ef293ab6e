// Stand-in of UnityEngine.SceneManagement: scenes are not in the repository, so the host registers
// what each scene holds; LoadScene clears the objects that are not kept and builds the next scene.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		internal string _name;
		internal int _index;
		public string name { get { return _name; } }
		public int buildIndex { get { return _index; } }
		public bool isLoaded { get { return _name != null; } }
		public bool IsValid() { return _name != null; }
		public GameObject[] GetRootGameObjects() { return GameObject.Roots.Where(g => !g._dontDestroy).ToArray(); }
	}

	public static class SceneManager
	{
		static readonly List<string> s_order = new List<string>();
		static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
		static Scene s_active;
		static string s_pending;
		public static event Action<Scene, LoadSceneMode> sceneLoaded;
		public static event Action<Scene> sceneUnloaded;
		public static event Action<Scene, Scene> activeSceneChanged;

		/// <summary>The host's scene table: what objects the scene of that name holds.</summary>
		public static void Register(string name, Action build)
		{
			if (!s_order.Contains(name)) s_order.Add(name);
			s_scenes[name] = build;
		}
		public static int sceneCount { get { return s_active.isLoaded ? 1 : 0; } }
		public static int sceneCountInBuildSettings { get { return s_order.Count; } }
		public static Scene GetActiveScene() { return s_active; }
		public static Scene GetSceneByName(string name) { return s_active._name == name ? s_active : default(Scene); }

		public static void LoadScene(string name) { LoadScene(name, LoadSceneMode.Single); }
		public static void LoadScene(int index) { LoadScene(s_order[index]); }
		public static void LoadScene(string name, LoadSceneMode mode)
		{
			if (!s_scenes.ContainsKey(name)) { Debug.LogError("Scene '" + name + "' couldn't be loaded because it is not in the scene table"); return; }
			s_pending = name;
		}
		public static AsyncOperation LoadSceneAsync(string name) { return LoadSceneAsync(name, LoadSceneMode.Single); }
		public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode)
		{
			var op = new AsyncOperation { isDone = false };
			LoadScene(name, mode);
			EngineLoop.Post(() => op.isDone = true);
			return op;
		}
		public static AsyncOperation LoadSceneAsync(int index) { return LoadSceneAsync(s_order[index]); }
		public static AsyncOperation UnloadSceneAsync(string name) { return new AsyncOperation(); }

		/// <summary>Loads a scene now (the host's first scene).</summary>
		public static void LoadNow(string name) { s_pending = name; LoadPending(); }

		internal static void LoadPending()
		{
			if (s_pending == null) return;
			var name = s_pending;
			s_pending = null;
			var old = s_active;
			foreach (var root in GameObject.Roots.ToArray())
				if (!root._dontDestroy) root.DestroyNow();
			if (old.isLoaded) sceneUnloaded?.Invoke(old);
			s_active = new Scene { _name = name, _index = s_order.IndexOf(name) };
			Time.LevelLoaded();
			Debug.Log("[Scene] " + name);
			s_scenes[name]();
			activeSceneChanged?.Invoke(old, s_active);
			sceneLoaded?.Invoke(s_active, LoadSceneMode.Single);
			foreach (var root in GameObject.Roots.ToArray())
				root.BroadcastMessage("OnLevelWasLoaded", s_active._index, SendMessageOptions.DontRequireReceiver);
		}
	}
}
