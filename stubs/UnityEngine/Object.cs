// Stand-in of UnityEngine.Object: names, Instantiate (a deep copy of a hierarchy), Destroy at the end
// of the frame, DontDestroyOnLoad, FindObjectOfType, and Unity's rule that a destroyed object equals null.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum HideFlags { None = 0, HideInHierarchy = 1, DontSave = 52, HideAndDontSave = 61 }

	public class Object
	{
		static int s_nextId = 1;
		readonly int _id = s_nextId++;
		internal bool _destroyed;
		string _name = "";

		public virtual string name { get { return _name; } set { _name = value ?? ""; } }
		public HideFlags hideFlags { get; set; }
		public int GetInstanceID() { return _id; }
		public override int GetHashCode() { return _id; }
		public override bool Equals(object other) { return other is Object o ? this == o : (other == null && IsNull(this)); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o._destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone(original, parent); }
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Clone(original, parent); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			var o = (T)Clone(original, null);
			var t = o is GameObject g ? g.transform : (o as Component)?.transform;
			if (t != null) { t.position = position; t.rotation = rotation; }
			return o;
		}
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
		{
			var o = Instantiate(original, position, rotation);
			var t = o is GameObject g ? g.transform : (o as Component)?.transform;
			t?.SetParent(parent);
			return o;
		}
		public static Object Instantiate(Object original) { return Clone(original, null); }
		public static Object Instantiate(Object original, Transform parent) { return Clone(original, parent); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Instantiate<Object>(original, position, rotation); }

		static Object Clone(Object original, Transform parent)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			if (original is GameObject go)
				return GameObjectCloner.Clone(go, parent);
			if (original is Component c)
			{
				var copy = GameObjectCloner.Clone(c.gameObject, parent);
				return copy.GetComponent(c.GetType());
			}
			var o = (Object)original.MemberwiseClone();
			o._destroyed = false;
			o.name = original.name + "(Clone)";
			return o;
		}

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			if (t > 0f) { EngineLoop.Later(t, () => DestroyImmediate(obj)); return; }
			EngineLoop.DestroyAtEndOfFrame(obj);
		}
		public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
		{
			if (IsNull(obj)) return;
			if (obj is GameObject go) go.DestroyNow();
			else if (obj is Transform tr) tr.gameObject.DestroyNow();
			else if (obj is Component c) c.gameObject.RemoveComponentNow(c);
			else obj._destroyed = true;
		}
		public static void DestroyObject(Object obj) { Destroy(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject._dontDestroy = true;
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
		public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
		public static Object[] FindObjectsOfType(Type type)
		{
			var list = new List<Object>();
			foreach (var go in GameObject.AllActive())
			{
				if (type.IsAssignableFrom(typeof(GameObject))) list.Add(go);
				foreach (var c in go.ComponentsRaw)
					if (type.IsInstanceOfType(c) && (!(c is Behaviour b) || b.enabled)) list.Add(c);
			}
			return list.ToArray();
		}
	}

	static class GameObjectCloner
	{
		public static GameObject Clone(GameObject src, Transform parent)
		{
			var map = new Dictionary<Object, Object>();
			var copy = CopyTree(src, map);
			copy.name = src.name + "(Clone)";
			foreach (var pair in map)
				if (pair.Value is Component c && !(c is Transform)) RemapFields(c, map);
			copy._placeholder = src._placeholder;
			copy._autoComponents = src._autoComponents;
			if (parent != null) copy.transform.SetParent(parent, false);
			else GameObject.AddRoot(copy);
			copy.ActivateTree(null);
			return copy;
		}

		static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
		{
			var go = GameObject.CreateDetached(src.name, src.activeSelf);
			go._placeholder = src._placeholder;
			go._autoComponents = src._autoComponents;
			go.tag = src.tag;
			go.layer = src.layer;
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach (var c in src.ComponentsRaw)
			{
				if (c is Transform) continue;
				var cc = (Component)c.CloneRaw();
				map[c] = cc;
				go.AttachCloned(cc);
			}
			foreach (Transform child in src.transform)
			{
				var cgo = CopyTree(child.gameObject, map);
				cgo.transform.SetParentRaw(go.transform);
			}
			return go;
		}

		static void RemapFields(object c, Dictionary<Object, Object> map, int depth = 0)
		{
			for (var t = c.GetType(); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					var v = f.GetValue(c);
					if (v == null || f.IsInitOnly) continue;
					if (v is Object o) { if (map.TryGetValue(o, out var nv)) f.SetValue(c, nv); }
					else if (depth < 2 && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !(v is string) && !(v is Delegate))
						f.SetValue(c, CopyValue(v, map, depth));
				}
		}

		// Unity's serializer gives each copy its own lists, arrays and serializable objects.
		static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
		{
			var type = v.GetType();
			if (v is Array a)
			{
				var copy = (Array)a.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(CopyElement(copy.GetValue(i), map, depth), i);
				return copy;
			}
			if (v is System.Collections.IList list && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var copy = (System.Collections.IList)Activator.CreateInstance(type);
				foreach (var e in list) copy.Add(CopyElement(e, map, depth));
				return copy;
			}
			if (type.IsClass && type.IsSerializable) return CopyElement(v, map, depth);
			return v;
		}

		static readonly MethodInfo s_memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
		static object CopyElement(object e, Dictionary<Object, Object> map, int depth)
		{
			if (e is Object o) return map.TryGetValue(o, out var n) ? n : o;
			if (e == null || e is string || e.GetType().IsValueType || !e.GetType().IsSerializable) return e;
			var copy = s_memberwiseClone.Invoke(e, null);
			RemapFields(copy, map, depth + 1);
			return copy;
		}
	}
}
