/*
 * Holds settings from a text file in memory: Load parses the file, or starts empty if it is
 * missing, and remembers its path, and Save rewrites the whole file from the dictionary, so Load
 * must run before any other call.
 */
using System.Collections.Generic;
using System.IO;

public class LocalIniFile
{
	string _pathname;
	Dictionary<string, string> _dict;

	public LocalIniFile() { }

	// 读取指定文件名的ini文件, 如果文件不存在, 则新建一个(在pathname指定的路径下)
	public void Load( string pathname )
	{
		_pathname = pathname;

		if( File.Exists( pathname ) )
		{
			string str = File.ReadAllText( pathname );
			_dict = TextParser.ParseIni( str );
		}
		else
		{
			_dict = new Dictionary<string, string>();
		}
	}

	public string GetValue( string key )
	{
		string value;
		// A missing key leaves value null, so callers get null rather than an exception.
		_dict.TryGetValue( key, out value );
		return value;
	}

	public void SetValue( string key, string value, bool bSave )
	{
		_dict[key] = value;
		if( bSave )
			Save();
	}

	public void Save()
	{
		string str = TextParser.SaveIni( _dict );
		File.WriteAllText( _pathname, str );
	}
}
