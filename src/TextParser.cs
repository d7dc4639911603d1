using System.Collections.Generic;
using System.IO;
using System.Text;

public static class TextParser
{
	// "key=value" lines, split at the first '='; blank lines and lines that start with '#' are skipped.
	public static Dictionary<string, string> ParseIni(string text)
	{
		var dict = new Dictionary<string, string>();
		var sr = new StringReader(text);
		string line;
		while ((line = sr.ReadLine()) != null)
		{
			line = line.Trim();
			int p = line.IndexOf('=');
			if (line.Length == 0 || line.StartsWith("#") || p < 0)
				continue;
			dict[line.Substring(0, p).Trim()] = line.Substring(p + 1).Trim();
		}
		return dict;
	}

	public static string SaveIni(Dictionary<string, string> dict)
	{
		var sb = new StringBuilder();
		foreach (var kv in dict)
		{
			sb.Append(kv.Key).Append('=').Append(kv.Value).Append('\n');
		}
		return sb.ToString();
	}

	// "a=1&b=2"
	public static Dictionary<string, string> ParseUrl(string text)
	{
		var dict = new Dictionary<string, string>();
		foreach (string pair in text.Split('&'))
		{
			int p = pair.IndexOf('=');
			if (p > 0)
				dict[pair.Substring(0, p)] = pair.Substring(p + 1);
		}
		return dict;
	}
}
