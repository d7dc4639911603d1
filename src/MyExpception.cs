using System;
using UnityEngine;

public static class MyExpception
{
	public static bool HandleException(Exception e)
	{
		Log.LogError(e.ToString());
		return true;
	}

	// Only the exceptions that the engine reports; Log's own errors come back here as LogType.Error and are left alone.
	public static void OnLogCallback(string condition, string stackTrace, LogType type)
	{
		if (type == LogType.Exception)
		{
			Log.LogError(condition + "\n" + stackTrace);
		}
	}
}
