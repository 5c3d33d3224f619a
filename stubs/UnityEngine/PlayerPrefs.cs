// Stand-in of the Unity engine (UnityEngine.PlayerPrefs): saved settings, kept in a file in Engine.DataFolder.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, string> sValues;

		/// <summary>
		/// Not part of Unity's PlayerPrefs: drops the cached values, so the next access reads the
		/// JSON file again.
		/// </summary>
		internal static void Reset()
		{
			sValues = null;
		}

		static string FilePath
		{
			get { return Path.Combine(Engine.DataFolder, "PlayerPrefs.json"); }
		}

		static Dictionary<string, string> Values
		{
			get
			{
				if (sValues == null)
					sValues = File.Exists(FilePath)
						? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
						: new Dictionary<string, string>();
				return sValues;
			}
		}

		public static string GetString(string key, string defaultValue)
		{
			string value;
			return Values.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Values[key] = value;
		}

		public static void Save()
		{
			Directory.CreateDirectory(Engine.DataFolder);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
		}
	}
}
