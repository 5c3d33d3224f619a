// The start: does the engine's part of starting the game. The engine loads the first level of the
// build order (D.eUnityScene), and each level's scene holds objects that the game finds by name;
// those scenes are not written, so this builds their objects, keeps the game-wide ones across
// levels, and runs frames at the engine's frame rate until the game quits or the frame count runs
// out. The game's log goes to the console.
//
// usage: Start [--port N] [--frames N]
//   --port    port of the server stand-in on 127.0.0.1 (else GAME_SERVER_PORT, else the one that
//             the comm config asset names); its bundle host is the asset bundle address
//   --frames  frames to run (else until the game quits)
using System;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using UnityEngine;

public static class Program
{
	// The debug config that the boot scene sets on ConfigSelector.
	const string DebugConfigPath = "CommConfig/_for_Release/DebugCommConfig_Release";
	// Where the server stand-in hosts the asset bundles.
	const string BundleHostPath = "/AssetBundle";

	static string sPort;

	static int Main(string[] args)
	{
		int frames = int.MaxValue;
		sPort = Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
		for (int i = 0; i < args.Length; i += 2)
		{
			int value;
			if (i + 1 >= args.Length || !int.TryParse(args[i + 1], out value) || (args[i] != "--port" && args[i] != "--frames"))
			{
				Console.Error.WriteLine("usage: Start [--port N] [--frames N]");
				return 2;
			}
			if (args[i] == "--port")
				sPort = args[i + 1];
			else
				frames = value;
		}

		LoadBootLevel(sPort);

		Stopwatch clock = Stopwatch.StartNew();
		int frame = 0;
		for (; frame < frames && !Engine.QuitRequested; frame++)
		{
			Engine.Step();
			int wait = (int)((frame + 1) * Engine.FrameSeconds * 1000f - clock.ElapsedMilliseconds);
			if (wait > 0)
				Thread.Sleep(wait);
		}
		Console.WriteLine("[Start] " + frame + " frames run" + (Engine.QuitRequested ? ", the game quit." : "."));
		return 0;
	}

	/// <summary>
	/// Loads the first level, as the engine does; its objects point the comm setting at
	/// 127.0.0.1:port when a port is given, and the bundle address at the bundle host of that
	/// comm address. The level opens at the end of the next frame.
	/// </summary>
	public static void LoadBootLevel(string port)
	{
		sPort = port;
		Engine.LevelNames = Enum.GetNames(typeof(D.eUnityScene));
		Engine.LevelBuilder = BuildLevel;
		Application.LoadLevel((int)D.eUnityScene.boot);
	}

	// The objects of a level's scene.
	static void BuildLevel(string level)
	{
		Console.WriteLine("[Start] level " + level);
		if (level == D.eUnityScene.boot.ToString())
		{
			// The game-wide objects stay from an earlier boot, as their scene keeps them on load.
			if (GameObject.Find(cSceneLoader.SceneRootObjectName) == null)
			{
				GameObject container = new GameObject("SingletonContainer");
				ConfigSelector config = container.AddComponent<ConfigSelector>();
				config.Debug = (DebugCommConfig)Resources.Load(DebugConfigPath);
				if (sPort != null)
					SetSerializedField(config.Comm, "apiServerAddress", "127.0.0.1:" + sPort);
				// The scenario camera that cScenarioManager (a singleton of this container) finds on it.
				container.AddComponent<cStagingBaseCamera>();
				UnityEngine.Object.DontDestroyOnLoad(container);

				// The bundle address: the bundle host of the same server, never the fixed host.
				GameObject urlTarget = new GameObject("UrlTarget");
				urlTarget.AddComponent<UrlTarget>().AssetBudle = "http://" + config.Comm.ApiServerAddress + BundleHostPath;
				UnityEngine.Object.DontDestroyOnLoad(urlTarget);

				GameObject scene = new GameObject(cSceneLoader.SceneRootObjectName);
				scene.AddComponent<cSceneLoader>();
				UnityEngine.Object.DontDestroyOnLoad(scene);

				GameObject menuManager = new GameObject(cMenuManager.mObjName);
				menuManager.AddComponent<cMenuManager>();
				UnityEngine.Object.DontDestroyOnLoad(menuManager);

				GameObject sound = new GameObject("SoundController");
				sound.AddComponent<SoundController>();
				UnityEngine.Object.DontDestroyOnLoad(sound);

				// The ad tracker that the screens' TrackEvent calls run on (it keeps itself on load).
				new GameObject("TapjoyContentController").AddComponent<TapjoyContentController>();
			}
			new GameObject("Bootstrap").AddComponent<cBootstrap>();
		}
		else if (level == D.eUnityScene.data.ToString())
		{
			GameObject dataCheck = new GameObject("DataCheck");
			dataCheck.AddComponent<Camera>();
			dataCheck.AddComponent<cDataCheck>();
		}
	}

	// Gives a serialized field of an asset another value, as the asset would hold it.
	static void SetSerializedField(object asset, string name, object value)
	{
		asset.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(asset, value);
	}
}
