// Stand-in of NGUI's EventDelegate: a callback, or a (target, method name) pair with its parameters,
// that Execute() invokes (by reflection for the named method).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	[Serializable]
	public class Parameter
	{
		public UnityEngine.Object obj;
		public string field;
		public Type expectedType = typeof(void);

		public Parameter() { }

		/// <summary>The value handed to the method: the named field/property of obj, or obj itself.</summary>
		public object value
		{
			get
			{
				if (obj == null) return null;
				string name = this.field;
				if (string.IsNullOrEmpty(name)) return obj;
				var t = obj.GetType();
				var f = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (f != null) return f.GetValue(obj);
				var p = t.GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				return p != null ? p.GetValue(obj) : null;
			}
		}
	}

	MonoBehaviour mTarget;
	string mMethodName;
	MethodInfo mMethod;
	Parameter[] mParameters;
	Callback mCallback;

	public bool oneShot;

	public EventDelegate() { }
	public EventDelegate(Callback call) { mCallback = call; }
	public EventDelegate(MonoBehaviour target, string methodName) { Set(target, methodName); }

	public MonoBehaviour target { get { return mTarget; } }
	public string methodName { get { return mMethodName; } }

	/// <summary>One entry per parameter of the named method; null when no such method was found.</summary>
	public Parameter[] parameters { get { return mParameters; } }

	public bool isValid { get { return mCallback != null || (mTarget != null && mMethod != null); } }

	public void Set(MonoBehaviour target, string methodName)
	{
		mCallback = null;
		mTarget = target;
		mMethodName = methodName;
		mMethod = null;
		mParameters = null;
		if (ReferenceEquals(target, null) || string.IsNullOrEmpty(methodName)) return;
		for (var t = target.GetType(); t != null && mMethod == null; t = t.BaseType)
			foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (m.Name == methodName && !m.IsGenericMethodDefinition) { mMethod = m; break; }
		if (mMethod == null) return;
		var ps = mMethod.GetParameters();
		mParameters = new Parameter[ps.Length];
		for (int i = 0; i < ps.Length; i++) mParameters[i] = new Parameter { expectedType = ps[i].ParameterType };
	}

	/// <summary>Runs the callback or the named method; false if there was nothing to run.</summary>
	public bool Execute()
	{
		if (mCallback != null)
		{
			if (mCallback.Target is UnityEngine.Object o && o == null) return false;
			mCallback();
			return true;
		}
		if (mTarget == null || mMethod == null) return false;
		var ps = mMethod.GetParameters();
		var args = new object[ps.Length];
		for (int i = 0; i < ps.Length; i++)
		{
			object v = mParameters != null && i < mParameters.Length && mParameters[i] != null ? mParameters[i].value : null;
			if (v is UnityEngine.Object uo && uo == null) v = null;
			if (v == null && ps[i].ParameterType.IsValueType) v = Activator.CreateInstance(ps[i].ParameterType);
			args[i] = v;
		}
		object r;
		try { r = mMethod.Invoke(mTarget, args); }
		catch (TargetInvocationException e) when (e.InnerException != null) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
		if (r is IEnumerator en && mTarget.gameObject != null && mTarget.gameObject.activeInHierarchy) mTarget.StartCoroutine(en);
		return true;
	}

	public override string ToString()
	{
		if (mCallback != null) return mCallback.Method.Name;
		return mTarget != null ? mTarget.GetType().Name + "/" + mMethodName : "[delegate]";
	}

	// ---- list helpers used by the widgets
	internal static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (var d in list.ToArray())
		{
			if (d == null) continue;
			d.Execute();
			if (d.oneShot) list.Remove(d);
		}
	}
	internal static void Set(List<EventDelegate> list, Callback callback)
	{
		list.Clear();
		if (callback != null) list.Add(new EventDelegate(callback));
	}
	internal static List<EventDelegate> Copy(List<EventDelegate> list)
	{
		return list == null ? new List<EventDelegate>() : new List<EventDelegate>(list);
	}
}
