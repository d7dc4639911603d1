/*
 * Parses version configuration text that maps account ids to a resource path and version.
 * ParseConfig reads key:value lines. ParseLine decodes each value either as query-style pairs or
 * as a path,version pair.
 */
using System;
using System.IO;

public static class VersionConfigUtils
{
	public static string ConvertVersion(string text)
	{
		// Text with '=' after its first character is decoded as pairs, and only the version is
		// returned; any other text is taken as the version itself.
		if (text.IndexOf('=') > 0)
		{
			string ver = null, path = null;
			ParseLine(text, ref path, ref ver);
			return ver;
		}
		else
		{
			return text;
		}
	}
	
	static void ParseLine (string text, ref string path, ref string version)
	{
		if (text.IndexOf('=') > 0)
		{
			var dict = TextParser.ParseUrl(text);
			dict.TryGetValue("path", out path);
			// The per-platform android key wins; the plain android key is the fallback, and
			// version stays unchanged if neither exists.
			string key = BuilderConfig.ly_name + "-android";
			if (!dict.TryGetValue(key, out version))
			{
				key = "android";
				dict.TryGetValue(key, out version);
			}
		}
		else
		{
			// The comma form must be exactly path,version; an empty part keeps the caller's value,
			// so ",1.2" sets only the version.
			string[] vs = text.Split(',');
			if (vs.Length != 2)
			{
				Log.LogError("val error:" + text);
				return;
			}

			if (vs[0].Length > 0)
			{
				path = vs[0];
			}

			if (vs[1].Length > 0)
			{
				version = vs[1];
			}
		}
	}
	
	public static bool ParseConfig (int aid, string txt, out string out_ver, out string out_path)
	{
		string default_version = null;
        string default_url = null;
        string platform_version = null;
        string platform_url = null;

		var sr = new StringReader(txt);
		while (true)
		{
			string line = sr.ReadLine();
			if (line == null)
				break;
			
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#"))
				continue;
			
			int p = line.IndexOf(':');
			if (p < 0)
			{
				Log.LogError("line error:" + line);
				continue;
			}
			
			string key = line.Substring(0, p);
			string val = line.Substring(p + 1);
			if (string.IsNullOrEmpty(key) || string.IsNullOrEmpty(val))
			{
				Log.LogError("key val error:" + line);
				continue;
			}
			
			if (key == "default")
			{
				ParseLine(val, ref default_url, ref default_version);
				continue;
			}
			
			p = key.IndexOf('-');
			string min_str, max_str;
			if (p >= 0)
			{
				min_str = key.Substring(0, p);
				max_str = key.Substring(p + 1);
			}
			else
			{
				min_str = max_str = key;
			}
			
			int min_aid;
			int max_aid;
			if (Int32.TryParse(min_str, out min_aid) && 
				Int32.TryParse(max_str, out max_aid) &&
			    min_aid <= aid && aid <= max_aid)
			{
				ParseLine(val, ref platform_url, ref platform_version);
				break;
			}
		}

        out_path = platform_url != null ? platform_url : default_url;
        out_ver = platform_version != null ? platform_version : default_version;
        bool succ = out_path != null && out_ver != null;
		return succ;
	}
}
