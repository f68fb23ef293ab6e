// Stand-in of Unity's legacy animation (Animation, AnimationState, AnimationClip, AnimationCurve, AnimationEvent): Play keeps
// the clip's name and the clock; a clip is playing until its length has passed (at once for a missing clip). Nothing moves; of a
// clip's curves only the objects' activation (GameObject "m_IsActive") is applied: its value at the clip's start when
// it is played, and at its end when it has played to its end. A clip's events call their function on the animated object's
// scripts (SendMessage) when the clip, played on undisturbed, reaches their time (a looping clip's each time round).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

	public struct Keyframe
	{
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
		public float time { get; set; }
		public float value { get; set; }
	}

	public class AnimationCurve
	{
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
		public Keyframe[] keys { get; set; }
		/// <summary>The value of the last key at or before the time (steps: activation has no in-between).</summary>
		public float Evaluate(float time)
		{
			float value = keys.Length > 0 ? keys[0].value : 0f;
			foreach (var k in keys.OrderBy(k => k.time)) if (k.time <= time) value = k.value;
			return value;
		}
	}

	public class AnimationEvent
	{
		public string functionName { get; set; }
		public float time { get; set; }
	}

	public class AnimationClip : Object
	{
		internal readonly List<(string path, AnimationCurve curve)> _activeCurves = new List<(string, AnimationCurve)>();
		internal readonly List<AnimationEvent> _events = new List<AnimationEvent>();
		public void AddEvent(AnimationEvent evt) { _events.Add(evt); }
		public float length { get; set; }
		/// <summary>Poses the object at a time of the clip: only the activation of the objects the clip animates.</summary>
		public void SampleAnimation(GameObject go, float time)
		{
			foreach (var (path, curve) in _activeCurves)
			{
				var target = path.Length == 0 ? go.transform : go.transform.Find(path);
				if (target != null) target.gameObject.SetActive(curve.Evaluate(time) > 0.5f);
			}
		}
		/// <summary>A curve of the clip; only a GameObject's "m_IsActive" is kept.</summary>
		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
		{
			if (type == typeof(GameObject) && propertyName == "m_IsActive") _activeCurves.Add((relativePath, curve));
		}
	}

	public class AnimationState
	{
		internal Animation _owner;
		internal float _startTime;
		internal bool _playing;
		float _time;
		public AnimationClip clip { get; internal set; }
		public string name { get; set; }
		public float length { get { return clip != null ? clip.length : 0f; } }
		public float speed { get; set; } = 1f;
		public WrapMode wrapMode { get; set; }
		public bool enabled { get { return _playing; } set { if (value) Start(_time); else _playing = false; } }

		internal int _run;	// counts starts and stops: a clip's end is applied only if it ran on undisturbed
		internal void Start(float at) { _time = at; _startTime = Time.time; _playing = true; _run++; }
		internal void Halt() { _playing = false; _run++; }
		WrapMode Mode { get { return wrapMode != WrapMode.Default ? wrapMode : _owner != null ? _owner.wrapMode : WrapMode.Default; } }
		internal bool Endless { get { var m = Mode; return m == WrapMode.Loop || m == WrapMode.PingPong || m == WrapMode.ClampForever; } }

		public float time
		{
			get { return _playing ? _time + (Time.time - _startTime) * speed : _time; }
			set { _time = value; _startTime = Time.time; }
		}
		public float normalizedTime
		{
			get { return length > 0f ? time / length : speed < 0f ? 0f : 1f; }	// a blank clip is at its end: played backwards, its start
			set { time = value * length; }
		}
		internal bool IsRunning
		{
			get
			{
				if (!_playing) return false;
				if (Endless && length > 0f) return true;
				var t = time;
				bool running = speed >= 0f ? t < length : t > 0f;
				if (!running) { _playing = false; _time = speed >= 0f ? length : 0f; }
				return running;
			}
		}
	}

	public class Animation : Behaviour
	{
		List<AnimationState> _states = new List<AnimationState>();
		AnimationClip _clip;

		internal override void OnCloned()
		{
			var old = _states;
			_states = new List<AnimationState>();
			foreach (var s in old) _states.Add(new AnimationState { _owner = this, clip = s.clip, name = s.name, speed = s.speed, wrapMode = s.wrapMode });
		}

		public AnimationClip clip { get { return _clip; } set { _clip = value; if (value != null && Find(value.name) == null) AddState(value, value.name); } }
		public WrapMode wrapMode { get; set; }
		public bool playAutomatically { get; set; } = true;

		AnimationState Find(string name) { return _states.FirstOrDefault(s => s.name == name); }

		/// <summary>The state of the clip of that name; on a placeholder object a missing clip is a blank one of no length.</summary>
		public AnimationState this[string name]
		{
			get
			{
				var s = Find(name);
				if (s == null && gameObject != null && gameObject.isPlaceholder && name != null)
					s = AddState(new AnimationClip { name = name }, name);
				return s;
			}
		}
		public AnimationClip GetClip(string name) { return this[name]?.clip; }
		/// <summary>The host gives an object its clips (the animation assets are not in the repository).</summary>
		public void AddClip(AnimationClip clip, string newName) { AddState(clip, newName); }
		AnimationState AddState(AnimationClip clip, string newName)
		{
			var s = Find(newName);
			if (s == null) { s = new AnimationState { _owner = this, name = newName }; _states.Add(s); }
			s.clip = clip;
			return s;
		}

		public bool isPlaying { get { return _states.Any(s => s.IsRunning); } }
		public bool IsPlaying(string name) { var s = Find(name); return s != null && s.IsRunning; }

		public bool Play() { return _clip != null && Play(_clip.name); }
		public bool Play(string animation)
		{
			var s = this[animation];
			if (s == null) return false;
			foreach (var o in _states) if (o != s) o.Halt();
			s.Start(s.speed >= 0f ? 0f : s.length);
			int run = s._run;
			if (s.clip != null && s.clip._activeCurves.Count > 0)
			{
				s.clip.SampleAnimation(gameObject, s.time);
				if (s.speed > 0f) EngineLoop.Later(s.length / s.speed, () => { if (this && s._run == run) s.clip.SampleAnimation(gameObject, s.length); });
			}
			if (s.clip != null && s.speed > 0f)
				foreach (var e in s.clip._events)
					Call(s, run, e, e.time / s.speed);
			return true;
		}
		/// <summary>An event of the clip at its time; a looping clip's again each time round, while it plays on undisturbed.</summary>
		void Call(AnimationState s, int run, AnimationEvent e, float delay)
		{
			EngineLoop.Later(delay, () =>
			{
				if (!this || s._run != run) return;
				if (gameObject.activeInHierarchy) gameObject.SendMessage(e.functionName);
				if (s._run == run && s.Endless && s.length > 0f && s.speed > 0f) Call(s, run, e, s.length / s.speed);
			});
		}
		public AnimationState PlayQueued(string animation) { return PlayQueued(animation, QueueMode.CompleteOthers); }
		public AnimationState PlayQueued(string animation, QueueMode queue)
		{
			var s = this[animation];
			if (s == null) return null;
			float wait = queue == QueueMode.PlayNow ? 0f : _states.Where(o => o != s && o.IsRunning).Select(o => Math.Max(0f, o.length - o.time)).DefaultIfEmpty(0f).Max();
			if (wait <= 0f) Play(animation);
			else EngineLoop.Later(wait, () => { if (this) Play(animation); });
			return s;
		}
		public void Stop() { foreach (var s in _states) s.Halt(); }
		public void Stop(string name) { var s = Find(name); if (s != null) s.Halt(); }
		public void Sample() { }
	}
}
