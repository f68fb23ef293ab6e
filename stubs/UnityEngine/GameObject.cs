// Stand-in of UnityEngine.GameObject: components, activation, tags, Find, SendMessage, and the
// placeholder rule for art and prefabs that are not in the repository (see README).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }

	public sealed class GameObject : Object
	{
		static readonly List<GameObject> s_roots = new List<GameObject>();
		internal readonly List<Component> _components = new List<Component>();
		internal bool _activeSelf = true;
		internal bool _inScene;
		internal bool _dontDestroy;
		internal bool _placeholder;
		internal bool _autoComponents;
		Transform _transform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, new Type[0]) { }
		public GameObject(string name, params Type[] components)
		{
			Init(name);
			if (!Resources.BuildingAsset) { _inScene = true; s_roots.Add(this); }
			foreach (var t in components) AddComponent(t);
		}
		GameObject(string name, bool active) { Init(name); _activeSelf = active; }

		void Init(string name)
		{
			this.name = name;
			_transform = new Transform();
			_transform.AttachTo(this);
			_components.Add(_transform);
		}

		internal static GameObject CreateDetached(string name, bool active) { return new GameObject(name, active); }
		internal static void AddRoot(GameObject go) { go._inScene = true; go.SetInSceneTree(true); if (!s_roots.Contains(go)) s_roots.Add(go); }
		internal static void RemoveRoot(GameObject go) { s_roots.Remove(go); }
		internal static List<GameObject> Roots { get { return s_roots; } }

		/// <summary>A blank placeholder standing for an asset that is not in the repository.</summary>
		public static GameObject CreatePlaceholder(string name)
		{
			var go = new GameObject(name, true);
			go._placeholder = true;
			go._autoComponents = true;
			return go;
		}
		public bool isPlaceholder { get { return _placeholder; } }
		/// <summary>Whether GetComponent of a missing component adds it (a blank placeholder's rule). The host turns
		/// it off for the objects of a prefab it describes, whose components are known.</summary>
		public bool addsMissingComponents { get { return _autoComponents; } set { _autoComponents = value; } }

		internal void SetInSceneTree(bool value)
		{
			_inScene = value;
			foreach (Transform c in _transform) c.gameObject.SetInSceneTree(value);
		}

		internal IEnumerable<Component> ComponentsRaw { get { return _components.ToArray(); } }

		internal static IEnumerable<GameObject> AllActive()
		{
			foreach (var r in s_roots.ToArray())
				foreach (var g in r.Tree())
					if (g.activeInHierarchy) yield return g;
		}
		internal IEnumerable<GameObject> Tree()
		{
			yield return this;
			foreach (Transform c in _transform.ChildrenCopy())
				foreach (var g in c.gameObject.Tree()) yield return g;
		}

		public Transform transform { get { return _transform; } }
		public GameObject gameObject { get { return this; } }
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public bool CompareTag(string t) { return tag == t; }
		public SceneManagement.Scene scene { get { return SceneManagement.SceneManager.GetActiveScene(); } }
		public bool isStatic { get; set; }

		public bool activeSelf { get { return _activeSelf; } }
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		public bool activeInHierarchy
		{
			get { return !_destroyed && _activeSelf && (_transform.parent == null ? _inScene : _transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (_activeSelf == value) return;
			bool was = activeInHierarchy;
			_activeSelf = value;
			bool now = activeInHierarchy;
			if (!was && now) ActivateTree(null);
			else if (was && !now) DeactivateTree();
		}
		public void SetActiveRecursively(bool value) { foreach (var g in Tree()) g.SetActive(value); }

		internal void ActivateTree(object unused)
		{
			if (!activeInHierarchy) return;
			foreach (var c in _components.ToArray())
				if (c is MonoBehaviour mb) mb.OnHierarchyActivated();
			foreach (Transform ch in _transform.ChildrenCopy()) ch.gameObject.ActivateTree(null);
		}
		internal void DeactivateTree()
		{
			foreach (var c in _components.ToArray())
				if (c is MonoBehaviour mb) mb.OnHierarchyDeactivated();
			foreach (Transform ch in _transform.ChildrenCopy())
				if (ch.gameObject._activeSelf) ch.gameObject.DeactivateTree();
		}

		// ---- components
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform)) return _transform;
			var c = (Component)Activator.CreateInstance(type, true);
			c.AttachTo(this);
			_components.Add(c);
			Serialization.FillDefaults(c, _placeholder);
			if (c is MonoBehaviour mb && activeInHierarchy) mb.OnHierarchyActivated();
			return c;
		}
		internal void AttachCloned(Component c) { c.AttachTo(this); _components.Add(c); }

		static bool CanAdd(Type t)
		{
			return typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface && !t.ContainsGenericParameters;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (var c in _components) if (type.IsInstanceOfType(c) && !c._destroyed) return c;
			if (_autoComponents && CanAdd(type) && !HoldsKin(type)) return AddComponent(type);
			return null;
		}
		/// <summary>Whether the object holds a script of the same kind (a common base below MonoBehaviour, e.g. another screen's
		/// root script): a placeholder gets no second one, as a prefab holds one screen script.</summary>
		bool HoldsKin(Type type)
		{
			for (var b = type.BaseType; b != null && b != typeof(MonoBehaviour) && b.IsSubclassOf(typeof(MonoBehaviour)); b = b.BaseType)
				foreach (var c in _components) if (b.IsInstanceOfType(c) && !c._destroyed) return true;
			return false;
		}
		public Component GetComponent(string type)
		{
			foreach (var c in _components) if (c.GetType().Name == type) return c;
			return null;
		}
		public bool TryGetComponent<T>(out T component) { component = GetComponent<T>(); return component != null; }
		public T[] GetComponents<T>() { return _components.Where(c => c is T && !c._destroyed).Cast<T>().ToArray(); }
		public Component[] GetComponents(Type type) { return _components.Where(c => type.IsInstanceOfType(c) && !c._destroyed).ToArray(); }
		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
		public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			foreach (var g in Tree())
			{
				if (!includeInactive && !g.activeInHierarchy) continue;
				foreach (var c in g._components) if (type.IsInstanceOfType(c) && !c._destroyed) return c;
			}
			if (_autoComponents && CanAdd(type)) return AddComponent(type);
			return null;
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return Tree().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g._components).Where(c => c is T && !c._destroyed).Cast<T>().ToArray();
		}
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			return Tree().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g._components).Where(c => type.IsInstanceOfType(c) && !c._destroyed).ToArray();
		}
		public T GetComponentInParent<T>()
		{
			for (var t = _transform; t != null; t = t.parent)
				foreach (var c in t.gameObject._components) if (c is T r && !c._destroyed) return r;
			return default(T);
		}
		public T[] GetComponentsInParent<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			for (var t = _transform; t != null; t = t.parent)
				foreach (var c in t.gameObject._components) if (c is T r && !c._destroyed) list.Add(r);
			return list.ToArray();
		}

		// ---- messages
		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool any = false;
			foreach (var c in _components.ToArray())
				if (c is MonoBehaviour mb && !mb._destroyed) any |= mb.InvokeMessage(methodName, value);
			if (!any && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
		}
		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			foreach (var g in Tree().ToArray()) if (g.activeInHierarchy) g.SendMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
		}
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			for (var t = _transform; t != null; t = t.parent) t.gameObject.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
		}

		// ---- finding
		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			if (name.Contains("/"))
			{
				// a path: from a root ("/a/b"), or from any active object ("a/b"), through existing children only
				var parts = name.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
				foreach (var g in (name[0] == '/' ? s_roots.ToArray() : AllActive()).Where(g => parts.Length > 0 && g.name == parts[0] && g.activeInHierarchy))
				{
					var t = g.transform;
					for (int i = 1; i < parts.Length && t != null; i++) t = t.ChildrenCopy().FirstOrDefault(c => c.name == parts[i]);
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			return AllActive().FirstOrDefault(g => g.name == name);
		}
		public static GameObject FindWithTag(string tag) { return AllActive().FirstOrDefault(g => g.tag == tag); }
		public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return AllActive().Where(g => g.tag == tag).ToArray(); }
		public static GameObject CreatePrimitive(PrimitiveType type) { return new GameObject(type.ToString()); }

		// ---- destruction
		internal void DestroyNow()
		{
			if (_destroyed) return;
			if (activeInHierarchy) DeactivateTree();
			foreach (Transform ch in _transform.ChildrenCopy()) ch.gameObject.DestroyNow();
			foreach (var c in _components.ToArray())
			{
				if (c is MonoBehaviour mb) mb.OnDestroyed();
				c._destroyed = true;
			}
			_destroyed = true;
			if (_transform.parent != null) _transform.parent.RemoveChildRaw(_transform);
			s_roots.Remove(this);
		}
		internal void RemoveComponentNow(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				if (activeInHierarchy && mb.enabled) mb.CallDisable();
				mb.OnDestroyed();
			}
			c._destroyed = true;
			_components.Remove(c);
		}
	}
}
