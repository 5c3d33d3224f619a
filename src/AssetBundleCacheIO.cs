/*
 * Maps download file names to flat ".cache" files in the asset-bundle directory, writes and checks
 * those files, and can wipe the whole directory. Every path helper goes through cacheFilePath, so
 * Store, cacheExists, getPath and getWWWPath all point at the same file for a given factory.
 * RemoveCache unloads all bundles first and passes executeCacheClear of a newly attached component
 * as the callback, so the directory is deleted only after unloading, and the component then
 * destroys itself.
 */
using UnityEngine;
using System.IO;
using System;

public class AssetBundleCacheIO : MonoBehaviour
{
	static GameObject component_target{
		get {
			return BackGroundFrame.getInstance().gameObject;
		}
	}
	
	/// <summary>
	/// Each read removes any existing instance on the background frame object and attaches a fresh
	/// one.
	/// </summary>
	static AssetBundleCacheIO component {
		get {
			AssetBundleCacheIO target = component_target.GetComponent<AssetBundleCacheIO>();
			if (target != null) {
				Destroy(target);
			}
			return component_target.AddComponent<AssetBundleCacheIO>();
		}
	}
	
	public static string cacheFilePath( string filename){
		// Drops everything up to the first '/', then flattens the rest: "a/b/c.bytes" becomes
		// "b_c.bytes", giving "<dir>/b_c.bytes.cache"; with no '/', IndexOf gives -1 and the whole
		// name is kept.
		var fixedFile = filename.Substring(filename.IndexOf('/')+1);
		return
			string.Format("{0}/{1}.cache", cacheDirectory, fixedFile.Replace("/", "_"));
	}
	public static string cacheFilePath( WWWFactory factory){
		return cacheFilePath(factory.filename);
	}
	
	static string cacheDirectory {
		get {
			var directory = FileManager.getInstance(false).AssetbundlePath;
			// Stripped so the "{0}/{1}" format in cacheFilePath does not produce a double slash.
			if(directory.EndsWith("/"))
			{
				//末尾'/'除去
				directory = directory.Substring(0,directory.Length -1);
			}
			return directory;
		}
	}

	public static void Store( WWWFactory factory, byte[] data){
		var to = cacheFilePath(factory);
		if (cacheExists(factory)) {
			File.Delete(to);
			while (cacheExists(factory)) {
			}
		}
		if(!Directory.Exists(cacheDirectory))
		{
			var result = Directory.CreateDirectory(cacheDirectory);
		}
		File.WriteAllBytes(cacheFilePath(factory), data);
	}
	public static void Clear( WWWFactory factory){
	}
	
    public static void ClearNow()
    {
		RemoveCache();
    }
	
	public void executeCacheClear()
	{
		if(Directory.Exists(cacheDirectory))
		{
			Directory.Delete(cacheDirectory , true);
		}
		Destroy(this);
	}

	
	public static string getPath(WWWFactory factory ) {
			return cacheFilePath(factory);
	}
	
	public static string getWWWPath( WWWFactory factory ) {
			return string.Format("file://{0}", cacheFilePath(factory));
	}

	public static bool cacheExists( WWWFactory save){
		return File.Exists(cacheFilePath(save));
	}
	
	
	public static void RemoveCache(){
		AssetBundleDLFromXML.UnloadAll(true,true,component.executeCacheClear);
	}

}
