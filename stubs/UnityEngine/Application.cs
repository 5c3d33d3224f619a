// Stand-in of the Unity engine (UnityEngine.Application): levels, data paths under Engine.DataFolder, frame rate and quit.
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// Reset clears the level and frame rate, Engine reports the loaded level by name, and every
	/// level load goes through Engine's queue.
	/// </summary>
	public static class Application
	{
		static int sLoadedLevel;
		static string sLoadedLevelName;

		internal static void Reset()
		{
			sLoadedLevel = 0;
			sLoadedLevelName = "";
			targetFrameRate = -1;
		}

		internal static void SetLoadedLevel(string name)
		{
			sLoadedLevelName = name;
			sLoadedLevel = System.Array.IndexOf(Engine.LevelNames, name);
		}

		public static int loadedLevel
		{
			get { return sLoadedLevel; }
		}

		public static string loadedLevelName
		{
			get { return sLoadedLevelName; }
		}

		// The level is loaded at the end of the frame.
		public static void LoadLevel(string name)
		{
			LoadLevelAsync(name);
		}

		public static void LoadLevel(int index)
		{
			LoadLevel(LevelName(index));
		}

		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			AsyncOperation load = new AsyncOperation();
			load.mLevelName = levelName;
			Engine.QueueLevelLoad(load);
			return load;
		}

		static string LevelName(int index)
		{
			return (index >= 0 && index < Engine.LevelNames.Length) ? Engine.LevelNames[index] : index.ToString();
		}

		public static RuntimePlatform platform
		{
			// Always WindowsEditor in this stub, unlike Unity, which reports the platform it runs
			// on.
			get { return RuntimePlatform.WindowsEditor; }
		}

		public static int targetFrameRate { get; set; }

		public static string dataPath
		{
			get { return Folder("Assets", false); }
		}

		public static string streamingAssetsPath
		{
			get { return dataPath + "/StreamingAssets"; }
		}

		public static string persistentDataPath
		{
			get { return Folder("Persistent", true); }
		}

		public static string temporaryCachePath
		{
			get { return Folder("Cache", true); }
		}

		static string Folder(string name, bool create)
		{
			string path = Path.Combine(Engine.DataFolder, name);
			if (create)
				Directory.CreateDirectory(path);
			return path.Replace('\\', '/');
		}

		// No browser here: the address is only logged.
		public static void OpenURL(string url)
		{
			Debug.Log("OpenURL: " + url);
		}

		// Nothing is drawn, so there is no screenshot to write.
		public static void CaptureScreenshot(string filename, int superSize)
		{
		}

		public static void Quit()
		{
			foreach (GameObject go in Engine.AllObjects())
				Engine.Deliver(go, "OnApplicationQuit", null);
			PlayerPrefs.Save();
			Engine.QuitRequested = true;
		}
	}
}
