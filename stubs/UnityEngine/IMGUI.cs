// Stand-in of Unity's immediate-mode GUI (GUI, GUIStyle): draws nothing; a button answers true once when the
// host has queued a click on its label (GUI.QueueClick), else false; a text field drawn after a label (or a button) answers
// once the text the host has typed there (GUI.QueueType), else its text unchanged.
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

		static readonly Dictionary<string, string> s_typed = new Dictionary<string, string>();
		/// <summary>The host types into the text field drawn after that label (or button): the next such TextField call answers the text once.</summary>
		public static void QueueType(string label, string text) { lock (s_clicks) s_typed[label ?? ""] = text ?? ""; }

		static readonly List<string> s_drawn = new List<string>();
		static string s_lastLabel;
		static void Drawn(string what, string label = null) { lock (s_drawn) s_drawn.Add(what); s_lastLabel = label; }

		static List<string> s_lastFrame = new List<string>();
		/// <summary>A new frame's OnGUI calls begin: what the last frame drew is kept for the host.</summary>
		internal static void NewFrame() { lock (s_drawn) { if (s_drawn.Count > 0) s_lastFrame = new List<string>(s_drawn); s_drawn.Clear(); } }
		/// <summary>What the OnGUI calls of the last frame drew (labels, "[button]", "<text field>"), for the host to show.</summary>
		public static List<string> TakeDrawn() { lock (s_drawn) return new List<string>(s_drawn.Count > 0 ? s_drawn : s_lastFrame); }

		public static void Label(Rect position, string text) { Drawn(text ?? "", text ?? ""); }
		public static bool Button(Rect position, string text) { Drawn("[" + text + "]", text ?? ""); return Clicked(text); }
		public static bool Button(Rect position, Texture image, GUIStyle style) { return Clicked(image != null ? image.name : ""); }
		/// <summary>An editable text field: answers the text the host typed into it (QueueType of the label drawn before it), else the text unchanged.</summary>
		public static string TextField(Rect position, string text)
		{
			lock (s_clicks)
				if (s_lastLabel != null && s_typed.TryGetValue(s_lastLabel, out var typed)) { s_typed.Remove(s_lastLabel); text = typed; }
			Drawn("<" + text + ">");
			return text;
		}
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { return scrollPosition; }
		public static void EndScrollView() { }
	}
}
