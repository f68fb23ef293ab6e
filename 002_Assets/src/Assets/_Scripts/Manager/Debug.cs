using UnityEngine;

/// <summary>The game's log: Debug.Log of the game's files goes out only when isShowLog is on (SystemManager sets it from BuildSetting).</summary>
public static class Debug
{
	public static bool isShowLog = true;

	public static void Log(object message)
	{
		if (isShowLog)
			UnityEngine.Debug.Log(message);
	}

	public static void Log(object message, Object context)
	{
		Log(message);
	}

	public static void LogFormat(string format, params object[] args)
	{
		Log(string.Format(format, args));
	}

	public static void LogWarningFormat(string format, params object[] args)
	{
		LogWarning(string.Format(format, args));
	}

	public static void LogWarning(object message, Object context)
	{
		LogWarning(message);
	}

	public static void LogErrorFormat(string format, params object[] args)
	{
		LogError(string.Format(format, args));
	}

	public static void LogError(object message, Object context)
	{
		LogError(message);
	}

	public static void LogWarning(object message)
	{
		if (isShowLog)
			UnityEngine.Debug.LogWarning(message);
	}

	public static void LogError(object message)
	{
		UnityEngine.Debug.LogError(message);
	}

	public static void Assert(bool condition, object message = null)
	{
		if (!condition)
			UnityEngine.Debug.LogError(message ?? "Assertion failed");
	}
}
