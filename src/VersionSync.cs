/*
 * Tracks resource versions from two sources. Remote ini files are fetched by LoadRemote, with
 * their keys prefixed and merged into one dictionary. A local ini file is loaded by LoadLocal and
 * rewritten on each SetLocalVersion. Each load must come before its getters, because their
 * dictionaries are null until then.
 */
using System.IO;
using System.Collections;
using System.Collections.Generic;

public class VersionSync
{
	public bool HasError {
		get {
			return _has_error;
		}
	}
	
	string _local_fname;
	
	Dictionary<string, string> _remote_info;
	
	Dictionary<string, string> _local_info;
	
	bool _has_error;
	
	public VersionSync ()
	{
	}
	
	/// <summary>
	/// Coroutine: the caller yields on it and then checks HasError, because a failure only sets the
	/// flag and ends early.
	/// </summary>
	public IEnumerator LoadRemote (string remote_url, string key_prefix)
	{
		string url = remote_url + "?version=" + WWWLoader.GetRandowVersion();
		WWWLoader www = new WWWLoader(url);
		while (!www.IsDone)
		{
			yield return null;
		}
		
		if (www.HasError)
		{
			Log.LogError("load remote version failed!");
			_has_error = true;
			yield break;
		}

		var dict = TextParser.ParseIni(www.Text);
		if (_remote_info == null)
		{
			_remote_info = new Dictionary<string, string>();
		}
		foreach(var kv in dict)
		{
			// The prefix keeps keys from different remote files apart; a repeated key overwrites
			// the earlier value.
			string key = key_prefix + kv.Key;
			_remote_info[key] = kv.Value;
		}
		www.Dispose();
	}
	
	public void LoadLocal (string local_fname)
	{
		_local_fname = local_fname;
		if (File.Exists(local_fname))
		{
			string text = File.ReadAllText(local_fname);
			_local_info = TextParser.ParseIni(text);
		}
		else
		{
			_local_info = new Dictionary<string, string>();
		}
	}
	
	public string GetRemoteVersion(string key)
	{
		string val = null;
		_remote_info.TryGetValue(key, out val);
		return val;
	}
	
	public string GetLocalVersion(string key)
	{
		string val = null;
		_local_info.TryGetValue(key, out val);
		return val;
	}
	
	public void SetLocalVersion(string key, string value)
	{
		_local_info[key] = value;
		string text = TextParser.SaveIni(_local_info);
		File.WriteAllText(_local_fname, text);
	}

}
