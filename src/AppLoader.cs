/*
 * Startup helpers for loading. An editor-only reader applies a local config.txt to Config. A retry
 * dialog is drawn over the loading screen after a network failure.
 */
using UnityEngine;
using System.IO;
using System;

public static class AppLoader
{
	public static LocalIniFile local_version_info;
	public static RemoteIniFile remote_version_info;

	internal static void LoadLocalConfig()
	{
		// Only the editor reads the override file, resolved against the process working directory;
		// player builds skip it.
		if (!Application.isEditor)
			return;

		if (!File.Exists("config.txt"))
			return;

		string text = File.ReadAllText("config.txt");
		if (text != null) {
			Config.ParseStartupParams(text);
		}
	}

	public static void ShowLoadError(Action callback)
	{
		Log.LogGameState("ShowLoadError, callback:{0}", callback);
        // The copies are scaled, so the shared skin styles stay unchanged for other callers.
        GUIStyle lab_style = new GUIStyle(App.skin.GetStyle("lab_error"));
        GUIStyle btn_style = new GUIStyle(App.skin.GetStyle("btn_green"));
        lab_style.fontSize = GUIScale.Scale(lab_style.fontSize);
        btn_style.fontSize = GUIScale.Scale(btn_style.fontSize);

        string lab_text = LocalLang.err_network;
        Vector2 lab_sz = lab_style.CalcSize(new GUIContent(lab_text));
        string btn_text = LocalLang.btn_reconect;
        Vector2 btn_sz = btn_style.CalcSize(new GUIContent(btn_text));

        // The button is centred and the label sits directly above it. On an 800x600 screen, a
        // 200x60 button lands at (300, 270) and a 400x40 label at (200, 230).
        Rect btn_rc = new Rect((Screen.width - btn_sz.x)/ 2, (Screen.height - btn_sz.y) / 2, btn_sz.x, btn_sz.y);
        Rect lab_rc = new Rect((Screen.width - lab_sz.x) / 2, btn_rc.yMin - lab_sz.y, lab_sz.x, lab_sz.y);

        // Declared first so the delegate can remove itself. It unsubscribes before calling back,
        // so the dialog vanishes and the callback can show a new one. Each call adds its own
        // handler.
        Action draw_fn = null;
        draw_fn = delegate()
	    {
	        GUI.Label(lab_rc, lab_text, lab_style);
	        if (GUI.Button(btn_rc, btn_text, btn_style))
	        {
	            App.OnGUIEvent2 -= draw_fn;
	            callback();
	        }
	    };
        App.OnGUIEvent2 += draw_fn;
    }
}
