/*
 * Main is the MonoBehaviour that drives App. Start initializes the engine with the inspector skin
 * and then starts the game loader. Each Unity callback shown here is forwarded to the matching App
 * Fire method.
 */
using System;
using UnityEngine;
using System.Xml;

class Main : MonoBehaviour
{
	public GUISkin skin;

	public bool DrawGui = true;

	void Start()
	{
		Log.LogGameState("Main.Start");
		App.InitEngine(this, skin);

		MM.game_loader.StartGame();
	}

	public void InitJit()
	{
        int[] vector = new int[0];
        Array.ConvertAll<int, string>(null, null);
        Array.ConvertAll<long, string>(null, null);
        XmlReader xmlReader = XmlReader.Create(string.Empty);
	}

	void Update()
	{
		App.FireUpdate();
	}

	void FixedUpdate()
	{
		App.FireFixedUpdate();
	}

	void LateUpdate()
	{
		App.FireLateUpdate();
	}

	void OnGUI()
	{
		// With DrawGui off, no GUI is drawn at all, including the loading screen and error
		// dialogs.
		if (!DrawGui)
			return;

		App.FireOnGUI();
	}
	
	void OnDestroy()
	{
		App.FireOnDestroy();
	}

	void OnApplicationFocus(bool flag)
	{
		App.FireOnApplicationFocus(flag);
	}
	
	void OnApplicationPause(bool flag)
	{
		App.FireOnApplicationPause(flag);
	}
}
