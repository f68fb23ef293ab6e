using System.Collections.Generic;
using GodLib;

/// <summary>
/// The developer's on-screen log of the ingame: keeps the last lines added and writes them to the log.
/// </summary>
public static class WindowGlobalLog
{
	const int MAX_LINES = 100;
	static readonly List<string> _lines = new List<string>();

	public static IList<string> Lines { get { return _lines; } }

	public static void AddText(string text)
	{
		_lines.Add(text);
		if (_lines.Count > MAX_LINES)
			_lines.RemoveAt(0);
		MLog.Log("[WindowGlobalLog] " + text);
	}
}
