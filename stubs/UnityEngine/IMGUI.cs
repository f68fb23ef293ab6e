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

		public static void Label(Rect position, string text) { }
		public static bool Button(Rect position, Texture image, GUIStyle style) { return Clicked(image != null ? image.name : ""); }
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { return scrollPosition; }
		public static void EndScrollView() { }
	}
}
