/*
 * Exercises helpers directly, without a launcher: version numbers and their comparisons, per-id
 * version config lines, merged remote and local version lists, WWWLoader against a Loopback
 * server, a refused port and a silent socket, reflection field copying, a stable insertion sort, a
 * capped list and the builder's name strings. Run pumps coroutines and Wait polls loaders, both
 * sleeping 5 ms between checks so asynchronous loads get time to complete.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

// Jobs 8, 9 and 11: version files, downloads and helpers.
public class LibraryTests : Scene
{
	/// <summary>
	/// Calls MoveNext until the coroutine ends and ignores whatever it yields, so waits inside it
	/// become polling.
	/// </summary>
	static void Run(IEnumerator routine)
	{
		while (routine.MoveNext())
			Thread.Sleep(5);
	}

	/// <summary>
	/// Polls IsDone with no time limit, so a loader that never finishes hangs the test.
	/// </summary>
	static WWWLoader Wait(WWWLoader loader)
	{
		while (!loader.IsDone)
			Thread.Sleep(5);
		return loader;
	}

	[Fact]
	public void VersionNum_ParsesPartsAndComparesThem()
	{
		// Missing parts read as zero, so 1.15 becomes 1.15.0.0.
		Assert.Equal("1.15.0.0", new VersionNum("1.15").ToString());
		Assert.Equal("2.0.7.0", new VersionNum("2.0.7").ToString());
		VersionNum v = new VersionNum("1.15.2.1106");
		Assert.Equal("1.15.2.1106", v.ToString());

		// Only the first two parts count: against 1.16 and 2.0 it is less, against 1.15.9 equal,
		// against 0.99 greater.
		Assert.True(v.IsMajorMinorLess(new VersionNum("1.16")));
		Assert.True(v.IsMajorMinorLess(new VersionNum("2.0")));
		Assert.False(v.IsMajorMinorLess(new VersionNum("1.15.9")));
		Assert.False(v.IsMajorMinorLess(new VersionNum("0.99")));
		Assert.True(v.IsMajorMinorEqual(new VersionNum("1.15.9")));
		Assert.False(v.IsMajorMinorEqual(new VersionNum("1.14.2")));
		// 2 is below 3 in the third part; 1.15.2.2000 shares revision 2, so the larger fourth part
		// does not make it less.
		Assert.True(v.IsRevisionLess(new VersionNum("1.15.3")));
		Assert.False(v.IsRevisionLess(new VersionNum("1.15.2.2000")));
	}

	[Fact]
	public void VersionConfigUtils_ConvertsAndPicksTheLineForAnId()
	{
		Assert.Equal("1.2.3", VersionConfigUtils.ConvertVersion("1.2.3"));
		// In the key=value form the beldarex3-android entry wins over android; with no such entry
		// android is used.
		Assert.Equal("1.3", VersionConfigUtils.ConvertVersion("path=p&android=1.1&beldarex3-android=1.3"));
		Assert.Equal("1.1", VersionConfigUtils.ConvertVersion("path=p&android=1.1&other-android=1.3"));

		// Comments, a line without a colon and a line with an empty id are skipped; 150 falls in
		// 100-199, 205 matches exactly, and 300 falls back to default.
		string txt = "# comment\nbad line\n:x\ndefault:dpath,1.0\n100-199:rpath,1.5\n205:path=spath&android=1.6\n";
		string ver, path;
		Assert.True(VersionConfigUtils.ParseConfig(150, txt, out ver, out path));
		Assert.Equal(("1.5", "rpath"), (ver, path));
		Assert.True(VersionConfigUtils.ParseConfig(205, txt, out ver, out path));
		Assert.Equal(("1.6", "spath"), (ver, path));
		Assert.True(VersionConfigUtils.ParseConfig(300, txt, out ver, out path));
		Assert.Equal(("1.0", "dpath"), (ver, path));
		// With no default line, an unmatched id returns false.
		Assert.False(VersionConfigUtils.ParseConfig(300, "100-199:rpath,1.5", out ver, out path));
	}

	[Fact]
	public void VersionSync_MergesRemoteListsAndSavesLocalVersion()
	{
		File.WriteAllText(Path.Combine(data_path, "a.txt"), "x=1\n");
		File.WriteAllText(Path.Combine(data_path, "b.txt"), "x=2\n");
		string local = Path.Combine(data_path, "local.txt");
		VersionSync sync = new VersionSync();
		// Each list's keys get its prefix, so key x from both files stays apart as a/x and b/x.
		Run(sync.LoadRemote(new Uri(Path.Combine(data_path, "a.txt")).AbsoluteUri, "a/"));
		Run(sync.LoadRemote(new Uri(Path.Combine(data_path, "b.txt")).AbsoluteUri, "b/"));
		Assert.Equal("1", sync.GetRemoteVersion("a/x"));
		Assert.Equal("2", sync.GetRemoteVersion("b/x"));
		Assert.False(sync.HasError);

		// local.txt does not exist yet, so loading it gives an empty list.
		sync.LoadLocal(local);
		Assert.Null(sync.GetLocalVersion("a/x"));
		// The value reaches disk, as a fresh VersionSync reading the same file shows.
		sync.SetLocalVersion("a/x", "1");
		VersionSync again = new VersionSync();
		again.LoadLocal(local);
		Assert.Equal("1", again.GetLocalVersion("a/x"));

		// A missing remote file sets HasError even on an instance that already holds local data.
		Run(again.LoadRemote(new Uri(Path.Combine(data_path, "none.txt")).AbsoluteUri, "c/"));
		Assert.True(again.HasError);
	}

	[Fact]
	public void WWWLoader_ReadsServedFileIntoIniFiles()
	{
		using Loopback server = new Loopback();
		server.files["v.txt"] = Encoding.UTF8.GetBytes("GameBase.dll = 3\n");
		WWWLoader loader = Wait(new WWWLoader(server.url + "v.txt", 100, true));
		Assert.False(loader.HasError);
		// Once done without error, GetLoaded returns the 100 passed to the constructor.
		Assert.Equal(100f, loader.GetLoaded());

		RemoteIniFile remote = new RemoteIniFile();
		Run(remote.Load(server.url + "v.txt"));
		// Spaces around '=' are trimmed, so the key GameBase.dll reads 3.
		Assert.Equal("3", remote.GetValue("GameBase.dll"));

		string path = Path.Combine(data_path, "version.txt");
		LocalIniFile local = new LocalIniFile();
		local.Load(path);
		Assert.Null(local.GetValue("GameBase.dll"));
		// With true the value is saved at once, which the second LocalIniFile confirms by reading
		// the file.
		local.SetValue("GameBase.dll", remote.GetValue("GameBase.dll"), true);
		LocalIniFile again = new LocalIniFile();
		again.Load(path);
		Assert.Equal("3", again.GetValue("GameBase.dll"));
	}

	[Fact]
	public void WWWLoader_NotFoundErrsAtOnceButRefusedConnectionIsRetried()
	{
		using Loopback server = new Loopback();
		WWWLoader missing = Wait(new WWWLoader(server.url + "none.txt"));
		Assert.Equal("404 Not Found", missing.Error);
		// A 404 is not retried: the server logs one request and the error is the status line.
		Assert.Single(server.requests);

		RemoteIniFile remote = new RemoteIniFile();
		Run(remote.Load(server.url + "none.txt"));
		Assert.True(remote.HasError);
		Assert.Equal("404 Not Found", remote.Error);

		// FreePort returns a port with nothing listening, so every attempt is refused; with
		// MaxRetry 3 the final URL carries _retry_times=3 as a query.
		string refused = "http://127.0.0.1:" + Loopback.FreePort() + "/v.txt";
		WWWLoader loader = new WWWLoader(refused, 0, false);
		loader.MaxRetry = 3;
		loader.StartLoad();
		Wait(loader);
		Assert.True(loader.HasError);
		Assert.Equal(refused + "?_retry_times=3", loader.Url);
	}

	[Fact]
	public void WWWLoader_StalledLoadTimesOut()
	{
		// The listener accepts connections but never answers, so the request stays pending.
		System.Net.Sockets.TcpListener silent = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
		silent.Start();
		try
		{
			WWWLoader loader = new WWWLoader("http://127.0.0.1:" + ((System.Net.IPEndPoint)silent.LocalEndpoint).Port + "/v.txt");
			loader.MaxRetry = 1;
			// Frame time drives the timeout: 5 seconds is too little and 5 plus 6 is enough, so
			// the limit lies between 5 and 11 seconds.
			Engine.Frame(5);
			Assert.False(loader.IsDone);
			Engine.Frame(6);
			Assert.True(loader.IsDone);
			Assert.Equal("time out", loader.Error);
		}
		finally
		{
			silent.Stop();
		}
	}

	[Fact]
	public void WWWLoader_VersionedUrlsForHttpAndOtherBases()
	{
		// For http bases a given version goes into the file name with a .VERSION suffix and a
		// missing one becomes a version query; file bases keep the plain name either way.
		Assert.Equal("http://h/p/a.txt.7.VERSION", WWWLoader.GetVersionedUrl("http://h/p/", "a.txt", "7"));
		Assert.Equal("file:///p/a.txt", WWWLoader.GetVersionedUrl("file:///p/", "a.txt", "7"));
		Assert.StartsWith("http://h/p/a.txt?version=", WWWLoader.GetVersionedUrl("http://h/p/", "a.txt"));
		Assert.Equal("file:///p/a.txt", WWWLoader.GetVersionedUrl("file:///p/", "a.txt"));
	}

	class Base { public int a; }

	class Derived : Base { public string s; public int[] arr; }

	[Fact]
	public void ReflectionUtils_CopiesComparesAndSortsFields()
	{
		Derived d = new Derived();
		// The double 3.0 goes into the int field and the unknown key is ignored.
		ReflectionUtils.FromHashtable(new Hashtable { { "a", 3.0 }, { "s", "x" }, { "unknown", 1 } }, d);
		Assert.Equal((3, "x"), (d.a, d.s));

		Derived copy = new Derived { arr = new[] { 1 } };
		ReflectionUtils.SimpleCopy(d, copy);
		Assert.Equal((3, "x"), (copy.a, copy.s));
		Assert.True(ReflectionUtils.IsSimpleEqual(d, copy));
		copy.s = null;
		// Clearing s breaks equality, and a Base with the same a is not equal to a Derived.
		Assert.False(ReflectionUtils.IsSimpleEqual(d, copy));
		Assert.False(ReflectionUtils.IsSimpleEqual(new Base { a = 3 }, d));

		ReflectionUtils.setField(copy, typeof(Derived), "s", "y");
		Assert.Equal("y", copy.s);
		// The base class's field comes first, then the derived fields in declaration order, not
		// alphabetical order.
		string[] names = ReflectionUtils.GetSortedFields(typeof(Derived)).Cast<System.Reflection.FieldInfo>().Select(f => f.Name).ToArray();
		Assert.Equal(new[] { "a", "s", "arr" }, names);
	}

	[Fact]
	public void SortMaxSizeListAndBuilderNames()
	{
		List<(int, string)> list = new List<(int, string)> { (2, "a"), (1, "b"), (2, "c"), (1, "d") };
		// Items with equal keys keep their input order, so b and d come before a and c.
		SortUtils.InsertionSort(list, (x, y) => x.Item1 - y.Item1);
		Assert.Equal(new[] { "b", "d", "a", "c" }, list.Select(x => x.Item2));

		// Of five added, only the newest three stay while TotalCount counts all five; lowering
		// MaxCount drops the oldest at once.
		MaxSizeList<int> max = new MaxSizeList<int>(3);
		for (int i = 1; i <= 5; i++)
			max.Add(i);
		Assert.Equal(new[] { 3, 4, 5 }, max.List);
		Assert.Equal(5, max.TotalCount);
		max.MaxCount = 2;
		Assert.Equal(new[] { 4, 5 }, max.List);

		Assert.Equal("jdsj-beldarex3-v1.2.apk", BuilderConfig.GetAppBinName("1.2"));
		Assert.Equal("com.seltenor.jdsj2.beldarex3", BuilderConfig.GetAppId());
		Assert.Equal("beldarex3-v1.15.2.1106", BuilderConfig.GetVersionAndLianYun());
	}
}
