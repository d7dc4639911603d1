/*
 * Checks that Config writes its settings through MyPlayerPrefs into prefs.ini and reads them back,
 * that MyPlayerPrefs saves only after a change and skips values it cannot parse, and that every
 * easing curve runs from its start value to start plus change over its duration. Each prefs test
 * loads from its own data folder first, since MyPlayerPrefs is static.
 */
using System.IO;
using easing;
using UnityEngine;
using Xunit;

// Job 7: settings in prefs.ini; job 10: easing curves.
public class SettingsTests : Scene
{
	[Fact]
	public void Config_SavedValuesLoadBackAndStartupParamsSetStatics()
	{
		string path = Path.Combine(data_path, "prefs.ini");
		MyPlayerPrefs.Load(path);
		Config config = Add("config").AddComponent<Config>();
		config.LoadConfig();
		config.show_fps = true;
		config.music_enable = false;
		config.tex_quality2 = 2;
		// The frame rate is saved as 45 and then changed to 30, so reading 45 back shows
		// LoadConfig restores it.
		Application.targetFrameRate = 45;
		config.SaveConfig();

		MyPlayerPrefs.Load(path);
		Application.targetFrameRate = 30;
		Config loaded = Add("loaded").AddComponent<Config>();
		loaded.LoadConfig();
		Assert.True(loaded.show_fps);
		Assert.False(loaded.music_enable);
		Assert.Equal(2, loaded.tex_quality2);
		Assert.Equal(45, Application.targetFrameRate);

		// Startup parameters are key = value lines with spaces trimmed and # comments skipped.
		Config.ParseStartupParams("# local\nres_url = http://res.example/\n");
		Assert.Equal("http://res.example/", Config.res_url);
	}

	[Fact]
	public void MyPlayerPrefs_KeepsEachKindAndSavesOnlyWhenChanged()
	{
		string path = Path.Combine(data_path, "prefs.ini");
		MyPlayerPrefs.Load(path);
		Add("config").AddComponent<Config>().SaveConfig();
		MyPlayerPrefs.CheckSave();
		// Saving a default Config into empty prefs changes nothing, so CheckSave writes no file.
		Assert.False(File.Exists(path));

		MyPlayerPrefs.SetFloat("volume", 0.5f);
		MyPlayerPrefs.SetString("server", "a=b");
		MyPlayerPrefs.SetInt("level", 3);
		MyPlayerPrefs.CheckSave();
		File.AppendAllText(path, "bad=x\n");
		MyPlayerPrefs.Load(path);
		Assert.Equal(0.5f, MyPlayerPrefs.GetFloat("volume", 0));
		Assert.Equal("a=b", MyPlayerPrefs.GetString("server", null));
		Assert.Equal(3, MyPlayerPrefs.GetInt("level", 0));
		// x does not parse as an int, so the default 9 is returned.
		Assert.Equal(9, MyPlayerPrefs.GetInt("bad", 9));
		Assert.True(MyPlayerPrefs.GetBoolean("missing", true));
	}

	[Fact]
	public void EaseUtils_EveryCurveRunsFromStartToEndAndEnumsPickTheirCell()
	{
		foreach (EaseType type in System.Enum.GetValues<EaseType>())
		{
			foreach (InOutType dir in System.Enum.GetValues<InOutType>())
			{
				EaseFunc f = EaseUtils.GetEaseFunc(type, dir);
				// Arguments read as time, start, change and duration: at t=0 every curve gives 2,
				// at t=4 it gives 2+3.
				Assert.Equal(2f, f(0, 2, 3, 4), 4);
				Assert.Equal(5f, f(4, 2, 3, 4), 4);
			}
		}
		Assert.Equal(0.125f, EaseUtils.GetEaseFunc(EaseType.Cubic, InOutType.In)(0.5f, 0, 1, 1), 5);
		Assert.Equal(0.75f, EaseUtils.GetEaseFunc(EaseType.Quad, InOutType.Out)(0.5f, 0, 1, 1), 5);
		// 0.5 cubed is 0.125; quad out gives 0.5×1.5 = 0.75; in the first half the strong InOut
		// curve gives 0.5×0.5^5 = 0.015625.
		Assert.Equal(0.015625f, EaseUtils.GetEaseFunc(EaseType.Strong, InOutType.InOut)(0.25f, 0, 1, 1), 5);

		EaseFunc cubic = EaseUtils.GetEaseFunc(EaseType.Cubic, InOutType.In);
		// GetRate passes time over duration through the curve, so 1/2 cubed is 0.125; time past
		// the duration and a zero duration give 1, and a null curve leaves the plain ratio 0.25.
		Assert.Equal(0.125f, EaseUtils.GetRate(1, 2, cubic), 5);
		Assert.Equal(1f, EaseUtils.GetRate(3, 2, cubic));
		Assert.Equal(1f, EaseUtils.GetRate(0, 0, cubic));
		Assert.Equal(0.25f, EaseUtils.GetRate(0.5f, 2, null));
	}
}
