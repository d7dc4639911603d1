// A stand-in for the native plugins (not here): each call writes what it was asked.
public static class PluginUtils
{
	public static void InitEwan()
	{
		Log.LogInfo("PluginUtils.InitEwan");
	}

	public static void InitCrashReport(string url)
	{
		Log.LogInfo("PluginUtils.InitCrashReport, url:{0}", url);
	}
}
