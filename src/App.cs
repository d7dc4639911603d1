/*
 * Acts as the static hub between the Unity lifecycle and the rest of the game. Main calls
 * InitEngine once and then forwards each Unity callback to a Fire method. Each Fire method raises
 * the matching event and passes any exception to MyExpception.HandleException. Game code
 * subscribes to these events instead of owning its own MonoBehaviour. During OnGUI it also paints
 * a full-screen loading screen and a version label between the two GUI event layers, controlled by
 * DefaultLoadingEnabled and NeedDrawVersion.
 */
using UnityEngine;
using System;
using System.IO;

public static class App
{
	public static MonoBehaviour main;
	
	public static GUISkin skin;
	
	public static Config config;
	
	public static ISdk sdk;
	
	/// <summary>
	/// While true, DrawSystemUI covers the whole screen with the loading texture on every GUI pass;
	/// it starts true, so the loading screen shows from the first frame.
	/// </summary>
	public static bool DefaultLoadingEnabled = true;
	
	public static bool NeedDrawVersion = true;
	
	/// <summary>
	/// Incremented only by OnFixedUpdate, so it counts fixed-timestep ticks since InitEngine ran.
	/// </summary>
	public static int FixedUpdateCount;
	
	/// <summary>
	/// When non-empty, it is shown on its own line above the localized notice on the loading
	/// screen.
	/// </summary>
	public static string DefaultLoadingMessage;
	
	public static event Action UpdateEvent;
	
	public static event Action LateUpdateEvent;
	
	public static event Action FixedUpdateEvent;
	
	public static event Action OnGUIEvent;
	
	/// <summary>
	/// Raised after DrawSystemUI, so anything drawn here appears above the loading screen;
	/// AppLoader.ShowLoadError draws its retry dialog through it.
	/// </summary>
	public static event Action OnGUIEvent2;
	
	public static event Action OnDestroyEvent;
	
	public static event Action<bool> OnApplicationFocusEvent;
	
	public static event Action<bool> OnApplicationPauseEvent;

    static GUIStyle _loading_style;

    static GUIStyle _loading_shadow_style;

    static Texture2D _loading_tex;

    /// <summary>
    /// Must run before any Fire method, because it sets skin and config, which FireOnGUI and
    /// UpdateConfig read. Preferences are loaded here, before the first frame's OnUpdate can call
    /// MyPlayerPrefs.CheckSave.
    /// </summary>
    internal static void InitEngine(MonoBehaviour main, GUISkin skin)
	{
        Log.LogGameState("InitEngine");
        App.main = main;
        App.skin = skin;
        
        main.useGUILayout = false;
        // Keeps the Main object alive across scene loads, so the events keep being driven after
        // level changes.
        UnityEngine.Object.DontDestroyOnLoad(main.gameObject);
        
        Application.targetFrameRate = 30;
        Application.RegisterLogCallback(MyExpception.OnLogCallback);
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        
        GUIScale.UpdateScale(Screen.width, Screen.height);
        
        string pathName = Path.Combine(Application.persistentDataPath, "prefs.ini");
        MyPlayerPrefs.Load(pathName);
        
        // Both components are looked up on main's GameObject; UpdateConfig dereferences config
        // right away, so a missing Config component fails there.
        config = main.GetComponent<Config>();
        sdk = main.GetComponent<SdkConector>();
        InitEventHandlers();
        UpdateConfig();
    }
	
	private static void UpdateConfig ()
	{
		Log.EnableGameState = config.game_state_log_enable;
		Log.EnableNetLog = config.net_log_enable;
		WWWLoader.EnableLog = config.www_log_enable;
	}
	
	/// <summary>
	/// Every Fire method follows this pattern: it invokes subscribers if there are any, and
	/// rethrows only when HandleException reports the error as unhandled. The bare throw keeps the
	/// original stack trace. A throwing subscriber stops the remaining subscribers for that call.
	/// </summary>
	internal static void FireUpdate()
	{
		try
		{
			if (App.UpdateEvent != null) {
				App.UpdateEvent();
			}
		}
		catch (Exception e)
		{
			if (!MyExpception.HandleException(e))
				throw;
		}
	}
	
	internal static void FireLateUpdate()
	{
		try
		{
			if (App.LateUpdateEvent != null) {
				App.LateUpdateEvent();
			}
		}
		catch (Exception e)
		{
			if (!MyExpception.HandleException(e))
				throw;
		}
	}
	
	internal static void FireFixedUpdate()
	{
		try
		{
			if (App.FixedUpdateEvent != null) {
				App.FixedUpdateEvent();
			}
		}
		catch (Exception e)
		{
			if (!MyExpception.HandleException(e))
				throw;
		}
	}
	
