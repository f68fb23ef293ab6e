// Stand-in of Unity's player loop: what the host calls once a frame. Start, Update, coroutines,
// Start of what they made, LateUpdate, end-of-frame coroutines, timers (Invoke, delayed Destroy), destruction and scene loads.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class EngineLoop
	{
		public sealed class Timer
		{
			internal float at;
			internal Action action;
			internal string tag;
			internal bool cancelled;
			public void Cancel() { cancelled = true; }
			internal void Again(float after) { at = Time.time + after; if (!s_timers.Contains(this)) s_timers.Add(this); }
		}

		static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> s_starts = new List<MonoBehaviour>();
		static readonly List<Timer> s_timers = new List<Timer>();
		static readonly List<Object> s_destroy = new List<Object>();
		static readonly Queue<Action> s_mainThread = new Queue<Action>();

		/// <summary>Frames a second the host aims at; also the fixed step of Time.deltaTime.</summary>
		public const float FrameRate = 30f;

		internal static void Register(MonoBehaviour mb) { if (!s_behaviours.Contains(mb)) s_behaviours.Add(mb); }
		internal static void Unregister(MonoBehaviour mb) { s_behaviours.Remove(mb); s_starts.Remove(mb); }
		internal static void QueueStart(MonoBehaviour mb) { s_starts.Add(mb); }
		internal static void DestroyAtEndOfFrame(Object o) { if (!s_destroy.Contains(o)) s_destroy.Add(o); }
		internal static Timer Later(float seconds, Action action, string tag = null)
		{
			var t = new Timer { at = Time.time + seconds, action = action, tag = tag };
			s_timers.Add(t);
			return t;
		}
		/// <summary>Runs an action on the frame loop's thread at the next frame (used by the network and web stand-ins).</summary>
		public static void Post(Action action) { lock (s_mainThread) s_mainThread.Enqueue(action); }

		static int s_phase;	// 0 between frames (the host's input), 1 a frame's start (scene loads, network, Start), 2 from its Update on
		/// <summary>The first frame whose Update a behaviour enabled now gets: one enabled from a frame's Update on is updated from the
		/// next frame (Unity adds it to the updated ones at the next Update); the host's input between frames is the next frame's Update
		/// (NGUI's touches come in its UICamera's Update), so what a touch enables is updated from the frame after.</summary>
		internal static int NextUpdateFrame { get { return Time.frameCount + (s_phase == 0 ? 2 : s_phase == 1 ? 0 : 1); } }

		/// <summary>Runs one frame.</summary>
		public static void Frame()
		{
			s_phase = 1;
			Time.Advance(1f / FrameRate);
			Safe(Input.BeginFrame);
			Safe(SceneManagement.SceneManager.LoadPending);
			Action[] posted;
			lock (s_mainThread) { posted = s_mainThread.ToArray(); s_mainThread.Clear(); }
			foreach (var a in posted) Safe(a);

			RunStarts();
			s_phase = 2;
			foreach (var mb in s_behaviours.ToArray())
				if (mb._started && mb.isActiveAndEnabled && Time.frameCount >= mb._updateFrom) Safe(() => mb.Call("Update"));

			foreach (var t in s_timers.ToArray())
				if (!t.cancelled && Time.time >= t.at) { s_timers.Remove(t); Safe(t.action); }
				else if (t.cancelled) s_timers.Remove(t);

			StepCoroutines(false);
			RunStarts();	// what this frame's Update, timers and coroutines made is started before LateUpdate, as Unity does
			foreach (var mb in s_behaviours.ToArray())
				if (mb._started && mb.isActiveAndEnabled) Safe(() => mb.Call("LateUpdate"));
			GUI.NewFrame();
			foreach (var mb in s_behaviours.ToArray())
				if (mb._started && mb.isActiveAndEnabled && MonoBehaviour.FindMethod(mb.GetType(), "OnGUI") != null) Safe(() => mb.Call("OnGUI"));
			StepCoroutines(true);

			var doomed = s_destroy.ToArray();
			s_destroy.Clear();
			foreach (var o in doomed) Safe(() => Object.DestroyImmediate(o));
			Input.EndFrame();
			s_phase = 0;
		}

		static void RunStarts()
		{
			while (s_starts.Count > 0)
			{
				var starts = s_starts.ToArray();
				s_starts.Clear();
				foreach (var mb in starts) Safe(mb.RunStart);
			}
		}

		static void StepCoroutines(bool endOfFrame)
		{
			foreach (var mb in s_behaviours.ToArray())
				foreach (var c in mb._coroutines.ToArray())
					if (c.Ready(endOfFrame)) c.Step();
		}

		static void Safe(Action a)
		{
			try { a(); }
			catch (Exception e) { Debug.LogException(e is System.Reflection.TargetInvocationException t && t.InnerException != null ? t.InnerException : e); }
		}

		/// <summary>Runs frames until the condition holds or the frame count runs out; true if it held.</summary>
		public static bool RunUntil(Func<bool> condition, int maxFrames)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (condition()) return true;
				Frame();
			}
			return condition();
		}

		/// <summary>Clears every object, behaviour and timer (a fresh player).</summary>
		public static void Reset()
		{
			foreach (var r in GameObject.Roots.ToArray()) r.DestroyNow();
			s_behaviours.Clear(); s_starts.Clear(); s_timers.Clear(); s_destroy.Clear();
			lock (s_mainThread) s_mainThread.Clear();
		}
	}

	public static class Time
	{
		static readonly System.Diagnostics.Stopwatch s_clock = System.Diagnostics.Stopwatch.StartNew();
		public static float time { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float fixedTime { get { return time; } }
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; private set; }
		public static float realtimeSinceStartup { get { return (float)s_clock.Elapsed.TotalSeconds; } }
		public static float timeSinceLevelLoad { get { return time - s_levelLoadTime; } }
		static float s_levelLoadTime;
		internal static void LevelLoaded() { s_levelLoadTime = time; }
		internal static void Advance(float step)
		{
			frameCount++;
			unscaledDeltaTime = step;
			unscaledTime += step;
			deltaTime = step * timeScale;
			time += deltaTime;
		}
	}
}
