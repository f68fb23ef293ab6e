// The host's typed input: what Unity's touch input (through NGUI's UICamera) and a person's eyes
// would do here. One line a frame.
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Player
{
	public static class Commands
	{
		public const int Quit = -1;

		/// <summary>Runs one typed line; returns the frames to wait after it, or Quit. An exception the game throws in the
		/// event is logged and the program goes on, as Unity does with an exception in an input event.</summary>
		public static int Run(string line)
		{
			try { return RunLine(line); }
			catch (Exception e) { UnityEngine.Debug.LogException(e is System.Reflection.TargetInvocationException t && t.InnerException != null ? t.InnerException : e); return 0; }
		}

		static int RunLine(string line)
		{
			line = line.Trim();
			if (line.Length == 0) return 0;
			var parts = line.Split(new[] { ' ' }, 2);
			var arg = parts.Length > 1 ? parts[1].Trim() : "";
			switch (parts[0])
			{
				case "quit": return Quit;
				case "wait": return int.TryParse(arg, out var n) ? n : 0;
				case "show": Console.Out.Write(Show()); return 0;
				case "key": if (Enum.TryParse<KeyCode>(arg, true, out var key)) Input.PressKey(key); return 0;	// a key press (test play's dice: Space)
				case "touch":	// a touch of the screen at x y (the debug console opens with touches at the four corners)
				{
					var xy = arg.Split(' ');
					if (xy.Length == 2 && float.TryParse(xy[0], out var x) && float.TryParse(xy[1], out var y)) Input.Touch(new Vector2(x, y));
					return 0;
				}
				case "click":
				{
					var go = FindObject(arg);
					if (go != null) { Click(go); return 0; }
					if (GUI.TakeDrawn().Contains("[" + arg + "]")) { Debug.Log("[host] click button " + arg); GUI.QueueClick(arg); return 0; }
					Debug.Log("[host] no active object or button '" + arg + "'");
					return 0;
				}
				case "drag":	// a touch pressed on the object, held at x y for the given frames, then lifted (the dice's slingshot)
				{
					var sp = arg.Split(' ');
					int c = sp.Length;
					var path = c >= 4 ? string.Join(" ", sp, 0, c - 3) : "";
					var go = FindObject(path);
					if (go == null || !float.TryParse(sp[c - 3], out var x) || !float.TryParse(sp[c - 2], out var y) || !int.TryParse(sp[c - 1], out var frames))
					{
						Debug.Log("[host] drag <path> <x> <y> <frames>: no active object '" + path + "'");
						return 0;
					}
					Debug.Log("[host] drag " + PathOf(go.transform) + " to " + x + " " + y + " for " + frames + " frames");
					UICamera.Drag(go, new Vector2(x, y), frames);
					return frames + 1;
				}
				case "type":
				{
					var sp = arg.Split(new[] { ' ' }, 2);
					var go = FindObject(sp[0]);
					var input = go != null ? go.GetComponents<UIInput>().FirstOrDefault() : null;
					if (input == null)
					{
						// on a screen drawn with IMGUI: the text field drawn after the label (or button) the line starts with
						var drawn = GUI.TakeDrawn();
						var label = drawn.Where((d, i) => i + 1 < drawn.Count && drawn[i + 1].StartsWith("<") && !d.StartsWith("<"))
							.Select(d => d.StartsWith("[") && d.EndsWith("]") ? d.Substring(1, d.Length - 2) : d)
							.Where(l => arg == l || arg.StartsWith(l + " ")).OrderByDescending(l => l.Length).FirstOrDefault();
						if (label == null) { Debug.Log("[host] no input at '" + sp[0] + "'"); return 0; }
						Debug.Log("[host] type into the text field of " + label);
						GUI.QueueType(label, arg.Length > label.Length ? arg.Substring(label.Length + 1) : "");
						return 0;
					}
					Input.Touch(new Vector2(Screen.width / 2f, Screen.height / 2f));
					input.value = sp.Length > 1 ? sp[1] : "";
					input.Submit();
					return 0;
				}
				default:
					Debug.Log("[host] commands: click <path>, drag <path> <x> <y> <frames>, type <path> <text>, key <KeyCode>, touch <x> <y>, show, wait <frames>, quit");
					return 0;
			}
		}

		/// <summary>A touch on the object: what UICamera does with a tap.</summary>
		public static void Click(GameObject go)
		{
			Debug.Log("[host] click " + PathOf(go.transform));
			UICamera.Click(go);
		}

		/// <summary>An active object by its hierarchy path ("UI Root/Login/btn") or by a unique name; "name[n]" in a path is the n-th
		/// (from 1) of the active siblings of that name, as `show` writes it ("Shop_List[2]/btn_purchase").</summary>
		public static GameObject FindObject(string path)
		{
			if (string.IsNullOrEmpty(path)) return null;
			path = string.Join("/", path.Split('/').Select(s => s.EndsWith("[1]") ? s.Substring(0, s.Length - 3) : s));
			var all = Object.FindObjectsOfType<Transform>();
			var byPath = all.FirstOrDefault(t => PathOf(t) == path);
			if (byPath != null) return byPath.gameObject;
			var byEnd = all.Where(t => PathOf(t).EndsWith("/" + path)).ToArray();
			if (byEnd.Length >= 1) return byEnd[0].gameObject;
			return GameObject.Find(path);
		}

		public static string PathOf(Transform t)
		{
			return t.parent == null ? t.name : PathOf(t.parent) + "/" + Segment(t);
		}

		/// <summary>The object's name, with "[n]" when it is the n-th (n above 1) of its parent's active children of that name.</summary>
		static string Segment(Transform t)
		{
			int n = 1;
			for (int i = 0; i < t.parent.childCount; i++)
			{
				var sibling = t.parent.GetChild(i);
				if (sibling == t) break;
				if (sibling.name == t.name && sibling.gameObject.activeInHierarchy) n++;
			}
			return n > 1 ? t.name + "[" + n + "]" : t.name;
		}

		/// <summary>The active objects of the current screen, with the text their labels draw (NGUI's colour and style codes left out).</summary>
		public static string Show()
		{
			var sb = new StringBuilder();
			sb.AppendLine("== scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
			foreach (var root in Object.FindObjectsOfType<Transform>().Where(t => t.parent == null).ToArray())
				Write(sb, root, 0);
			var drawn = GUI.TakeDrawn();
			if (drawn.Count > 0)
				sb.AppendLine("-- drawn: " + string.Join(" ", drawn));
			return sb.ToString();
		}

		static void Write(StringBuilder sb, Transform t, int depth)
		{
			if (!t.gameObject.activeInHierarchy) return;
			sb.Append(' ', depth * 2).Append(t.parent == null ? t.name : Segment(t));
			var label = t.GetComponents<UILabel>().FirstOrDefault();
			if (label != null && !string.IsNullOrEmpty(label.text)) sb.Append("  \"").Append(label.processedText.Replace("\n", "\\n")).Append('"');
			if (t.GetComponents<UIButton>().Length > 0) sb.Append("  [button]");
			if (t.GetComponents<UIInput>().Length > 0) sb.Append("  [input]");
			sb.AppendLine();
			for (int i = 0; i < t.childCount; i++) Write(sb, t.GetChild(i), depth + 1);
		}
	}
}
