// Stand-in of Unity's immediate-mode GUI (GUI, GUIStyle): draws nothing; a button answers true once when the
// host has queued a click on its label (GUI.QueueClick), else false.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUIStyle
	{
		public static GUIStyle none { get { return new GUIStyle(); } }
		public int fontSize { get; set; }
	}

	public static class GUI
	{
		static readonly List<string> s_clicks = new List<string>();

		/// <summary>The host clicks the button of that label (or of that texture's name): the next such Button call answers true once.</summary>
		public static void QueueClick(string label) { lock (s_clicks) s_clicks.Add(label ?? ""); }
		static bool Clicked(string label) { lock (s_clicks) return s_clicks.Remove(label ?? ""); }

		static readonly List<string> s_drawn = new List<string>();
		static void Drawn(string what) { lock (s_drawn) s_drawn.Add(what); }

		static List<string> s_lastFrame = new List<string>();
		/// <summary>A new frame's OnGUI calls begin: what the last frame drew is kept for the host.</summary>
		internal static void NewFrame() { lock (s_drawn) { if (s_drawn.Count > 0) s_lastFrame = new List<string>(s_drawn); s_drawn.Clear(); } }
		/// <summary>What the OnGUI calls of the last frame drew (labels, "[button]", "<text field>"), for the host to show.</summary>
		public static List<string> TakeDrawn() { lock (s_drawn) return new List<string>(s_drawn.Count > 0 ? s_drawn : s_lastFrame); }

		public static void Label(Rect position, string text) { Drawn(text ?? ""); }
		public static bool Button(Rect position, string text) { Drawn("[" + text + "]"); return Clicked(text); }
		public static bool Button(Rect position, Texture image, GUIStyle style) { return Clicked(image != null ? image.name : ""); }
		/// <summary>An editable text field: answers the text unchanged (typing goes through the host).</summary>
		public static string TextField(Rect position, string text) { Drawn("<" + text + ">"); return text; }
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { return scrollPosition; }
		public static void EndScrollView() { }
	}
}
