/*
 * Downloads and caches Unity asset bundles listed in an XML catalog, keyed by bundle name, and
 * unloads them on request. LoadXml fetches the catalog for the current category, and get reads it.
 * get builds one handler per entry, compares the entries with the saved download history to choose
 * which to fetch, merges them into the shared assets map and starts the _LoadFromKeys coroutine.
 * That coroutine loads the chosen keys one after another, each through a temporary loader
 * component and a queued completion check, and writes the history on success. The Unload methods
 * and UnloadAll release bundles over several frames and then run a garbage collection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

using UnityEngine;

public class AssetBundleDLFromXML : MonoBehaviour {
	/// <summary>
	/// Set in Awake, so the most recently awakened component wins; the static helpers quietly do
	/// nothing, or return an empty map, while it is null.
	/// </summary>
	private static AssetBundleDLFromXML _instance = null;
	public static AssetBundleDLFromXML instance {
		get {
			return _instance;
		}
	}
	

	/// <summary>
	/// Every get reads the history again, and changes are persisted only by assigning the object
	/// back through the setter, as setToLoadList does.
	/// </summary>
	private SaveGameList<ABSettingFormat, ABSettingSaveJsonData> SaveDataOfAssetBundleHistory {
		get { return SaveGameList<ABSettingFormat, ABSettingSaveJsonData>.read(); }
		set { SaveGameList<ABSettingFormat, ABSettingSaveJsonData>.store(value); }
	}
	
	private float progress;
	public List<ABundleHundler> NewAsset = new List<ABundleHundler>();

	[SerializeField]
	public static Dictionary<string, bool> information_reserve_collection = new Dictionary<string, bool>();

	public string category { get; set; }

	private ILoadXmlUser loader_instance { get; set; }

	private float progress_max { get { return 1f; } }
	
	private Type _streamloader;
	
	Dictionary<string, ABundleHundler> assets = new Dictionary<string, ABundleHundler>();
	
	public static AssetBundleDLFromXML getController (Type type) {
		// Reuses the live instance, or else adds a new component to the BackGroundFrame object,
		// whose Awake then registers it as the instance.
		return instance ?? LocationEntityBase<BackGroundFrame>.getInstance().gameObject.AddComponent<AssetBundleDLFromXML>();
	}

	
	public AssetBundleDLFromXML setCategory (string c) {
		category = c;
		
		return this;
	}
	
	
	private void Awake() {
		_instance = this;
	}

	/// <summary>
	/// Any earlier configuration for the same API path is removed first, so each call starts a
	/// fresh catalog load for the current category.
	/// </summary>
	public void LoadXml () {
		LoaderSetting.pathType CurrentStreamingATTPath = LoaderSetting.pathType.AssetBundleList;

		string apiPath = LoaderSetting_Method.getApiPath(category, CurrentStreamingATTPath);
		LoaderAttatch.RemoveConfig(apiPath);
		loader_instance = LoaderAttatch.setConfig<LoadXmls_AssetBundleList>(apiPath);
		loader_instance.Load(category);
	}

	public static Dictionary<string, ABundleHundler> getAssets () {

		return (instance != null) ? instance.assets : new Dictionary<string, ABundleHundler>();

	}

	/// <summary>
	/// For a key already present, the new handler replaces the old one but inherits its loaded
	/// bundle, so a catalog refresh does not lose bundles already in memory.
	/// </summary>
	private static void setAssets (Dictionary<string, ABundleHundler> addList) {

		if (addList.Count > 0) {
			foreach (KeyValuePair<string, ABundleHundler> hundle in addList) {
			
				if (!instance.assets.ContainsKey(hundle.Key))
					instance.assets.Add(hundle.Key, hundle.Value);
				else {
					var data = instance.assets[hundle.Key];
					hundle.Value.assetbundle = data.assetbundle;
					instance.assets[hundle.Key] = hundle.Value;
				}
			}
		}
	}

	public AssetBundle table (string name) {
		return (getAssets().ContainsKey(name)) ? getAssets()[name].assetbundle : (AssetBundle)null;
	}

	public bool isLoaded () {
		// Throws NullReferenceException if LoadXml has not been called yet, since loader_instance
		// is then null.
		return loader_instance.isLoaded();
	}

	/// <summary>
	/// Unloads every cached bundle except the listed keys; a null or empty list falls through to
	/// UnloadAll.
	/// </summary>
	static public void UnloadWhitelisit (string[] dontUnloadkeys, bool bl = false, bool mustUnload = false) {

		Debug.Log("call UnloadWhitelisit ... {0}", dontUnloadkeys != null ? dontUnloadkeys.Length : 0);

		if (dontUnloadkeys == null || dontUnloadkeys.Length == 0)
			UnloadAll(bl, mustUnload);
		else if (getAssets().Count > 0 && dontUnloadkeys.Length > 0 && getAssets().Where(c => !dontUnloadkeys.Contains(c.Key)).ToArray().Length > 0 && instance != null) {
			instance.StartCoroutine(
					instance._Unload (
					getAssets().Where(c => !dontUnloadkeys.Contains(c.Key)).Select(c => c.Key)
					.ToArray(), bl, mustUnload)
			);
		}
	}
	
	static public void UnloadAll(bool bl = false, bool mustUnload = false, Action cbUnloadFinished = null) {
		if (getAssets().Count > 0 && instance != null) {
			instance.StartCoroutine(instance._Unload (getAssets().Select(c => c.Key).ToArray(), bl, mustUnload, cbUnloadFinished));
		} else if (cbUnloadFinished != null) {
			cbUnloadFinished();
		}
	}
	
	/// <summary>
	/// Passes mustUnload as true, so bundles flagged dontUnload are released as well.
	/// </summary>
	static public void Unload(string[] keys, bool bl = false) {
		if (instance != null) {
			instance.StartCoroutine(instance._Unload (keys, bl, true));
		}
	}

	/// <summary>
	/// The GC enumerator is advanced once here, so its heap reading is taken before any bundle is
	/// unloaded.
	/// </summary>
	IEnumerator _Unload(string[] keys, bool bl = false, bool mustUnload = false, Action cbUnloadFinished = null) {

		IEnumerator _GCCollect = GCCollect().GetEnumerator();
		_GCCollect.MoveNext();

		if (getAssets().Count > 0) {
			var nIdx = 0;
			foreach (var a in getAssets()) {
				nIdx++;

				if (keys.Contains(a.Key) && a.Value != null && a.Value.assetbundle != null) {
					// A dontUnload bundle is kept unless mustUnload is set; isLoadEntry is reset
					// so a later _LoadFromKeys run fetches the bundle again.
					if (mustUnload == true || a.Value.dontUnload == false) {
						Debug.Log("unload assetbundle as  {0}", a.Key);
						a.Value.isLoadEntry = false;
						a.Value.assetbundle.Unload(bl);
						a.Value.assetbundle = null;
					}
				}

			}
			// Clears every entry after the pass, including keys that were not in the list and
			// bundles that were kept.
			getAssets().Clear();
		}


		yield return true;

		// Runs the remaining collection steps one per frame, and invokes the callback only after
		// the last one.
		while (_GCCollect.MoveNext()) {
			yield return true;
		}

		if (cbUnloadFinished != null) {
			cbUnloadFinished();
		}

	}

	/// <summary>
	/// Each yield splits the work so a caller can spread it across frames: unused assets are
	/// released, managed memory is collected, and the heap is measured again.
	/// </summary>
	static public IEnumerable GCCollect() {

		string from = getHeap();
		
		yield return true;
		Resources.UnloadUnusedAssets();
		
		yield return true;
		GC.Collect();
		GC.WaitForPendingFinalizers();
		
		yield return true;
		string to = getHeap();
		
		Debug.Log("called GC.Collect()  ...\nfrom: {0} / to:{1}", from, to);
		
		yield return true;
	}

	static string getHeap() {
		// usedHeapSize is in bytes, so dividing by 1048576 gives whole megabytes; 52428800 bytes
		// gives 50.
		return "totalmemory:" + System.GC.GetTotalMemory(false) + "(heap:" + UnityEngine.Profiler.usedHeapSize / 1048576U + "MB)";
	}

	public int Count (string index, string nodename) {
		XmlNode root =  loader_instance.data.SelectSingleNode(LoadUri.getSelectNodeString(index));
		return root.SelectNodes(nodename).Count;
	}
	
	void information_hidden () {
		DataDownloadController.Instance.DownloadCheckUISetActive (false);
	}
	
	void information (LoadAssetBundles_Containts hundle) {
		DataDownloadController.Instance.DownloadCheckUISetActive (true);
	}

	void information (object[] args) {

	}
	
	/// <summary>
	/// Exits silently if the catalog is not loaded or either node is missing. The first attribute
	/// of the first matching version node becomes the global bundle major version.
	/// </summary>
	public void get (Action<ABundleHundler> postAction, Action callback, string index, string nodename, bool view_information = true) {
		if (loader_instance == null || loader_instance.data == null) {
			return;
		}


		XmlNode cbn = loader_instance.data.SelectSingleNode(LoadUri.getSelectNodeString(LoaderSetting.assetbundle_content_major_version));
		if (cbn == null)
			return;
		
		if (cbn.SelectNodes(nodename).Count < 1)
			return;
		
		UrlTarget.BUNDLE_MAJOR_VERSION = cbn.SelectSingleNode(nodename).Attributes[0].Value;

		XmlNode root = loader_instance.data.SelectSingleNode(LoadUri.getSelectNodeString(index));
		if (root == null)
			return;
		
		if (root.SelectNodes(nodename).Count < 1)
			return;

		var _hundle_entries_list = new Dictionary<string, ABundleHundler>();
		var toLoadlist = new List<string>(); 

		foreach (XmlElement item in root.SelectNodes(nodename)) {
			var n = new ABundleHundler();
			var hundle = n.Set(getStreamLoader(), item, postAction);

			// Dictionary.Add throws ArgumentException if two catalog entries share a name.
			_hundle_entries_list.Add(hundle.name, hundle);
		}
		

		// The download list is computed from history before setAssets merges the handlers, and
		// only listed keys are passed on to loading.
		toLoadlist = getToLoadList(_hundle_entries_list);
		setAssets(_hundle_entries_list);


		information_reserve_collection.Clear();
		
		foreach (string item in toLoadlist.ToArray())
		{
			information_reserve_collection.Add(item, false);
		}

		LoadFromKeys (toLoadlist.ToArray(), callback, view_information, true);
	}

	/// <summary>
	/// isDLList makes finished bundles collect in NewAsset; get passes true, other callers default
	/// to false.
	/// </summary>
	public static void LoadFromKeys(string[] keys, Action callback, bool view_information = true, bool isDLList = false) {

		if (instance != null) {

			instance.StartCoroutine(instance._LoadFromKeys(keys, callback, view_information, isDLList));
		}
	}



	public static void StopLoadFromKeys() {
		if (instance != null) {
			// Stops every coroutine on this component, including pending unloads, not only loading
			// passes.
			instance.StopAllCoroutines();
		}
	}

	IEnumerator _LoadFromKeys(string[] keys, Action callback, bool view_information = true, bool isDLList = false) {

		Debug.Log("2.load list at...{0}", string.Join(",", keys));

		NewAsset.Clear();

		// Read once per pass, so history written while this pass runs is not seen by later keys.
		var SaveDataOfAssetBundleHistory_ = SaveDataOfAssetBundleHistory;

		foreach (string keyRef in keys) {
			string key = keyRef;
			if (information_reserve_collection.ContainsKey(key)) {
				information_reserve_collection[key] = true;
			}

			// Waits for the key to be registered in the assets map, by get or setAssets, before it
			// can be loaded.
			if (!getAssets().ContainsKey(key)) {
				var shouldTryLoop = new TryLoop();
				shouldTryLoop.setMethod(() => {
					return !getAssets().ContainsKey(key);
				});

				while (shouldTryLoop.Next()) {
					yield return true;
				}

			}

			var hundle = getAssets()[key];
			// Another pass has already claimed this bundle, so this one only waits until it loads
			// or is marked as an error.
			if (hundle.isLoadEntry) {

				var loop = new TryLoop();
				loop.setMethod(() => {
					return !hundle.isError && table(hundle.name) == null;
				});

				while (loop.Next()) {
					yield return true;
				}

			} else {
				hundle.isLoadEntry = true;

				//처음 로드 시도
				if (table(hundle.name) == null || SaveDataOfAssetBundleHistory_.list.Where(c => hundle.isToLoad(c)).Count() > 0) {

					var ret2 = new TryLoop();
					ret2.setMethod(() => {
						// Waits while any loader component is still attached, so only one download
						// runs at a time on this object.
						return gameObject.GetComponents(typeof(LoadAssetBundles_Containts)).Length > 0;
					});

					while (ret2.Next()) {
						yield return true;
					}

					Debug.Log("3.load start  ... {0}", hundle.name);
					var loader = (gameObject.AddComponent(hundle.loader) as LoadAssetBundles_Containts);
						

					if (view_information)
						information(loader);

					var true_false = false;
					// The hash code and the current time are appended so repeated loads of the
					// same bundle get distinct queue names.
					string QueBoxName = hundle.name + "." + this.GetHashCode().ToString() + UnityEngine.Time.time;


					Func<bool> condition = () => {
						return loader.isLoaded();
					};
					Action finish = () => {
						Debug.Log("4.loaded  {0}, {1}", hundle.name, hundle.version);
						hundle.assetbundle = loader.data;
						hundle.isError = (loader.data == null);
						// The history is updated only after the result is checked, so a failed
						// download is not recorded with the catalog version.
						if (!hundle.isError)
							setToLoadList(key, hundle);

						if (hundle.postAction != null)
							hundle.postAction(hundle);
						// The data reference is cleared before the component is destroyed, so the
						// bundle stays owned only by the handler.
						loader.data = null;
						Destroy(loader);

						if (isDLList)
							NewAsset.Add(hundle);

						true_false = true;
					};


					UnityEngine.AssetBundle ab = table(hundle.name);
					if (ab != null) {
						// Unload(true) also destroys objects already created from the old bundle
						// before the new copy is fetched.
						ab.Unload(true);
						getAssets().Remove(name);
						yield return true;
					}

					QueboxCollection.createQueboxAndAddQue(QueBoxName, condition, finish);

					// load
					loader.Load(hundle);

					var __last_ret = new TryLoop();
					Func<bool> __last_method = () => {
						return true_false == false;
					};
					__last_ret.setMethod(__last_method);

					// Polls at the configured interval until finish has run, which the queue
					// triggers once condition reports the loader done.
					while (__last_ret.Next()) {
						yield return new WaitForSeconds(LoaderSetting.loadAssetBundleWaitInterval);
					}

					Debug.Log("5.finish  {0}, {1}", hundle.name, true_false);
				}
			}
		}

		Debug.Log("6.all finish  ... {0}/ NewAsset.Count? {1}", string.Join(",", keys), NewAsset.Count);
		if (view_information)
			information_hidden();

		// Throws NullReferenceException if the caller passed a null callback.
		callback();
	}

	

	private void setToLoadList(string assetname, ABundleHundler setting) {
		var data = SaveDataOfAssetBundleHistory;
		if (data.list.Count > 0) {
			for (int i = 0; i < data.list.Count; i ++) {
				var hundle = data.list.ElementAt(i);
				if (assetname == hundle.name) {
					// Removes existing history entries with this name before the fresh entry is
					// appended, so the latest download replaces them.
					data.list.RemoveAt(i);
				} 
			}
		}

		data.list.Add(new ABSettingFormat().Set(setting));

		SaveDataOfAssetBundleHistory = data;
	}


	/// <summary>
	/// Names never recorded are always queued. A recorded name is queued and marked forcedDL when
	/// isToLoad is true for any history entry, including entries stored under other names.
	/// </summary>
	private List<string> getToLoadList(Dictionary<string, ABundleHundler> _hundle_entries_list) {
		
		var data = SaveDataOfAssetBundleHistory;

		var _downlodlist = new List<string>();
		Action<string> PushToDownloadList = (string name) => {
			if (!_downlodlist.Contains(name)) {
				_downlodlist.Add(name);
			}
		};


		foreach (ABundleHundler hundle in _hundle_entries_list.Values) {

			//이전에 썼던 내역에 있었음. 체크하자.
			if (data.list.Where(c => c.name == hundle.name).Count() > 0) {

				for (int i = 0; i < data.list.Count; i++) {
					var found = data.list.ElementAt(i);

					if (hundle.isToLoad(found)) {
						PushToDownloadList(hundle.name);
						hundle.forcedDL = true;
					}
				}


				
			} 
			//아예 없었던 어셋번들
			else {
				PushToDownloadList(hundle.name);
			}
		}

		return _downlodlist;

	}

	/**
	 * @brief 다운로드경로 설정
	 */
	public AssetBundleDLFromXML setStreamLoader (Type t) {
		_streamloader = t;

		return this;
	}

	/**
	 * @brief 다운로드경로 확인
	 */
	public Type getStreamLoader () {
		return _streamloader;
	}

	public void OnDestroy () {
		if (loader_instance != null)
			Destroy(loader_instance.gameObject);
	}



	/**
	 * @brief  CheckNeedDownload
	 	returns the number of asset bundles that need to be downloaded.
	*/
	public int CheckNeedDownload () {

		// Runs the same catalog and history checks as get, with the bundle node name and content
		// ID path from LoaderSetting, but starts no download. It still sets the global major
		// version as a side effect.
		var node_name = LoaderSetting.assetbundle_node;

		if (loader_instance == null || loader_instance.data == null) {
			return 0;
		}

		var item_ver = LoaderSetting.assetbundle_content_major_version;
		var str_ver = LoadUri.getSelectNodeString(item_ver);
		var cbn = loader_instance.data.SelectSingleNode(str_ver);
		if (cbn == null)
			return 0;
		
		if (cbn.SelectNodes(node_name).Count < 1)
			return 0;


		UrlTarget.BUNDLE_MAJOR_VERSION = cbn.SelectSingleNode(node_name).Attributes[0].Value;

		var item_id = LoaderSetting.assetbundle_content_id;
		var str_id = LoadUri.getSelectNodeString(item_id);
		var root = loader_instance.data.SelectSingleNode(str_id);
		if (root == null)
			return 0;
		
		if (root.SelectNodes(node_name).Count < 1)
			return 0;
		

		var _hundle_entries_list = new Dictionary<string, ABundleHundler>();
		
		foreach (XmlElement item in root.SelectNodes(node_name)) {
			var n = new ABundleHundler();
			var hundle = n.Set(getStreamLoader(), item, (ABundleHundler a) => {return;});
			
			_hundle_entries_list.Add(hundle.name, hundle);
		}
		
		
		var toLoadlist = getToLoadList(_hundle_entries_list);

		return (toLoadlist != null) ? toLoadlist.Count : 0;
	}

}
