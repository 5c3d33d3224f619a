// Stand-in of the Unity engine (UnityEngine.AssetBundle): no bundles exist here, so none is ever made or loaded from.
using System;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		AssetBundle()
		{
		}

		public Object mainAsset
		{
			get { return null; }
		}

		public static AssetBundleCreateRequest CreateFromMemory(byte[] binary)
		{
			return new AssetBundleCreateRequest();
		}

		public static AssetBundle CreateFromFile(string path)
		{
			return null;
		}

		public bool Contains(string name)
		{
			return false;
		}

		public Object Load(string name)
		{
			return null;
		}

		public Object Load(string name, Type type)
		{
			return null;
		}

		public AssetBundleRequest LoadAsync(string name, Type type)
		{
			return new AssetBundleRequest();
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
		}
	}
}
