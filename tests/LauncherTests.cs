using System;
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

// Jobs 1 to 6: the launcher, started from Main as the player builds the start scene.
public class LauncherTests : Scene
{
	/// <summary>
	/// Each test instance gets its own folder for served files; Dispose deletes it after the base
	/// cleanup.
	/// </summary>
	string res_path = Directory.CreateTempSubdirectory().FullName;

	/// <summary>
	/// Adds Config, then SdkConector with the list URL, then Main with an empty GUISkin, and
	/// returns the object so a test can reach its components.
	/// </summary>
	GameObject StartMain(string list_url)
	{
		GameObject go = Add("Main");
		go.AddComponent<Config>();
		go.AddComponent<SdkConector>().url = list_url;
		go.AddComponent<Main>().skin = new GUISkin();
		return go;
	}

	// Writes a served file under res_path and gives its file:// URL.
	string Res(string rel_path, string text)
	{
		string path = Path.Combine(res_path, rel_path);
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllText(path, text);
		return new Uri(path).AbsoluteUri;
	}

	string Platform(string name, string oldest_version)
	{
		// res_url is res_path as a file URL with a trailing slash, so module paths resolve inside
		// res_path; default_version uses the key=value form that ConvertVersion reads.
		return "{\"name\": \"" + name + "\", \"res_url\": \"" + new Uri(res_path).AbsoluteUri + "/\", \"oldest_version\": \"" + oldest_version + "\", \"default_version\": \"android=1.0\"}";
	}

	public override void Dispose()
	{
		base.Dispose();
		Directory.Delete(res_path, true);
	}

	[Fact]
	public void Launch_ShowsLoadingScreenAndLoadsPrefs()
	{
		// prefs.ini is written before Main starts so its lang_id is picked up during launch.
		File.WriteAllText(Path.Combine(data_path, "prefs.ini"), "lang_id=tw\n");
		GameObject go = StartMain("file:///nowhere/list.json");
		go.GetComponent<Config>().www_log_enable = true;
		Engine.Frame(0.02f);

		Assert.Contains("<texture bg_loading>", Engine.screen);
		Assert.Contains("适度游戏益脑，沉迷游戏伤身。", Engine.screen);
		Assert.Contains("beldarex3-v1.15.2.1106", Engine.screen);
		Assert.Equal("tw", MyPlayerPrefs.GetString("lang_id", null));
		Assert.True(WWWLoader.EnableLog);
		// EnableLog is static, so it is reset here to keep later tests from logging.
		WWWLoader.EnableLog = false;
	}

