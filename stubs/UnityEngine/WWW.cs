// A stand-in for the Unity engine (not Unity's code): WWW downloads http(s) URLs with HttpClient in the
// background and reads file:// URLs from disk, leaving any query off.
using System;
using System.IO;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static HttpClient _client = new HttpClient();

		CancellationTokenSource _cancel = new CancellationTokenSource();
		byte[] _bytes;
		string _error;
		volatile bool _done;
		float _progress;
		AssetBundle _bundle;

		public string url;

		public WWW(string url)
		{
			this.url = url;
			if (url.StartsWith("file://"))
			{
				string path = Uri.UnescapeDataString(new Uri(url).AbsolutePath);
				if (File.Exists(path))
					_bytes = File.ReadAllBytes(path);
				else
					_error = "Couldn't open file " + path;
				_progress = 1;
				_done = true;
			}
			else
			{
				Task.Run(Fetch);
			}
		}

		async Task Fetch()
		{
			try
			{
				using (HttpResponseMessage resp = await _client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead, _cancel.Token))
				{
					if (!resp.IsSuccessStatusCode)
					{
						_error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
						return;
					}
					long total = resp.Content.Headers.ContentLength ?? 0;
					MemoryStream ms = new MemoryStream();
					Stream stream = await resp.Content.ReadAsStreamAsync(_cancel.Token);
					byte[] buf = new byte[8192];
					int n;
					while ((n = await stream.ReadAsync(buf, 0, buf.Length, _cancel.Token)) > 0)
					{
						ms.Write(buf, 0, n);
						if (total > 0)
							_progress = (float)ms.Length / total;
					}
					_bytes = ms.ToArray();
				}
			}
			catch (HttpRequestException e) when (e.InnerException is SocketException && ((SocketException)e.InnerException).SocketErrorCode == SocketError.HostNotFound)
			{
				_error = "Host not found";
			}
			catch (Exception e)
			{
				_error = e.Message;
			}
			finally
			{
				_progress = 1;
				_done = true;
			}
		}

		public bool isDone
		{
			get { return _done; }
		}

		public float progress
		{
			get { return _progress; }
		}

		public string error
		{
			get { return _done ? _error : null; }
		}

		public byte[] bytes
		{
			get { return _done ? _bytes : null; }
		}

		public string text
		{
			get { return _done && _bytes != null ? new StreamReader(new MemoryStream(_bytes), Encoding.UTF8).ReadToEnd() : null; }
		}

		public AssetBundle assetBundle
		{
			get
			{
				if (_bundle == null && bytes != null)
					_bundle = new AssetBundle(_bytes);
				return _bundle;
			}
		}

		public void Dispose()
		{
			_cancel.Cancel();
		}

		public override string ToString()
		{
			return "WWW(" + url + ")";
		}
	}
}
