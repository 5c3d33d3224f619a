/*
 * Loads typed assets out of bundles held by AssetBundleDLFromXML. The coroutine paths first ask
 * the controller to download a missing bundle and wait for it, then load the asset asynchronously.
 * They report the result through isLoaded and LoadAsyncResult, or yield it directly. The load
 * methods read synchronously and log an error when the bundle is absent.
 */
using UnityEngine;
using System.Collections;


public class FactoryAssetFromAssetBundle<T> where T : class {

	static object hundler = new object();

	

	public bool isLoaded { get; set; }

	public T LoadAsyncResult { get; set; }

	/// <summary>
	/// result is passed by value, so the assignment at the end does not reach the caller; the value
	/// is read from the loader and yielded as the last item instead.
	/// </summary>
	public static IEnumerator Load (string bundlename, string prefabname, T result) {

		var loader = new FactoryPrefabFromAssetBundle();
		// The load runs as a coroutine on the BackGroundFrame instance, while this enumerator only
		// polls isLoaded.
		LocationEntityBase<BackGroundFrame>.getInstance().StartCoroutine(loader.loadAsync(bundlename, prefabname));

		var loop = new TryLoop().setMethod(() => {
			return !loader.isLoaded;
		});
		while (loop.Next()) {
					yield return true;
		}

		result = loader.LoadAsyncResult as T;
		yield return result;

	}
	
	float progress_max { get { return 1f; } }
	float progress { get; set; }

	/**
	 * @brief 비동기로 Asset 로드
	 */
	public IEnumerator loadAsync(string name, string path, bool instantiate = true) {
		// Ends without setting isLoaded, so a caller polling isLoaded keeps waiting.
		if (AssetBundleDLFromXML.instance == null) {
			Debug.LogError("Missing asset! \n ...{0},  {1}", name, path);
			yield break;
		}

		//assetbundle load
		if (AssetBundleDLFromXML.instance.table(name) == null) {
			bool isFinish = false;
			var callback = new System.Action(() => {
					isFinish = true;
			});
			// The name must already be registered by AssetBundleDLFromXML.get, since _LoadFromKeys
			// waits until the key appears in the assets map.
			AssetBundleDLFromXML.LoadFromKeys(new [] { name }, callback, false);

			var loop2 = new TryLoop().setMethod(() => {
					return !isFinish;
			});

			while (loop2.Next()) {
					yield return true;
			}
		}

		// With an empty path only the bundle is fetched, and isLoaded is still set below.
		if (string.IsNullOrEmpty(path)) {
			//no asset!
		} else if (AssetBundleDLFromXML.instance.table(name) == null || !AssetBundleDLFromXML.instance.table(name).Contains(path)) {
			Debug.LogWarning("Missing asset! \n ...{0}: {1} / {2}: {3}", name, AssetBundleDLFromXML.instance.table(name), path, AssetBundleDLFromXML.instance.table(name) != null ? AssetBundleDLFromXML.instance.table(name).Contains(path).ToString() : "empty");
		}
		else {
			lock (hundler) {
				AssetBundle table = null;

				var preload = new TryLoop().setMethod(() => {
					// The assignment inside the check keeps the bundle found on the last poll for
					// the load below.
					if ((table = AssetBundleDLFromXML.instance.table(name)) == null)
						return true;
					else
						return false;
				});

				while (preload.Next()) {
					yield return true;
				}

				if (table == null) {
					Debug.LogError("Missing asset table!\n ...{0}", name);
					yield break;
				}

				var request = table.LoadAsync(path, typeof(T));

				var loop = new TryLoop().setMethod(() => {
						progress = request.progress;
						return !request.isDone;
				});

				while (loop.Next()) {
						yield return true;
				}

				if (request.asset != null) {
						// With instantiate true a new scene copy is returned; with false the
						// bundle's own asset is returned.
						LoadAsyncResult = (!instantiate ? request.asset as T : UnityEngine.Object.Instantiate(request.asset) as T);
				}
				else {
					Debug.LogWarning("Missing asset! \n...{0},  {1}", name, path);
				}
			}
		}

		isLoaded = true;
		yield break; 
	}

	public T0 load<T0> (string name, string path) where T0 : class {
		if (AssetBundleDLFromXML.instance.table(name) == null) {
			Debug.LogError("missing assetbundle at {0}", name);
			return null as T0;
		}

		// Throws NullReferenceException if no controller instance exists, because instance is
		// dereferenced directly.
		return AssetBundleDLFromXML.instance.table(name).Load(path, typeof(T0)) as T0;
	}

	public T load (string name, string path) {
		if (AssetBundleDLFromXML.instance.table(name) == null) {
			Debug.LogError("missing assetbundle at {0}", name);
			return null as T;
		}

		return AssetBundleDLFromXML.instance.table(name).Load(path, typeof(T)) as T;
	}

	/**
		@brief 비동기로 코루틴 로드
	 */
	public IEnumerator LoadAsync(string name, string path) {
		if (AssetBundleDLFromXML.instance.table(name) == null) {
			Debug.LogError("missing assetbundle at {0}", name);
			yield break;
		}

		var request = AssetBundleDLFromXML.instance.table(name).LoadAsync(path, typeof(T));
		// The request is yielded so a calling coroutine resumes when it completes and reads the
		// asset from it.
		yield return request;
		
	}

}
