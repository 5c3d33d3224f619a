/*
 * Turns a downloaded WWW result into an AssetBundle. ExecuteAction(WWW) starts
 * ExtensionCoroutineAction on the BackGroundFrame instance. Unless usingCreateFromType is
 * NoEncrypt, the bundle's main TextAsset is decrypted with its own name as key and rebuilt by
 * getAssetBundleFromByte, either in memory or by writing the bytes to the AssetBundleCacheIO cache
 * and reopening them through LoadFromLocalCache. The callback receives the rebuilt bundle, then a
 * GC pass from AssetBundleDLFromXML runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

public class LoadAssetBundle : ILoadStreamingAssets{
	public enum CreateFrom{
		NoEncrypt,
		File,//今入れてるのはこれ
		Memory,
		WWW,
	}
	/// <summary>
	/// A single static shared by all requests: NoEncrypt hands over the downloaded bundle as it is,
	/// File and WWW write the decrypted bytes to the cache, and Memory builds the bundle straight
	/// from the bytes.
	/// </summary>
	public static CreateFrom usingCreateFromType = CreateFrom.File;
	/////////////
	///progress
	public static readonly Dictionary<progress, string> PROCESSING_MESSAGE = new Dictionary<progress, string>{
		{progress.Decryption, "now loading..."},
		{progress.Encryption, "now loading..."},
		{progress.Loading, "now loading..."},
		{progress.Caching, "now loading..."},
  	};
	/// <summary>
	/// Null when BackGroundFrame has no label, and then setProgress and clearProgress do nothing.
	/// </summary>
	private static UILabel progress_view_object {
		get {
			return LocationEntityBase<BackGroundFrame>.getInstance ().progress_view_object;
		}
	}
	public enum progress{
		Decryption,
		Encryption,
		Loading,
		Caching,
	}
	public static void setProgress(progress type){
		if(progress_view_object != null){
			progress_view_object.text = PROCESSING_MESSAGE[type];
		}
	}
	public static void clearProgress(bool flag = false){
		if(progress_view_object != null){
			progress_view_object.text = null;
		}
	}
	/// <summary>
	/// Carries one rebuild through getAssetBundleFromByte and LoadFromLocalCache: getbyte produces
	/// the bytes only when called, and isDone flips once assetBundle has been set or left null.
	/// </summary>
	public class CreateRequestFromByte{
		public Func<byte[]> getbyte{get;set;}
		public CreateFrom fromtype;
		public AssetBundle assetBundle;
		public bool isDone;
	}
	private IEnumerator getAssetBundleFromByte(CreateRequestFromByte createrequest){
		System.Action callback = ()=>{};
		switch(createrequest.fromtype){
			case CreateFrom.File:
			case CreateFrom.WWW:
				Debug.Log("call AssetBundleCacheIO.Store");
				// The old cache file is deleted and waited on, so the existence poll after Store
				// sees the new file rather than the stale one.
				if(AssetBundleCacheIO.cacheExists(wwwFactoryCache)){
					System.IO.File.Delete(AssetBundleCacheIO.cacheFilePath(wwwFactoryCache));
					while(AssetBundleCacheIO.cacheExists(wwwFactoryCache)){
						yield return true;
					}
				}
				AssetBundleCacheIO.Store(wwwFactoryCache, createrequest.getbyte());
				while(!AssetBundleCacheIO.cacheExists(wwwFactoryCache)){
					yield return true;
				}
				// Clearing the cache is queued on callback, so LoadFromLocalCache removes the file
				// only after the bundle has been opened from it.
				callback += () => {AssetBundleCacheIO.Clear(wwwFactoryCache);};
				callback += () => {
					Debug.Log("call from LoadAssetBundle.getAssetBundleFromByte.callback");
				};
			break;
			case CreateFrom.Memory:
			default:
				AssetBundleCreateRequest _request = AssetBundle.CreateFromMemory(createrequest.getbyte());
				TryLoop loop = new TryLoop().setMethod(()=>{return !_request.isDone;});
				while(loop.Next()){
					setProgress(progress.Decryption);
					yield return true;
				}
				createrequest.assetBundle = _request.assetBundle;
			break;
		}
		yield return true;
		// For Memory, fromtype makes LoadFromLocalCache only run the no-op callback and set
		// isDone, keeping the bundle assigned above.
		LoadFromLocalCache(createrequest, wwwFactoryCache, callback);
		yield break;
	}

	public static CreateRequestFromByte LoadFromLocalCache(WWWFactory wwwFactoryCache, System.Action callback=null){
		var createrequest = new CreateRequestFromByte ();
		createrequest.fromtype = usingCreateFromType;
		return LoadFromLocalCache (createrequest, wwwFactoryCache, callback);
	}
	/// <summary>
	/// Finishes synchronously for File and Memory; for WWW, isDone is set later by a coroutine on
	/// AssetBundleDLFromXML.instance, so callers must poll isDone. A missing cache file under File
	/// still marks done, with a null bundle.
	/// </summary>
	public static CreateRequestFromByte LoadFromLocalCache(CreateRequestFromByte createrequest, WWWFactory wwwFactory, System.Action callback=null){
		Debug.Log("call LoadFromLocalCache @{0}\n {1}\n from:{2}", callback, wwwFactory, createrequest.fromtype.ToString());
		callback = callback ?? ((System.Action)(()=>{}));
		switch(createrequest.fromtype){
			case CreateFrom.File:
				string path = AssetBundleCacheIO.getPath(wwwFactory);
				if(AssetBundleCacheIO.cacheExists(wwwFactory)){
					createrequest.assetBundle = AssetBundle.CreateFromFile(path);
				}else{
					createrequest.assetBundle = null;
				}
				callback();
				createrequest.isDone = true;
			break;
			case CreateFrom.Memory:
			default:
				callback();
				createrequest.isDone = true;
			break;
			// Both handlers given to ILoadStreamingAssets.Get run callback and set isDone; only
			// the first one stores the bundle.
			case CreateFrom.WWW:
			AssetBundleDLFromXML.instance.StartCoroutine(
				ILoadStreamingAssets.Get(WWW.LoadFromCacheOrDownload(AssetBundleCacheIO.getWWWPath(wwwFactory), wwwFactory.Version, wwwFactory.ContainsCRC)
				, (w)=>{
					createrequest.assetBundle = w.assetBundle;
					callback();
					createrequest.isDone = true;
				},(w)=>{
					callback();
					createrequest.isDone = true;
				}));
			break;
		}
		return createrequest;
	}
	/// <summary>
	/// When the WWW holds no bundle nothing happens, and the callback is never called.
	/// </summary>
	private IEnumerator ExtensionCoroutineAction<T>(WWW www, System.Action<T> callback)	where T : class{
	if(www.assetBundle!=null){
	Debug.Log("* call assetbundle. ExtensionCoroutineAction *\n  ...{0}, {1}",wwwFactoryCache.streamtype, wwwFactoryCache.filename);
	if(usingCreateFromType == CreateFrom.NoEncrypt)
				callback(www.assetBundle as T);
			else{
				// The downloaded bundle's main asset is a TextAsset; Unload(false) keeps the
				// already taken textAsset usable while its bytes are decrypted with its name as
				// key.
				var textAsset = www.assetBundle.mainAsset as TextAsset;
				www.assetBundle.Unload(false);

				var request = new CreateRequestFromByte(){
					getbyte = ()=>{return ECC_Encryption.Decryption(textAsset.bytes, textAsset.name);},
					fromtype = usingCreateFromType
				};
				Debug.Log("ExtensionCoroutineAction  ...CreateFromMemory\n{0}, {1}",textAsset.name,textAsset.bytes);
				AssetBundleDLFromXML.instance.StartCoroutine(
				getAssetBundleFromByte(request));

				// Polls until the rebuild reports done, which for File and WWW can take several
				// frames.
				TryLoop loop = new TryLoop().setMethod(()=>{return !request.isDone;});
				while(loop.Next()){
					yield return true;
				}
				// A null result skips the callback, so the requester hears nothing when a rebuild
				// fails.
				if(request.assetBundle != null)callback(request.assetBundle as T);
			}
			IEnumerator _GCCollect = AssetBundleDLFromXML.GCCollect().GetEnumerator();
			while(_GCCollect.MoveNext()){
				yield return true;
			}
			}
		yield break;
	}
	/// <summary>
	/// Only the WWW overload is supported here; a string result is rejected.
	/// </summary>
	protected override void ExecuteAction<T>(System.Action<T> callback, string str)
	{
		throw new System.NotSupportedException();
	}
	protected override void ExecuteAction<T>(System.Action<T> callback, WWW www)
	{
		// The coroutine belongs to the BackGroundFrame instance, so StopAllCoroutines on the
		// requesting component does not end it.
		LocationEntityBase<BackGroundFrame>.getInstance().StartCoroutine(ExtensionCoroutineAction(www, callback));
	}
}
