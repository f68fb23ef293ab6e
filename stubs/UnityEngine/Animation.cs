// Stand-in of Unity's legacy animation (Animation, AnimationState, AnimationClip): Play keeps the clip's
// name and the clock; a clip is playing until its length has passed (at once for a missing clip). Nothing moves.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

	public class AnimationClip : Object
	{
		public float length { get; set; }
		/// <summary>Poses the object at a time of the clip: nothing to pose here.</summary>
		public void SampleAnimation(GameObject go, float time) { }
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

		internal void Start(float at) { _time = at; _startTime = Time.time; _playing = true; }
		WrapMode Mode { get { return wrapMode != WrapMode.Default ? wrapMode : _owner != null ? _owner.wrapMode : WrapMode.Default; } }
		bool Endless { get { var m = Mode; return m == WrapMode.Loop || m == WrapMode.PingPong || m == WrapMode.ClampForever; } }

		public float time
		{
			get { return _playing ? _time + (Time.time - _startTime) * speed : _time; }
			set { _time = value; _startTime = Time.time; }
		}
		public float normalizedTime
		{
			get { return length > 0f ? time / length : 1f; }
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
			foreach (var o in _states) if (o != s) o._playing = false;
			s.Start(s.speed >= 0f ? 0f : s.length);
			return true;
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
		public void Stop() { foreach (var s in _states) s._playing = false; }
		public void Stop(string name) { var s = Find(name); if (s != null) s._playing = false; }
		public void Sample() { }
	}
}
