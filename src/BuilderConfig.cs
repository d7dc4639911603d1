/*
 * Holds constants and settings for building the Android package and builds names from them: the
 * package file name, the app id and a channel-version label.
 */
using UnityEngine;

public static class BuilderConfig {
	public const string app_name = "jdsj";			// app名字
	public const string app_ext = "apk";			// 后缀
	public const string os_name = "android";			// 平台名
	public static string lang_id = "cn";			// 地区
	public static string ly_name = "beldarex3";			// 渠道名
	public static string local_version = "1.15.2.1106";	// 本地version
	public static string version_code = "2";			// android version_code
	public static string app_id_prefix = "com.seltenor.jdsj2";	// 游戏包名前缀
	public static int full_app_quality = 2;		// 全量包品质，1是快速编译，2是stripping
	public static string build_path_name = "D:/Project/res_url/bin/jdsj-beldarex3-v1.15.2.0718-full.apk";// 全量包名
	public static string script_define = string.Empty;

	public static string GetAppBinName(string version)
	{
		// For example, version "1.2" gives "jdsj-beldarex3-v1.2.apk".
		return string.Format("{0}-{1}-v{2}.{3}", app_name, ly_name, version, app_ext);
	}

	public static string GetAppId()
	{
		// The channel name is appended to the prefix, so changing ly_name also changes the app id.
		return string.Format("{0}.{1}", app_id_prefix, ly_name);
	}

	public static string GetVersionAndLianYun()
	{
		// With the values above, this gives "beldarex3-v1.15.2.1106".
		return string.Format("{0}-v{1}", ly_name, local_version);
	}

	public static bool CanUpgrade
	{
		get
		{
			return true;
		}
	}

}
