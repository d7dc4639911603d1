/*
 * Boots the game by fetching a JSON list of platform entries from the SDK's URL, letting the
 * player pick one when several come back, then loading GameBase.dll from cache or network and
 * starting its BaseMain type. StartGame launches _GetPlatformInfo on App.main, which chains into
 * _SelectPlatform or _EnterPlatform, and _SelectPlatform also ends in _EnterPlatform. Each failure
 * path sets the loading message, and download or parse failures also pass StartGame to
 * AppLoader.ShowLoadError so the whole sequence can restart from the top.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Reflection;
using System.IO;

public class GameLoaderControl
{
	public GameLoaderModel model = new GameLoaderModel();

	public GameLoaderControl()
	{
	}

	/// <summary>
	/// Also used as the retry callback for ShowLoadError, so calling it again restarts from the
	/// platform info request.
	/// </summary>
	public void StartGame()
	{
		App.main.StartCoroutine(_GetPlatformInfo());
	}

	private void SetLoadingStatus(string msg)
	{
		App.DefaultLoadingMessage = msg;
	}

	private IEnumerator _GetPlatformInfo()
	{
		SetLoadingStatus(LocalLang.stat_get_platform_info);

		// For a fixed set of ly_name values the SDK login is started before the platform request;
		// nothing here waits on its result.
		if(App.sdk.IsSupported && (
			BuilderConfig.ly_name == "downjoy" ||
			BuilderConfig.ly_name == "qitian" ||
			BuilderConfig.ly_name == "anzhi" ||
			BuilderConfig.ly_name == "kl2" ||
			BuilderConfig.ly_name == "kl3" ||
			BuilderConfig.ly_name == "kl4" ||
			BuilderConfig.ly_name == "kl5" ||
			BuilderConfig.ly_name == "baiduDK" ||
			BuilderConfig.ly_name == "wxwztw" ||
			BuilderConfig.ly_name == "qitian2" ||
			BuilderConfig.ly_name == "qitian3"))
		{
			App.sdk.NdLogin();
		}

		// The ewan, ewan2 and ewan3 builds all run the same init.
		if (App.sdk.IsSupported && BuilderConfig.ly_name == "ewan")
		{
			PluginUtils.InitEwan();
		}
		if (App.sdk.IsSupported && BuilderConfig.ly_name == "ewan2")
		{
			PluginUtils.InitEwan();
		}
		if (App.sdk.IsSupported && BuilderConfig.ly_name == "ewan3")
		{
			PluginUtils.InitEwan();
		}

		PlatformSimpleInfo sinfo = App.sdk.GetPlatformInfo();
		Log.LogGameState("_GetPlatformInfo, url:" + sinfo.url);
		WWWLoader loader = new WWWLoader(FillUrlParams(sinfo.url));
		// With a backup url2 present, the first loader's MaxRetry is set to 1 so that a failure
		// moves on to url2.
		if (! string.IsNullOrEmpty(sinfo.url2))
		{
			loader.MaxRetry = 1;
		}
		while (! loader.IsDone)
		{
			yield return null;
		}
		// The second loader replaces the first, so the HasError check below reflects whichever
		// request ran last.
		if (loader.HasError && !string.IsNullOrEmpty(sinfo.url2))
		{
			Log.LogGameState("_GetPlatformInfo, url2:" + sinfo.url2);
			loader = new WWWLoader(FillUrlParams(sinfo.url2));
			while (! loader.IsDone)
			{
				yield return null;
			}
		}


		if (loader.HasError)
		{
			SetLoadingStatus(LocalLang.stat_get_platform_info_failed + " " + loader.Error);
			AppLoader.ShowLoadError(StartGame);
			yield break;
		}

		List<PlatformInfo> list = new List<PlatformInfo>();
		// The response must decode to a JSON array; anything else gives null here and ends in
		// ShowLoadError.
		ArrayList arr = MiniJSON.JsonDecode(loader.Text) as ArrayList;
		loader.Dispose();
		if (arr == null)
		{
			SetLoadingStatus(LocalLang.stat_get_platform_info_failed);
			AppLoader.ShowLoadError(StartGame);
			yield break;
		}
		// Each element is cast to Hashtable, its fields are copied onto PlatformInfo by name, and
		// both version strings are normalized with ConvertVersion.
		foreach (Hashtable ht in arr)
		{
			PlatformInfo info = new PlatformInfo();
			ReflectionUtils.FromHashtable(ht, info);
			info.oldest_version = VersionConfigUtils.ConvertVersion(info.oldest_version);
			info.default_version = VersionConfigUtils.ConvertVersion(info.default_version);
			list.Add(info);
		}

		// Zero entries stop with a message and no retry offer; a single entry skips the selection
		// screen.
		if (list.Count == 0)
		{
			SetLoadingStatus("no platform valid!");
		}
		else if (list.Count == 1)
		{
			App.main.StartCoroutine(_EnterPlatform(list[0]));
		}
		else
		{
			App.main.StartCoroutine(_SelectPlatform(list));
		}
	}

	/// <summary>
	/// Appends build info as query parameters, choosing the separator by whether a query already
	/// exists: "list" becomes "list?os_name=..&amp;ly_name=..&amp;version=..", while "list?a=1"
	/// gets "&amp;os_name=.." appended instead.
	/// </summary>
	private static string FillUrlParams(string url)
	{
		var args = string.Format("os_name={0}&ly_name={1}&version={2}"
			, BuilderConfig.os_name, BuilderConfig.ly_name, BuilderConfig.local_version);
		string sep = url.IndexOf("?") < 0 ? "?" : "&";
		string url2 = url + sep + args;
		Log.LogGameState("FillUrlParams, url2:{0}", url2);
		return url2;
	}

	private IEnumerator _SelectPlatform(List<PlatformInfo> list)
	{
		Log.LogGameState("_SelectPlatform, count:{0}", list.Count);
		SetLoadingStatus(LocalLang.stat_select_platform);

		PlatformInfo sel = null;
		int length = list.Count;
		// Buttons form a centred column: with three platforms and a scale factor of 1, btn_add is
		// 60, so the column is 180 high at y = (Screen.height - 180) / 2.
		int btn_width = GUIScale.Scale(200);
		int btn_height = GUIScale.Scale(50);
		int btn_gap = GUIScale.Scale(10);
		int btn_add = btn_height + btn_gap;
		Rect btn_list_rc = new Rect(0, 0, btn_width, btn_add * length);
		btn_list_rc.x = (Screen.width - btn_list_rc.width) / 2;
		btn_list_rc.y = (Screen.height - btn_list_rc.height) / 2;

		// The toggle row holds four slots of width plus gap (130 each at scale 1, 520 total),
		// centred and placed directly under the button column.
		int tgl_width = GUIScale.Scale(120);
		int tgl_height = GUIScale.Scale(30);
		int tgl_gap = GUIScale.Scale(10);
		int tgl_add = tgl_width + tgl_gap;
		Rect tgl_list_rc = new Rect(0, 0, tgl_add * 4, tgl_height);
		tgl_list_rc.x = (Screen.width - tgl_list_rc.width) / 2;
		tgl_list_rc.y = btn_list_rc.yMax;

		// Runs on every OnGUIEvent2 call; a button click stores sel, which the wait loop below
		// polls. A checked toggle keeps rewriting its own value, so each pair of toggles acts like
		// radio buttons.
		Action draw_fn = delegate() {
			Rect btn_rc = new Rect(btn_list_rc.x, btn_list_rc.y, btn_width, btn_height);
			for (int i = 0; i < length; ++i)
			{
				PlatformInfo pi = list[i];
				if (GUI.Button(btn_rc, pi.name))
				{
					sel = pi;
					break;
				}
				btn_rc.y += btn_add;
			}

			Rect tgl_rc = new Rect(tgl_list_rc.x, tgl_list_rc.y, tgl_width, tgl_height);
			if (GUI.Toggle(tgl_rc, App.config.tex_quality2 == 1, "高画质"))
			{
				App.config.tex_quality2 = 1;
			}
			tgl_rc.x += tgl_add;
			if (GUI.Toggle(tgl_rc, App.config.tex_quality2 == 2, "低画质"))
			{
				App.config.tex_quality2 = 2;
			}
			tgl_rc.x += tgl_add;
			if (GUI.Toggle(tgl_rc, BuilderConfig.lang_id == "cn", "简体"))
			{
				BuilderConfig.lang_id = "cn";
			}
			tgl_rc.x += tgl_add;
			if (GUI.Toggle(tgl_rc, BuilderConfig.lang_id == "tw", "繁体"))
			{
				BuilderConfig.lang_id = "tw";
			}
			tgl_rc.x += tgl_add;
		};

		// The saved language is applied before drawing so the toggles show it, and the choice is
		// written back only after a platform is picked.
		BuilderConfig.lang_id = MyPlayerPrefs.GetString("lang_id", BuilderConfig.lang_id);
		App.OnGUIEvent2 += draw_fn;
		while (sel == null)
		{
			yield return null;
		}
		// The handler is removed before moving on so the selection UI stops drawing.
		App.OnGUIEvent2 -= draw_fn;
		MyPlayerPrefs.SetString("lang_id", BuilderConfig.lang_id);
		App.main.StartCoroutine(_EnterPlatform(sel));
	}

	private IEnumerator _EnterPlatform(PlatformInfo pi)
	{
		Log.LogGameState("_EnterPlatform");
		SetLoadingStatus(LocalLang.stat_load_gamebase);

		model.platform = pi;
		Config.res_url = pi.res_url;
		AppLoader.LoadLocalConfig();

		if (! string.IsNullOrEmpty(pi.report_url))
		{
			PluginUtils.InitCrashReport(pi.report_url);
		}

		VersionNum local_ver = new VersionNum(BuilderConfig.local_version);
		VersionNum remote_ver = new VersionNum(pi.oldest_version);
		Log.LogGameState("Check version, local:{0}, remote:{1}", local_ver, remote_ver);
		// A local build that IsMajorMinorLess than the platform's oldest_version stops here with a
		// message and no retry.
		if (local_ver.IsMajorMinorLess(remote_ver))
		{
			SetLoadingStatus(string.Format(LocalLang.err_version_imcompare, local_ver, remote_ver));
			yield break;
		}

		string local_path = Application.persistentDataPath;

		// The local version.txt in persistentDataPath records which version of each cached file is
		// on disk; the remote one lists current versions, and both are stored on AppLoader.
		LocalIniFile local_vi = AppLoader.local_version_info = new LocalIniFile();
		string local_fname = Path.Combine(local_path, "version.txt");
		Log.LogGameState("load local version:{0}", local_fname);
		local_vi.Load(local_fname);

		string remote_path = Config.ShareAssetbundlesUrl;
		RemoteIniFile remote_vi = AppLoader.remote_version_info = new RemoteIniFile();
		string remote_url = WWWLoader.GetVersionedUrl(remote_path, "version.txt");
		Log.LogGameState("load remote version:{0}", remote_url);
		yield return App.main.StartCoroutine(remote_vi.Load(remote_url));
		if (remote_vi.HasError)
		{
			SetLoadingStatus("load version failed: " + remote_vi.Error);
			AppLoader.ShowLoadError(StartGame);
			yield break;
		}

		string base_type_name = "BaseMain";
		string dll_name = "GameBase.dll";
		Type base_type = null;
		byte[] bytes = null;
		Log.LogGameState("use www dll: {0}", dll_name);
		string remote_version_num = remote_vi.GetValue(dll_name);
		string local_version_num = local_vi.GetValue(dll_name);
		string local_dll_fname = Path.Combine(local_path, dll_name);
		// The cached DLL is reused only if the file exists and its recorded version is non-null
		// and equal to the remote one; otherwise it is downloaded, written over the cache, and the
		// new version recorded.
		if (File.Exists(local_dll_fname)
			&& local_version_num != null
			&& local_version_num == remote_version_num)
		{
			Log.LogGameState("load local dll:{0}", local_dll_fname);
			bytes = File.ReadAllBytes(local_dll_fname);
		}
		else
		{
			string rel_pathname = "share_data/plugins/" + dll_name;
			string url = WWWLoader.GetVersionedUrl(remote_path, rel_pathname, remote_version_num);
			WWWLoader www = new WWWLoader(url);
			Log.LogGameState("load remote dll:{0}", url);
			while (! www.IsDone)
			{
				yield return null;
			}
			if (www.HasError)
			{
				SetLoadingStatus("load www failed:" + dll_name);
				AppLoader.ShowLoadError(StartGame);
				yield break;
			}
			bytes = www.Bytes;
			www.Dispose();
			Log.LogGameState("save lcoal dll");
			File.WriteAllBytes(local_dll_fname, bytes);
			local_vi.SetValue(dll_name, remote_version_num, true);
		}

		Assembly asm = null;
		try
		{
			Log.LogGameState("load assembly");
			asm = Assembly.Load(bytes);
			base_type = asm.GetType(base_type_name);
		}
		catch (Exception e)
		{
			SetLoadingStatus("load assembly failed:" + e.Message);
		}

		// Setting the recorded version to "0" makes the cache mismatch the remote version next
		// run, forcing a fresh download unless the remote version is also "0".
		if (base_type == null)
		{
			local_vi.SetValue(dll_name, "0", true);
			SetLoadingStatus("Cant load type:" + base_type_name);
			yield break;
		}
			
		SetLoadingStatus(LocalLang.stat_run_gamebase);
		Log.LogGameState("start gamebase");
		// The type must implement IGamePlugin and have a parameterless constructor; Start hands
		// control over to the loaded code.
		IGamePlugin gamebase = Activator.CreateInstance(base_type) as IGamePlugin;
		gamebase.Start();
	}
}
