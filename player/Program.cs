// The player: does the engine host's part. It builds the start scene's object as Unity would load it,
// runs the frames at Application.targetFrameRate, and clicks what each line typed on standard input names,
// until the input ends.
// Usage: player <platform list url> [second url]
using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;

static class Program
{
	static void Main(string[] args)
	{
		GameObject go = new GameObject("Main");
		go.AddComponent<Config>();
		SdkConector sdk = go.AddComponent<SdkConector>();
		sdk.url = args[0];
		sdk.url2 = args.Length > 1 ? args[1] : null;
		go.AddComponent<global::Main>().skin = new GUISkin();
		go.SendMessage("OnApplicationFocus", true);

		ConcurrentQueue<string> lines = new ConcurrentQueue<string>();
		bool ended = false;
		new Thread(() => {
			string line;
			while ((line = Console.ReadLine()) != null)
				lines.Enqueue(line.Trim());
			ended = true;
		}) { IsBackground = true }.Start();

		while (!ended || !lines.IsEmpty)
		{
			string line;
			if (lines.TryDequeue(out line))
				Engine.Click(line);
			float frame = 1f / Application.targetFrameRate;
			Engine.Frame(frame);
			Thread.Sleep((int)(frame * 1000));
		}
		go.SendMessage("OnApplicationPause", true);
		UnityEngine.Object.Destroy(go);
	}
}
