/*
 * Config is a MonoBehaviour that holds runtime settings. Static resource URLs are built from
 * res_url. Instance flags and limits are read from MyPlayerPrefs by LoadConfig and written back by
 * SaveConfig, under keys equal to the field names. App.InitEngine fetches this component and
 * copies its log flags. ParseStartupParams can overwrite any public field by name from ini text.
 * SaveConfig does nothing until LoadConfig has run.
 */
using System;

using UnityEngine;
using System.Reflection;

public class Config : MonoBehaviour
{
	/// <summary>
	/// While res_url is null, C# concatenation treats it as empty, so these produce bare relative
	/// paths.
	/// </summary>
	public static string ShareAssetbundlesUrl {
		get {
			return res_url + "share_assetbundles/android/";
		}
	}
	
	public static string PrivateAssetbundlesUrl (string path_name)
	{
		return res_url + path_name + "/android/";
	}
	
	public static string ServerVersionConfigUrl {
		get {
			// The cn language uses the unsuffixed file and other languages add their id, so
			// lang_id tw gives res_url + "version_tw.txt".
			return res_url + "version" + (BuilderConfig.lang_id == "cn" ? "" : "_" + BuilderConfig.lang_id) + ".txt";
		}
	}
	
	/// <summary>
	/// Static, so ParseStartupParams can set it without a Config instance.
	/// </summary>
	public static string res_url = null;
	
	public bool show_fps;
	
	public bool use_fog = true;

	public bool use_crossfade = true;

    public bool use_local_dll_base = true;

    public bool use_local_dll = true;

    public bool show_small_map;

    public bool show_loading;
	
	public bool game_state_log_enable = true;
	
	public bool net_log_enable;
	
	public bool www_log_enable;
	
	public bool autoplay_log_enable;

	public bool guide_log_enable = true;
	
	public bool NeedMouseEnable = true;
	
	public bool ShowMousePosGUI;
	
	public bool show_other_appear = true;
	
	public bool show_other_attack = true;
	
	public bool show_alliance = true;
	
	public bool music_enable = true;
	
	public bool sound_enable = true;
	
	public bool show_shadow = true;
	
	public bool show_ex_effect = true;
	
	public bool show_scene_things = true;
	
	public bool show_move_bar = true;
	
	public bool main_role_fight_back;
	
	public int tex_quality2 = 1;
	
	public int max_3d_model = 30;
	
	/// <summary>
	/// Guards SaveConfig, so a save before LoadConfig cannot overwrite stored preferences with the
	/// inspector defaults.
	/// </summary>
	bool _has_load;
	
	public void LoadConfig ()
	{
		Log.LogGameState("LoadConfig");

        // These log flags are reset before reading, so with no stored value they end up false
        // whatever the inspector set. net_log_enable is not reset, so it keeps its component value
        // as its default.
        game_state_log_enable = false;
        www_log_enable = false;
        autoplay_log_enable = false;
        guide_log_enable = false;
		
		show_fps = 	MyPlayerPrefs.GetBoolean("show_fps", show_fps);
		use_fog = 	MyPlayerPrefs.GetBoolean("use_fog", use_fog);
		
		game_state_log_enable = 	MyPlayerPrefs.GetBoolean("game_state_log_enable", game_state_log_enable);
		net_log_enable = 	MyPlayerPrefs.GetBoolean("net_log_enable", net_log_enable);
		www_log_enable = 	MyPlayerPrefs.GetBoolean("www_log_enable", www_log_enable);
		autoplay_log_enable = 	MyPlayerPrefs.GetBoolean("autoplay_log_enable", autoplay_log_enable);
		guide_log_enable = MyPlayerPrefs.GetBoolean("guide_log_enable", guide_log_enable);
		
		show_other_appear = 	MyPlayerPrefs.GetBoolean("show_other_appear", show_other_appear);
		show_other_attack = 	MyPlayerPrefs.GetBoolean("show_other_attack", show_other_attack);
		show_alliance = 	MyPlayerPrefs.GetBoolean("show_alliance", show_alliance);
		music_enable = 	MyPlayerPrefs.GetBoolean("music_enable", music_enable);
		sound_enable = 	MyPlayerPrefs.GetBoolean("sound_enable", sound_enable);
		show_shadow = 	MyPlayerPrefs.GetBoolean("show_shadow", show_shadow);
		show_ex_effect = 	MyPlayerPrefs.GetBoolean("show_ex_effect", show_ex_effect);
		show_scene_things = 	MyPlayerPrefs.GetBoolean("show_scene_things", show_scene_things);
		show_move_bar = 	MyPlayerPrefs.GetBoolean("show_move_bar", show_move_bar);
		
		tex_quality2 = MyPlayerPrefs.GetInt("tex_quality2", tex_quality2);
		max_3d_model = MyPlayerPrefs.GetInt("max_3d_model", max_3d_model);
		// The frame rate set in InitEngine is only the fallback; a stored target_fps replaces it.
		Application.targetFrameRate = MyPlayerPrefs.GetInt("target_fps", Application.targetFrameRate);
		_has_load = true;
	}
	
