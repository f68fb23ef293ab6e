// Stand-in of Unity's coroutines and yield instructions: a coroutine steps once a frame, or when what
// it yielded (seconds, end of frame, another coroutine, a nested IEnumerator, an async operation) is done.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		readonly MonoBehaviour _owner;
		readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
		object _wait;
		internal string methodName;
		public bool isDone { get; private set; }

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { _owner = owner; _stack.Push(routine); }
		internal bool Holds(IEnumerator e) { return _stack.Contains(e); }
		internal void Finish() { isDone = true; _stack.Clear(); }
		internal bool WaitsForEndOfFrame { get { return _wait is WaitForEndOfFrame; } }

		internal bool Ready(bool endOfFrame)
		{
			if (isDone) return false;
			switch (_wait)
			{
				case null: return !endOfFrame;
				case WaitForEndOfFrame _: return endOfFrame;
				case WaitForSeconds w: return !endOfFrame && Time.time >= w.until;
				case WaitForSecondsRealtime w: return !endOfFrame && !w.keepWaiting;
				case Coroutine c: return !endOfFrame && c.isDone;
				case CustomYieldInstruction y: return !endOfFrame && !y.keepWaiting;
				case AsyncOperation a: return !endOfFrame && a.isDone;
				default: return !endOfFrame;
			}
		}

		internal void Step()
		{
			while (!isDone)
			{
				var top = _stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e)
				{
					Debug.LogException(e);
					Finish();
					_owner._coroutines.Remove(this);
					return;
				}
				if (isDone) return;
				if (!more)
				{
					_stack.Pop();
					if (_stack.Count == 0) { Finish(); _owner._coroutines.Remove(this); return; }
					continue;
				}
				var y = top.Current;
				if (y is IEnumerator nested) { _stack.Push(nested); continue; }
				if (y is WaitForSeconds w) w.until = Time.time + w.seconds;
				_wait = y;
				return;
			}
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		internal float until;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}
	public sealed class WaitForSecondsRealtime : CustomYieldInstruction
	{
		readonly float _until;
		public WaitForSecondsRealtime(float time) { _until = Time.realtimeSinceStartup + time; }
		public override bool keepWaiting { get { return Time.realtimeSinceStartup < _until; } }
	}
	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> _predicate;
		public WaitUntil(Func<bool> predicate) { _predicate = predicate; }
		public override bool keepWaiting { get { return !_predicate(); } }
	}
	public sealed class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> _predicate;
		public WaitWhile(Func<bool> predicate) { _predicate = predicate; }
		public override bool keepWaiting { get { return _predicate(); } }
	}

	public class AsyncOperation : YieldInstruction
	{
		public virtual bool isDone { get; internal set; } = true;
		public virtual float progress { get { return isDone ? 1f : 0f; } }
		public bool allowSceneActivation { get; set; } = true;
		public int priority { get; set; }
	}
}
