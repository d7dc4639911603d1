/*
 * Keeps preferences in memory as a string dictionary backed by an ini file. Load must run before
 * any getter or setter, since they use the dictionary it creates. Setters only mark the data
 * modified. CheckSave, called from App every update, then writes the whole dictionary when needed.
 */
using System.IO;

using System.Collections.Generic;

public static class MyPlayerPrefs
{
	static string _pathname = null;
	
	static bool _modify;
	
	static Dictionary<string, string> _dict;
	
	public static void Load(string pathname)
	{
		_pathname = pathname;
		_modify = false;
		if (File.Exists(pathname))
		{
			string text = File.ReadAllText(pathname);
			_dict = TextParser.ParseIni(text);
		}
		else
		{
			_dict = new Dictionary<string, string>();
		}
	}
	
	public static void Save()
	{
		string text = TextParser.SaveIni(_dict);
		File.WriteAllText(_pathname, text);
		_modify = false;
	}
	
	public static void CheckSave ()
	{
		if (_modify)
		{
			Save();
		}
	}
	
	public static int GetInt (string key, int defaultValue)
	{
		string sz = null;
		int iv;
		// A missing key and text that does not parse as an integer both fall back to defaultValue.
		if (_dict.TryGetValue(key, out sz) && 
			int.TryParse(sz, out iv))
		{
			return iv;
		}
		
		return defaultValue;
	}
	
	public static void SetInt (string key, int value)
	{
		_dict[key] = value.ToString();
		_modify = true;
	}
	
	public static string GetString (string key, string defaultValue)
	{
		string sz = null;
		if (_dict.TryGetValue(key, out sz))
		{
			return sz;
		}
		
		return defaultValue;
	}
	
	public static void SetString (string key, string value)
	{
		_dict[key] = value.ToString();
		_modify = true;
	}
	
	public static float GetFloat (string key, float defaultValue)
	{
		string sz = null;
		float fv;
		if (_dict.TryGetValue(key, out sz) && 
			float.TryParse(sz, out fv))
		{
			return fv;
		}
		
		return defaultValue;
	}
	
	public static void SetFloat (string key, float value)
	{
		_dict[key] = value.ToString();
		_modify = true;
	}
	
	public static bool GetBoolean (string name, bool defaultValue)
	{
		// Booleans are stored as 1 or 0; any other integer reads as true, so "2" gives true while
		// "yes" gives the default.
		return GetInt(name, defaultValue ? 1 : 0) != 0;
	}
	
	public static void SetBoolean (string name, bool value)
	{
		SetInt(name, value ? 1 : 0);
	}
}
