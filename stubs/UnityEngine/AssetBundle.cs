// Stand-in of the Unity engine (UnityEngine.AssetBundle): a bundle is a zip archive with one entry per
// named asset (the form that the server stand-in's bundle host writes); its first entry is the main
// asset. An asset loads as Resources loads a file: a .json entry as a ScriptableObject of its fields
// when one is asked for, any entry as a TextAsset of its bytes (named without the extension), art as
// a blank placeholder. Nothing is kept in an engine cache; Unload lets the bundle go.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		readonly List<KeyValuePair<string, byte[]>> mEntries = new List<KeyValuePair<string, byte[]>>();

		AssetBundle()
		{
		}

		// The bundle of a zip archive's bytes, null for bytes that are no bundle.
		internal static AssetBundle FromBytes(byte[] bytes)
		{
			if (bytes == null || bytes.Length == 0)
				return null;
			try
			{
				AssetBundle bundle = new AssetBundle();
				using (ZipArchive zip = new ZipArchive(new MemoryStream(bytes), ZipArchiveMode.Read))
					foreach (ZipArchiveEntry entry in zip.Entries)
						using (Stream s = entry.Open())
						{
							MemoryStream data = new MemoryStream();
							s.CopyTo(data);
							bundle.mEntries.Add(new KeyValuePair<string, byte[]>(entry.FullName, data.ToArray()));
						}
				return bundle;
			}
			catch (InvalidDataException)
			{
				return null;
			}
		}

		public Object mainAsset
		{
			get { return (mEntries.Count > 0) ? Load(mEntries[0].Key, typeof(Object)) : null; }
		}

		public static AssetBundleCreateRequest CreateFromMemory(byte[] binary)
		{
			return new AssetBundleCreateRequest(FromBytes(binary));
		}

		public static AssetBundle CreateFromFile(string path)
		{
			return File.Exists(path) ? FromBytes(File.ReadAllBytes(path)) : null;
		}

		// The entry of an asset name, given with or without its extension.
		int Find(string name)
		{
			for (int i = 0; i < mEntries.Count; i++)
				if (mEntries[i].Key == name || Path.GetFileNameWithoutExtension(mEntries[i].Key) == name)
					return i;
			return -1;
		}

		public bool Contains(string name)
		{
			return Find(name) >= 0;
		}

		public Object Load(string name)
		{
			return Load(name, typeof(Object));
		}

		public Object Load(string name, Type type)
		{
			int i = Find(name);
			return (i < 0) ? null : Resources.LoadAsset(Path.GetFileNameWithoutExtension(mEntries[i].Key), mEntries[i].Key, mEntries[i].Value, type);
		}

		public AssetBundleRequest LoadAsync(string name, Type type)
		{
			return new AssetBundleRequest(Load(name, type));
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
		}
	}
}
