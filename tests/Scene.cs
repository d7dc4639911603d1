/*
 * Base class for every test class here. It gives each test a new temporary data folder through
 * PERSISTENT_DATA_PATH, fixes the language to cn, captures console output for Output and tracks
 * objects made with Add. Dispose destroys those objects, clears App's static events, restores the
 * console and deletes the folder. Parallel runs are turned off for the assembly because all of
 * this is process-wide state. Loopback is the small HTTP server tests use for remote files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test runs alone on the engine's stand-in, with its own data folder and its console output captured.
public class Scene : IDisposable
{
	protected string data_path = Directory.CreateTempSubdirectory().FullName;
	StringWriter _out = new StringWriter();
	TextWriter _old_out = Console.Out;
	List<UnityEngine.Object> _objects = new List<UnityEngine.Object>();

	public Scene()
	{
		// Set in the constructor, before any test adds components that read the data path.
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", data_path);
		BuilderConfig.lang_id = "cn";
		// Synchronized so concurrent console writes cannot interleave inside the buffer.
		Console.SetOut(TextWriter.Synchronized(_out));
	}

	protected string Output
	{
		get { return _out.ToString(); }
	}

	protected GameObject Add(string name)
	{
		GameObject go = new GameObject(name);
		_objects.Add(go);
		return go;
	}

	/// <summary>
	/// Steps at most 500 frames with 10 ms sleeps, about 5 s of wall time, returning true as soon
	/// as done() holds.
	/// </summary>
	protected static bool RunUntil(Func<bool> done)
	{
		for (int i = 0; i < 500; i++)
		{
			Engine.Frame(0.02f);
			if (done())
				return true;
			Thread.Sleep(10);
		}
		return false;
	}

	public virtual void Dispose()
	{
		_objects.ForEach(UnityEngine.Object.Destroy);
		// App's events are static: the next test's Main starts with none, as a new game would.
		foreach (FieldInfo fi in typeof(App).GetFields(BindingFlags.NonPublic | BindingFlags.Static))
		{
			// Only delegate-typed non-public static fields are cleared, which covers the backing
			// fields of App's field-like events.
			if (typeof(Delegate).IsAssignableFrom(fi.FieldType))
				fi.SetValue(null, null);
		}
		Console.SetOut(_old_out);
		Directory.Delete(data_path, true);
	}
}

// Serves the files that a test names on 127.0.0.1, and 404 for others.
public class Loopback : IDisposable
{
	HttpListener _listener = new HttpListener();
	public Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
	public List<string> requests = new List<string>();
	/// <summary>
	/// FreePort picks an unused port, which the constructor then binds the listener to.
	/// </summary>
	public string url = "http://127.0.0.1:" + FreePort() + "/";

	public Loopback()
	{
		_listener.Prefixes.Add(url);
		_listener.Start();
		Task.Run(Serve);
	}

	public static int FreePort()
	{
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	/// <summary>
	/// Answers one request at a time while the listener runs, logging each path under the lock and
	/// serving the file or a 404.
	/// </summary>
	async Task Serve()
	{
		while (_listener.IsListening)
		{
			HttpListenerContext ctx = await _listener.GetContextAsync();
			// AbsolutePath leaves out the query, so URLs with ?version= or ?_retry_times= still
			// find their file.
			string path = ctx.Request.Url.AbsolutePath.TrimStart('/');
			lock (requests)
				requests.Add(path);
			byte[] data;
			if (files.TryGetValue(path, out data))
				ctx.Response.OutputStream.Write(data);
			else
				ctx.Response.StatusCode = 404;
			ctx.Response.Close();
		}
	}

	public void Dispose()
	{
		_listener.Close();
	}
}