	public void SaveConfig ()
	{
		if(!_has_load)
			return;

		Log.LogGameState("SaveConfig");
		
		MyPlayerPrefs.SetBoolean("show_fps", show_fps);
		MyPlayerPrefs.SetBoolean("use_fog", use_fog);
		
		MyPlayerPrefs.SetBoolean("game_state_log_enable", game_state_log_enable);
		MyPlayerPrefs.SetBoolean("net_log_enable", net_log_enable);
		MyPlayerPrefs.SetBoolean("www_log_enable", www_log_enable);
		MyPlayerPrefs.SetBoolean("autoplay_log_enable", autoplay_log_enable);
		MyPlayerPrefs.SetBoolean("guide_log_enable", guide_log_enable);
		
		MyPlayerPrefs.SetBoolean("show_other_appear", show_other_appear);
		MyPlayerPrefs.SetBoolean("show_other_attack", show_other_attack);
		MyPlayerPrefs.SetBoolean("show_alliance", show_alliance);
		MyPlayerPrefs.SetBoolean("music_enable", music_enable);
		MyPlayerPrefs.SetBoolean("sound_enable", sound_enable);
		MyPlayerPrefs.SetBoolean("show_shadow", show_shadow);
		MyPlayerPrefs.SetBoolean("show_ex_effect", show_ex_effect);
		MyPlayerPrefs.SetBoolean("show_scene_things", show_scene_things);
		MyPlayerPrefs.SetBoolean("show_move_bar", show_move_bar);
		
		MyPlayerPrefs.SetInt("tex_quality2", tex_quality2);
		MyPlayerPrefs.SetInt("max_3d_model", max_3d_model);
		MyPlayerPrefs.SetInt("target_fps", Application.targetFrameRate);
		
		// Writes the file at once instead of waiting for CheckSave in the next update.
		MyPlayerPrefs.Save();
	}
	
	/// <summary>
	/// Each ini key is matched to a public field of Config by exact name; keys with no matching
	/// field, including property names, are ignored. Instance fields are written to App.config, so
	/// App.config must already be set. Convert.ChangeType throws on values that do not fit the
	/// field type, for example 1 for a bool field, which expects true or false.
	/// </summary>
	public static void ParseStartupParams (string text)
	{
		Type mt = typeof(Config);
		var dict = TextParser.ParseIni(text);
		foreach (var kv in dict)
		{
			FieldInfo fi = mt.GetField(kv.Key);
			if (fi != null)
			{
				object val = Convert.ChangeType(kv.Value, fi.FieldType);
				fi.SetValue(fi.IsStatic ? null : App.config, val);
			}
		}
	}
}
