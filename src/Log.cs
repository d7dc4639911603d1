using UnityEngine;

public static class Log
{
	public static bool EnableGameState = true;

	public static bool EnableNetLog;

	public static void LogGameState(string format, params object[] args)
	{
		if (EnableGameState)
		{
			Debug.Log(Format(format, args));
		}
	}

	public static void LogInfo(string format, params object[] args)
	{
		Debug.Log(Format(format, args));
	}

	public static void LogWarning(string format, params object[] args)
	{
		Debug.LogWarning(Format(format, args));
	}

	public static void LogError(string format, params object[] args)
	{
		Debug.LogError(Format(format, args));
	}

	// A message with no args is written as it is, since URLs may hold braces.
	static string Format(string format, object[] args)
	{
		if (args == null || args.Length == 0)
		{
			return format;
		}
		return string.Format(format, args);
	}
}
