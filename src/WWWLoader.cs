/*
 * Downloads a URL with Unity's WWW by polling rather than waiting. Each read of IsDone checks the
 * request, restarts stalled or failed loads, and finally marks the load done or records an error.
 * A load counts as stalled when its progress has not risen for TIME_OUT seconds. Any failure
 * except 404, 403, a missing local file or an unknown host restarts it, up to MaxRetry attempts in
 * all. It also reports progress in bytes through IProgress and builds URLs that carry a version.
 */
using UnityEngine;

public class WWWLoader : IProgress
{
	public static bool EnableLog = false;

	const float TIME_OUT		= 10.0f;		// 超时时间

	string _init_url;						// 初始URL(可带参数)
	int _total_size;						// 文件总字节数
	int _retry_times;						// 重试次数
	/// <summary>
	/// Counts all attempts, the first included: with 5 there is one load plus at most four retries.
	/// </summary>
	int _max_retry = 5;						// 最大重试次数(默认5次)

	float _last_time;
	float _last_prog;

	string _cur_url;						// 当前URL(不带参数)
	WWW _www;

	bool _is_done;
	string _error;

	/// <summary>
	/// Passing start as false defers the request until StartLoad is called; size is used only to
	/// scale progress.
	/// </summary>
	public WWWLoader( string url, int size, bool start )
	{
		_init_url = url;
		_total_size = size;

		if( start )
		{
			StartLoad();
		}
	}

	public WWWLoader( string url ) : this( url, 0, true )
	{}

	public WWWLoader() {}

	// 当前URL
	public string Url { get { return _cur_url; } }
	public WWW www { get { return _www; } }

	public string Text
	{
		get { return _www.text; }
	}

	public byte[] Bytes
	{
		get { return _www.bytes; }
	}

	public bool HasError
	{
		get { return _error != null; }
	}

	public string Error
	{
		get { return _error; }
	}

	public override string ToString()
	{
		return string.Format( "WWWLoader, url:{0}, www:{1}", _cur_url, _www );
	}

	// 最大重试次数(默认5次)
	public int MaxRetry
	{
		get { return _max_retry; }
		set { _max_retry = value; }
	}

	public bool StartLoad()
	{
		// Cleared first so that, once the attempts are used up, no request remains and CheckIsDone
		// sees null.
		Dispose();
		if( _retry_times >= _max_retry )
			return false;

		_retry_times ++;
		_last_time = Time.time;
		_last_prog = 0;
		_cur_url = _init_url;
		// Retries of http URLs get a distinct query parameter: a URL with a query gets
		// "&_retry_times=3" on the third attempt, and one without gets "?_retry_times=3".
		if( _retry_times > 1 && _cur_url.StartsWith( "http://" ))
		{
			string split = _cur_url.Contains( "?" ) ? "&" : "?";
			_cur_url += split + "_retry_times=" + _retry_times;
			Log.LogWarning( "WWWLoader, retry, url:{0}", _cur_url );
		}

		_www = new WWW( _cur_url );
        if( EnableLog )
            Log.LogInfo( "start WWW, url:{0}", _cur_url );

		return true;
	}

	public void SetError( string err )
	{
		_is_done = true;
		_error = err;
		Dispose();

        if( EnableLog )
            Log.LogError ("SetError, url:{0}, error:{1}", _cur_url, err);
	}

	private void CheckIsDone()
	{
		if( _is_done )
			return;

		// A null request with _is_done still false means no load was started, e.g. the object was
		// built with start set to false.
		if( _www == null )
			return;
		
		if( _www.isDone ) {
			if( !string.IsNullOrEmpty( _www.error ) ) {
				string err = _www.error;
				Log.LogWarning ("Load Error, url:{0}, error:{1}", _cur_url, err);
				bool is_skip_retry = err.StartsWith("404") ||
					err.StartsWith("403") ||
					err.StartsWith("Couldn't open file") ||
					err.Contains("Host not found") ||
					false;

				// 如果是确定404或403之类的错误进行重试就没有意义了, 不进行重试
				if( !is_skip_retry && StartLoad() )
				{
					return;
				}

				SetError( err );
			} else {
				_is_done = true;
			}

			return;
		}

		// Any rise in progress resets the stall timer. Progress stuck at, say, 0.4 from t=3 until
		// after t=13 triggers a restart, or a "time out" error once the attempts are used up.
		if( _www.progress > _last_prog ) {
			_last_prog = _www.progress;
			_last_time = Time.time;
		} else if( Time.time-_last_time > TIME_OUT ) {
			if( StartLoad() ) {
				return;
			}

			SetError( "time out" );
		}
	}

	public bool IsDone
	{
		get {
			if( !_is_done )
				CheckIsDone();
			
			return _is_done;
		}
	}

	/// <summary>
	/// Returns the full size once done, and progress times size while loading; e.g. progress 0.25
	/// of 2000 bytes gives 500.
	/// </summary>
	public float GetLoaded()
	{
		if( _is_done ) {
			return _total_size;
		} else if( _www != null ) {
			return Mathf.Clamp01( _www.progress ) * _total_size;
		} else {
			return 0;
		}
	}

	public float GetTotal()
	{
		return _total_size;
	}
		
	public void Dispose ()
	{
		if( _www != null )
		{
			try{
				_www.Dispose();
			} catch( System.Exception ex ) {
				// Rethrows unless MyExpception.HandleException returns true; the reference is
				// dropped either way.
				if( !MyExpception.HandleException( ex ) ) {
					throw;
				}
			} finally {
				_www = null;
			}
		}
	}

	public static int GetRandowVersion()
	{
		// Ticks are 100 ns, so dividing by 10000, then 1000, then 10 counts 10-second intervals;
		// the value changes every 10 seconds, and the modulo keeps it within int range.
		int version = (int) ((System.DateTime.Now.Ticks/10000/1000/10) % 2147483648);
		return version;
	}

	// 获取一个带版本的URL, basepath补上pathname
	public static string GetVersionedUrl( string basepath, string rel_pathname, string version )
	{
		// For http bases the version is placed in the file name: base plus "a.txt" with version
		// "7" gives base + "a.txt.7.VERSION". Other bases just join base and path.
		if( basepath.StartsWith("http://") )
		{
			return string.Format( "{0}{1}.{2}.VERSION", 
			                     basepath,
			                     rel_pathname,
			                     version );
		}
		else
		{
			return string.Format( "{0}{1}", basepath, rel_pathname );
		}
	}

	public static string GetVersionedUrl( string basepath, string rel_pathname )
	{
		// Always appends "?version=" with the 10-second counter, even if rel_pathname already has
		// a query.
		if( basepath.StartsWith("http://") )
		{
			return string.Format( "{0}{1}?version={2}", 
			                     basepath,
			                     rel_pathname,
			                     GetRandowVersion() );
		}
		else
		{
			return string.Format( "{0}{1}", basepath, rel_pathname );
		}
	}
}
