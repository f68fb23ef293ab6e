// Stand-in of UnityEngine.MonoBehaviour: the script messages (Awake, OnEnable, Start, Update,
// LateUpdate, OnDisable, OnDestroy) called by the frame loop, coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool _awoken, _started, _startQueued;
		internal int _updateFrom;	// the first frame whose Update it gets (enabled in a frame: the next one)
		internal List<Coroutine> _coroutines = new List<Coroutine>();
		public bool useGUILayout { get; set; } = true;

		internal override void OnCloned()
		{
			_awoken = _started = _startQueued = false;
			_coroutines = new List<Coroutine>();
			_invokes = new List<EngineLoop.Timer>();
		}

		static readonly Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();
		internal static MethodInfo FindMethod(Type type, string name)
		{
			var key = (type, name);
			if (s_methods.TryGetValue(key, out var m)) return m;
			for (var t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
				foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && mi.GetParameters().Length <= 1 && !mi.IsGenericMethodDefinition) { m = mi; if (mi.GetParameters().Length == 0) break; }
			s_methods[key] = m;
			return m;
		}

		internal object Call(string name, object arg = null)
		{
			var m = FindMethod(GetType(), name);
			if (m == null) return null;
			try
			{
				var ps = m.GetParameters();
				return m.Invoke(this, ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) });
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
		}
		internal bool InvokeMessage(string name, object arg)
		{
			if (FindMethod(GetType(), name) == null) return false;
			var r = Call(name, arg);
			if (r is IEnumerator en) StartCoroutine(en);
			return true;
		}

		internal void OnHierarchyActivated()
		{
			if (_destroyed) return;
			if (!_awoken) { _awoken = true; EngineLoop.Register(this); Call("Awake"); }
			if (_destroyed || !gameObject.activeInHierarchy) return;
			if (_enabled) CallEnable();
		}
		internal void OnHierarchyDeactivated()
		{
			if (_awoken && _enabled) CallDisable();
		}
		internal void OnEnabledChanged()
		{
			if (gameObject == null || !gameObject.activeInHierarchy || !_awoken) return;
			if (_enabled) CallEnable(); else CallDisable();
		}
		void CallEnable()
		{
			_updateFrom = EngineLoop.NextUpdateFrame;
			Call("OnEnable");
			if (!_started && !_startQueued) { _startQueued = true; EngineLoop.QueueStart(this); }
		}
		internal void CallDisable()
		{
			Call("OnDisable");
			StopAllCoroutines();
		}
		internal void RunStart()
		{
			_startQueued = false;
			if (_started || _destroyed || !isActiveAndEnabled) return;
			_started = true;
			var r = Call("Start");
			if (r is IEnumerator en) StartCoroutine(en);
		}
		internal void OnDestroyed()
		{
			StopAllCoroutines();
			CancelInvoke();
			if (_awoken) Call("OnDestroy");
			EngineLoop.Unregister(this);
		}

		// ---- coroutines
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) return null;
			var c = new Coroutine(this, routine);
			if (gameObject == null || !gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				c.Finish();
				return c;
			}
			_coroutines.Add(c);
			c.Step();
			return c;
		}
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = FindMethod(GetType(), methodName);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			var c = StartCoroutine((IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }));
			if (c != null) c.methodName = methodName;
			return c;
		}
		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }
		public void StopCoroutine(Coroutine routine) { if (routine != null) { routine.Finish(); _coroutines.Remove(routine); } }
		public void StopCoroutine(IEnumerator routine)
		{
			foreach (var c in _coroutines.ToArray()) if (c.Holds(routine)) StopCoroutine(c);
		}
		public void StopCoroutine(string methodName)
		{
			foreach (var c in _coroutines.ToArray()) if (c.methodName == methodName) StopCoroutine(c);
		}
		public void StopAllCoroutines()
		{
			foreach (var c in _coroutines.ToArray()) c.Finish();
			_coroutines.Clear();
		}

		// ---- Invoke
		List<EngineLoop.Timer> _invokes = new List<EngineLoop.Timer>();
		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			EngineLoop.Timer timer = null;
			timer = EngineLoop.Later(time, () =>
			{
				if (_destroyed) return;
				Call(methodName);
				if (repeatRate > 0f && !_destroyed && _invokes.Contains(timer)) timer.Again(repeatRate);
				else _invokes.Remove(timer);
			}, methodName);
			_invokes.Add(timer);
		}
		public void CancelInvoke() { foreach (var t in _invokes) t.Cancel(); _invokes.Clear(); }
		public void CancelInvoke(string methodName)
		{
			foreach (var t in _invokes.ToArray()) if (t.tag == methodName) { t.Cancel(); _invokes.Remove(t); }
		}
		public bool IsInvoking(string methodName) { return _invokes.Exists(t => t.tag == methodName && !t.cancelled); }
		public bool IsInvoking() { return _invokes.Exists(t => !t.cancelled); }

		public static void print(object message) { Debug.Log(message); }
	}
}
