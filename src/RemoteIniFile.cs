/*
 * Fetches settings text from a URL inside a coroutine and parses it into key/value pairs. The
 * caller must run Load to completion and check HasError before calling GetValue.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class RemoteIniFile
{
	string _error;
	Dictionary<string, string> _dict;

	public RemoteIniFile() { }

	public IEnumerator Load( string url )
	{
		_error = null;

		WWWLoader www = new WWWLoader( url );
		while( !www.IsDone )
		{
			yield return null;
		}

		if( www.HasError )
		{
			Log.LogError( "load remote version failed!" );
			_error = www.Error;
			yield break;
		}

		_dict = TextParser.ParseIni( www.Text );
		www.Dispose();
	}

	public bool HasError
	{
		get { return _error != null; }
	}

	public string Error {
		get { return _error; }
	}

	public string GetValue( string key )
	{
		string value;
		_dict.TryGetValue( key, out value );
		return value;
	}
}