	internal static void FireOnGUI()
	{
		try
		{
			// Applied before any subscriber draws, so all GUI in this pass uses the app skin
			// unless a subscriber changes it.
			GUI.skin = App.skin;
			if (App.OnGUIEvent != null)
			{
				App.OnGUIEvent();
			}
			// IMGUI paints in call order, so the loading screen covers OnGUIEvent output and sits
			// under OnGUIEvent2 output.
			DrawSystemUI();
			if (App.OnGUIEvent2 != null)
			{
				App.OnGUIEvent2();
			}
		}
		catch (Exception e)
		{
			if (!MyExpception.HandleException(e))
				throw;
		}
	}
	
	internal static void FireOnDestroy()
	{
		try
		{
			if (App.OnDestroyEvent != null) {
				App.OnDestroyEvent();
			}
		}
		catch (Exception e)
		{
			if (!MyExpception.HandleException(e))
				throw;
		}
	}
	
	internal static void FireOnApplicationFocus(bool flag)
	{
		try
		{
			if (App.OnApplicationFocusEvent != null)
			{
				App.OnApplicationFocusEvent(flag);
			}
		}
		catch (Exception e)
		{
			if (!MyExpception.HandleException(e))
				throw;
		}
	}
	
	internal static void FireOnApplicationPause(bool flag)
	{
		try
		{
			if (App.OnApplicationPauseEvent != null) {
				App.OnApplicationPauseEvent(flag);
			}
		}
		catch (Exception e)
		{
			if (!MyExpception.HandleException(e))
				throw;
		}
	}
	
	private static void InitEventHandlers()
	{
		UpdateEvent += OnUpdate;
		FixedUpdateEvent += OnFixedUpdate;
	}
	
	private static void OnUpdate()
	{
		// Passes the current target frame rate to FrameTime each update; the rate can differ from
		// the startup value, because Config.LoadConfig reads it from preferences.
		FrameTime.StartFrame(Application.targetFrameRate);
        // Writes preferences at most once per frame and only after a setter marked them modified,
        // so several Set calls in one frame cost one file write.
        MyPlayerPrefs.CheckSave();
	}

	private static void OnFixedUpdate()
	{
		FixedUpdateCount++;
    }
	
	private static void DrawSystemUI ()
	{
		if (DefaultLoadingEnabled)
		{
			// Loaded on the first draw and cached; if the resource is missing, the field stays
			// null and the load is tried again on the next pass.
			if (_loading_tex == null)
			{
				_loading_tex = Resources.Load("loading/bg_loading", typeof(Texture2D)) as Texture2D;
			}

			Rect rc = new Rect(0, 0, Screen.width, Screen.height);
			GUI.DrawTexture(rc, _loading_tex);

            // The notice is defined only for the cn language and is null elsewhere, so with a
            // message set the label shows the message followed by an empty line break.
            string text = LocalLang.txt_health_game;
            if (!string.IsNullOrEmpty(DefaultLoadingMessage))
            {
                text = DefaultLoadingMessage + "\n" + text;
            }

			// Both styles are built once; the font size is scaled by GUIScale at that moment and
			// reused afterwards.
			if (_loading_style == null)
			{
				_loading_style = new GUIStyle();
				_loading_style.normal.textColor = Color.white;
                _loading_style.alignment = TextAnchor.LowerCenter;
				_loading_style.fontSize = GUIScale.Scale(24);
				_loading_style.wordWrap = true;

                // The copy differs only in colour and a one-pixel offset; drawing it first and the
                // white label second gives the text a drop shadow.
                _loading_shadow_style = new GUIStyle(_loading_style);
                _loading_shadow_style.normal.textColor = Color.black;
                _loading_shadow_style.contentOffset = new Vector2(1, 1);
			}

			// The rectangle stops 20 scaled pixels short of the bottom, and LowerCenter alignment
			// places the text just above that margin.
			Rect text_rc = new Rect(0, 0, Screen.width, Screen.height - GUIScale.Scale(20));
            GUI.Label(text_rc, text, _loading_shadow_style);
            GUI.Label(text_rc, text, _loading_style);
		}

		if (NeedDrawVersion)
		{
			DrawVersion();
		}
	}

    /// <summary>
    /// Font size that the cached rectangle was measured for; the -1 start value forces a
    /// measurement on the first call.
    /// </summary>
    static int _ver_fs = -1;
    static Rect _ver_rc;

	static void DrawVersion()
	{
		string ver = BuilderConfig.GetVersionAndLianYun();
		GUIStyle old_style = App.skin.label;
		// The text size is measured again only when the skin's label font size changes; otherwise
		// the cached rect, anchored to the bottom-left corner, is reused.
		if (_ver_fs != old_style.fontSize)
		{
			Vector2 sz = old_style.CalcSize(new GUIContent(ver));
			_ver_fs = old_style.fontSize;
			_ver_rc = new Rect(0, Screen.height - sz.y, sz.x, sz.y);
        }
        GUI.Label(_ver_rc, ver);
	}
}