	[Fact]
	public void OnePlatform_StartsModuleThenReadsItFromCache()
	{
		// The GameBase.dll from the test's own output folder is served so a real module can start
		// BaseMain.
		byte[] dll = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "GameBase.dll"));
		using Loopback server = new Loopback();
		// res_url is the server root, so version.txt and the plugin are fetched from it; version 3
		// gives the http name GameBase.dll.3.VERSION.
		server.files["list"] = Encoding.UTF8.GetBytes("[{\"name\": \"one\", \"res_url\": \"" + server.url + "\", \"oldest_version\": \"1.15\", \"default_version\": \"1.15\"}]");
		server.files["share_assetbundles/android/version.txt"] = Encoding.UTF8.GetBytes("GameBase.dll=3\n");
		server.files["share_assetbundles/android/share_data/plugins/GameBase.dll.3.VERSION"] = dll;

		StartMain(server.url + "list");
		Assert.True(RunUntil(() => Output.Contains("BaseMain started, platform:one")));
		Assert.Equal(dll, File.ReadAllBytes(Path.Combine(data_path, "GameBase.dll")));
		Assert.Contains("GameBase.dll=3", File.ReadAllText(Path.Combine(data_path, "version.txt")));

		// A second Main with the request log cleared checks the cached path: version 3 is already
		// in the local version.txt, so no .VERSION file may be requested.
		server.requests.Clear();
		StartMain(server.url + "list");
		Assert.True(RunUntil(() => Output.Contains("load local dll")));
		// Splitting on the phrase gives three parts once it has appeared twice, meaning both
		// launches finished.
		Assert.True(RunUntil(() => Output.Split("BaseMain started").Length == 3));
		Assert.DoesNotContain(server.requests, r => r.EndsWith(".VERSION"));
	}

	[Fact]
	public void ListFails_SecondUrlThenReconnectTriesAgain()
	{
		string list_path = Path.Combine(res_path, "list.json");
		// The first URL points nowhere and url2 names a file that does not exist yet, so both fail
		// and the reconnect button stays on screen.
		StartMain("file:///nowhere/list.json").GetComponent<SdkConector>().url2 = new Uri(list_path).AbsoluteUri;
		Engine.Frame(0.02f);
		Assert.Contains("_GetPlatformInfo, url2:", Output);
		Assert.Contains(LocalLang.stat_get_platform_info_failed + " Couldn't open file", App.DefaultLoadingMessage);
		Assert.Contains("[" + LocalLang.btn_reconect + "]", Engine.screen);

		// An empty list lets the retry read successfully but find no platform, and the reconnect
		// button goes away.
		File.WriteAllText(list_path, "[]");
		Engine.Click(LocalLang.btn_reconect);
		Engine.Frame(0.02f);
		Engine.Frame(0.02f);
		Assert.Equal("no platform valid!", App.DefaultLoadingMessage);
		Assert.DoesNotContain(LocalLang.btn_reconect, Engine.screen);
	}

	[Fact]
	public void SeveralPlatforms_ChoiceEntersPlatformAndKeepsLanguage()
	{
		// Two platforms make the launcher show a chooser; oldest_version 9.0 makes entering either
		// fail against the local 1.15.2.1106.
		StartMain(Res("list.json", "[" + Platform("a", "9.0") + ", " + Platform("b", "9.0") + "]"));
		Assert.True(RunUntil(() => Engine.screen.Contains("[b]")));
		Assert.Contains("[x] 高画质", Engine.screen);
		Assert.Contains("[ ] 繁体", Engine.screen);

		// The language toggle is clicked before the platform; prefs.ini must still hold lang_id=tw
		// after entering b.
		Engine.Click("繁体");
		Engine.Frame(0.02f);
		Engine.Click("b");
		Engine.Frame(0.02f);
		Engine.Frame(0.02f);
		Engine.Frame(0.02f);
		Assert.Equal("b", MM.game_loader.model.platform.name);
		Assert.Equal("版本不兼容, 本地:1.15.2.1106, 遠程:9.0.0.0", App.DefaultLoadingMessage);
		Assert.Contains("lang_id=tw", File.ReadAllText(Path.Combine(data_path, "prefs.ini")));
	}

	[Fact]
	public void EnterPlatform_OlderLocalVersionStopsBeforeModule()
	{
		// config.txt in the working folder overrides res_url; finally deletes it so no other test
		// reads it.
		File.WriteAllText("config.txt", "res_url=" + new Uri(res_path).AbsoluteUri + "/over/\n");
		try
		{
			// oldest_version 1.16.0 is above the local 1.15, so one frame reaches the
			// incompatibility message without loading an assembly, while report_url still reaches
			// crash reporting.
			StartMain(Res("list.json", "[{\"name\": \"one\", \"res_url\": \"file:///x/\", \"oldest_version\": \"1.16.0\", \"default_version\": \"1.16\", \"report_url\": \"http://reports/\"}]"));
			Engine.Frame(0.02f);
		}
		finally
		{
			File.Delete("config.txt");
		}
		Assert.Equal(new Uri(res_path).AbsoluteUri + "/over/", Config.res_url);
		Assert.Contains("InitCrashReport, url:http://reports/", Output);
		Assert.Equal("版本不兼容, 本地:1.15.2.1106, 远程:1.16.0.0", App.DefaultLoadingMessage);
		Assert.DoesNotContain("load assembly", Output);
	}

	[Fact]
	public void Module_FileThatIsNoModuleResetsVersion()
	{
		// Version 4 makes the launcher download a plain-text file as the module; when BaseMain
		// cannot be found, the local GameBase.dll version is written back as 0.
		Res("share_assetbundles/android/version.txt", "GameBase.dll=4");
		Res("share_assetbundles/android/share_data/plugins/GameBase.dll", "not a module");
		StartMain(Res("list.json", "[" + Platform("a", "1.0") + "]"));
		Assert.True(RunUntil(() => App.DefaultLoadingMessage == "Cant load type:BaseMain"));
		Assert.Contains("GameBase.dll=0", File.ReadAllText(Path.Combine(data_path, "version.txt")));
	}

	[Fact]
	public void Module_FailedDownloadShowsReconnect()
	{
		// No GameBase.dll exists under res_path, so the download fails; after the remote version
		// is bumped to 5, the retry fails the same way.
		Res("share_assetbundles/android/version.txt", "GameBase.dll=4");
		StartMain(Res("list.json", "[" + Platform("a", "1.0") + "]"));
		Assert.True(RunUntil(() => App.DefaultLoadingMessage == "load www failed:GameBase.dll"));
		Assert.Contains("[" + LocalLang.btn_reconect + "]", Engine.screen);
		Res("share_assetbundles/android/version.txt", "GameBase.dll=5");
		Engine.Click(LocalLang.btn_reconect);
		Assert.True(RunUntil(() => App.DefaultLoadingMessage == "load www failed:GameBase.dll"));
	}

	[Fact]
	public void EngineEvents_ReachSubscribersAndHandlerErrorsAreHandled()
	{
		GameObject go = StartMain("file:///nowhere/list.json");
		Engine.Frame(0.02f);
		// The count is read after the first frame, so the two later frames must add exactly two.
		int fixed_count = App.FixedUpdateCount;
		bool focus = false;
		// A throwing LateUpdate subscriber must be caught and logged with an Error: prefix rather
		// than stopping the frames.
		Action fail = () => { throw new InvalidOperationException("boom"); };
		Action<bool> on_focus = flag => focus = flag;
		App.LateUpdateEvent += fail;
		App.OnApplicationFocusEvent += on_focus;
		try
		{
			MyPlayerPrefs.SetInt("x", 7);
			Engine.Frame(0.02f);
			Engine.Frame(0.02f);
			go.SendMessage("OnApplicationFocus", true);
		}
		finally
		{
			// Handlers come off in finally so a failing assertion never leaves them on App's
			// static events.
			App.LateUpdateEvent -= fail;
			App.OnApplicationFocusEvent -= on_focus;
		}
		Assert.Equal(fixed_count + 2, App.FixedUpdateCount);
		Assert.Contains("Error: System.InvalidOperationException: boom", Output);
		Assert.Contains("x=7", File.ReadAllText(Path.Combine(data_path, "prefs.ini")));
		Assert.True(focus);
	}
}
