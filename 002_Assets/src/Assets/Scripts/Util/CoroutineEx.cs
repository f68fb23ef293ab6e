using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Coroutines started by method name with arguments, kept per behaviour so that they can be asked
/// for, stopped one by one or all together; and coroutines that hand their exception to a callback.
/// </summary>
public static class CoroutineEx
{
	class Running
	{
		public string method;
		public Coroutine coroutine;
		public bool done;
	}

	static readonly Dictionary<MonoBehaviour, List<Running>> _running = new Dictionary<MonoBehaviour, List<Running>>();

	public static Coroutine StartCoroutineEx(this MonoBehaviour mb, string method, object[] args = null, Action onStart = null, Action onEnd = null)
	{
		var info = mb.GetType().GetMethod(method, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
		if (info == null)
		{
			GodLib.MLog.LogError("StartCoroutineEx: no method " + method + " on " + mb.GetType().Name);
			return null;
		}
		ForgetStopped();
		var routine = (IEnumerator)info.Invoke(mb, args);
		var running = new Running { method = method };
		List<Running> list;
		if (!_running.TryGetValue(mb, out list))
		{
			list = new List<Running>();
			_running[mb] = list;
		}
		list.Add(running);
		if (onStart != null)
			onStart();
		running.coroutine = mb.StartCoroutine(Track(mb, running, routine, onEnd));
		return running.coroutine;
	}

	static IEnumerator Track(MonoBehaviour mb, Running running, IEnumerator routine, Action onEnd)
	{
		yield return routine;
		running.done = true;
		Forget(mb, running);
		if (onEnd != null)
			onEnd();
	}

	static void Forget(MonoBehaviour mb, Running running)
	{
		List<Running> list;
		if (_running.TryGetValue(mb, out list))
		{
			list.Remove(running);
			if (list.Count == 0)
				_running.Remove(mb);
		}
	}

	/// <summary>Forgets the coroutines of destroyed behaviours and of inactive objects: the engine stopped them, so their Track never ends.</summary>
	static void ForgetStopped()
	{
		foreach (var mb in new List<MonoBehaviour>(_running.Keys))
			if (mb == null || !mb.gameObject.activeInHierarchy)
				_running.Remove(mb);
	}

	public static bool IsCoroutineEx(MonoBehaviour mb)
	{
		List<Running> list;
		ForgetStopped();
		return mb != null && _running.TryGetValue(mb, out list) && list.Exists(x => !x.done);
	}

	public static bool IsCoroutineEx(MonoBehaviour mb, string method)
	{
		List<Running> list;
		ForgetStopped();
		return mb != null && _running.TryGetValue(mb, out list) && list.Exists(x => !x.done && x.method == method);
	}

	public static void StopCoroutineEx(MonoBehaviour mb, string method)
	{
		List<Running> list;
		if (mb == null || !_running.TryGetValue(mb, out list))
			return;
		foreach (var running in list.ToArray())
		{
			if (running.method != method)
				continue;
			if (running.coroutine != null)
				mb.StopCoroutine(running.coroutine);
			running.done = true;
			Forget(mb, running);
		}
	}

	public static void StopAllCoroutineEx(MonoBehaviour mb)
	{
		List<Running> list;
		if (mb == null || !_running.TryGetValue(mb, out list))
			return;
		foreach (var running in list.ToArray())
		{
			if (running.coroutine != null)
				mb.StopCoroutine(running.coroutine);
			running.done = true;
		}
		_running.Remove(mb);
	}

	/// <summary>Runs the routine; an exception thrown inside it goes to onException instead of the log.</summary>
	public static Coroutine StartThrowingCoroutine(this MonoBehaviour mb, IEnumerator routine, Action<Exception> onException)
	{
		return mb.StartCoroutine(RunThrowing(routine, onException));
	}

	static IEnumerator RunThrowing(IEnumerator routine, Action<Exception> onException)
	{
		while (true)
		{
			object current;
			try
			{
				if (!routine.MoveNext())
					break;
				current = routine.Current;
			}
			catch (Exception e)
			{
				if (onException != null)
					onException(e);
				yield break;
			}
			Exception nested = null;
			if (current is IEnumerator)
				current = RunThrowing((IEnumerator)current, e => nested = e);
			yield return current;
			if (nested != null)
			{
				if (onException != null)
					onException(nested);
				yield break;
			}
		}
		if (onException != null)
			onException(null);
	}
}

namespace Ev
{
	/// <summary>Waits until the condition holds.</summary>
	public class WaitForCondition : CustomYieldInstruction
	{
		readonly Func<bool> _condition;
		public WaitForCondition(Func<bool> condition) { _condition = condition; }
		public override bool keepWaiting { get { return !_condition(); } }
	}

	/// <summary>Waits for the seconds of game time.</summary>
	public class WaitForSeccond : CustomYieldInstruction
	{
		readonly float _until;
		public WaitForSeccond(float seconds) { _until = Time.time + seconds; }
		public override bool keepWaiting { get { return Time.time < _until; } }
	}
}
