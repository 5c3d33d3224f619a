/*
 * Runs the asset bundle download step as a scene in the common group, keyed by its attached object
 * name. On start it reloads the download record, then sorts the bundle names by prefix and loads a
 * selection of them through AssetBundleDLFromXML. When loading completes, ExeFinish clears the
 * bundle location, ends the menu manager's download state and runs the callback stored by
 * SetCallback. SetActive shows or hides the shared download progress display, with the bar derived
 * from the reserve map, where each entry marked true counts as done. SetCallback must run before
 * loading completes for its callback to be called.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using System.Linq;

public class cScrDataDownloadCheck : cScene {

	public const string mAttachObjectName = "DataDownloadCheck";
	/// <summary>
	/// True until the first activation, so the camera depth change in SetActive happens once per
	/// instance.
	/// </summary>
	private bool mFirstDownload = true;
	private Action finishCallback;

	/// <summary>
	/// Returns the reserve map that AssetBundleDLFromXML holds, so counts read here follow that
	/// class's updates.
	/// </summary>
	public static Dictionary<string, bool> reserve { get { return AssetBundleDLFromXML.information_reserve_collection; } }


	/// <summary>
	/// シーンを開始する
	/// </summary>
	public static void StartScene() {
		cSceneLoader.GetMan().StartScene(cSceneGroup.Group.Common, mAttachObjectName, false);
	}
	
	/// <summary>
	/// シーンを終了する
	/// </summary>
	public static void EndScene() {
		cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Common, mAttachObjectName, false);
	}

	/// <summary>
	/// シーンを切り替える
	/// </summary>
	public static void ChangeScene() {
		cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Common, mAttachObjectName, false,true);
	}
	
	/// <summary>
	/// シーンが開始しているか
	/// </summary>
	/// <returns></returns>
	public static bool IsActiveScene() {
		return cSceneLoader.GetMan().IsActiveScene(cSceneGroup.Group.Common, mAttachObjectName);
	}
	
	/// <summary>
	/// シーンにアタッチされているオブジェクトを取得する
	/// </summary>
	/// <returns></returns>
	public static GameObject GetSceneObject() {
		return cSceneLoader.GetMan().GetSceneObject(cSceneGroup.Group.Common, mAttachObjectName);
	}

	private static void ChangeMenuScene()
	{
		cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Common, mAttachObjectName, false,true);
	}

    public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
    {
        base.ListenSceneBootPhaseWaitMessage(listener);
    }

    public override void SceneStartNortifyMessage( IWaitListener listener )
	{
		base.SceneStartNortifyMessage( listener );

        Debug.Log("----- start Loading AssetBundles.");

        Action callback = () =>
        {
            Debug.Log("----- loading done. and boot next-scene.");
            this.DownloadFinish();
        };

        // keys is the shared NeedBundles collection; the loop below appends names with the listed
        // prefixes to it.
        var keys = cScrLoginCheck.NeedBundles;

        // Passed to Reload below as its callback, so the bundle list is read after the download
        // record is reloaded.
        var load = new Action(() =>
        {
            var exclude_keys = new List<string>();
            var all_keys = AssetBundleDLFromXML.getAssets();

            // Each bundle name takes one of three paths: it is added to keys for the first group
            // of prefixes, skipped for the background, motion, event and scenario prefixes, or
            // collected into exclude_keys, which is the list handed to LoadFromKeys.
            foreach (var key_pair in all_keys)
            {
                var key = key_pair.Value.name;

                if (key.StartsWith("Dolls_"))
                {
                    keys.Add(key);
                    continue;
                }

                if (key.StartsWith("Parts_"))
                {
                    keys.Add(key);
                    continue;
                }

                if (key.StartsWith("Hairs_"))
                {
                    keys.Add(key);
                    continue;
                }

                if (key.StartsWith("Compe"))
                {
                    keys.Add(key);
                    continue;
                }

                // The exact name voice_packs fails this test and, matching none of the later
                // prefixes, lands in exclude_keys; mot_000 does the same below.
                if (key.StartsWith("voice_") && key != "voice_packs")
                {
                    keys.Add(key);
                    continue;
                }

                if (key.StartsWith("mot_") && key != "mot_000")
                {
                    keys.Add(key);
                    continue;
                }

                if (key.StartsWith("BG_") || key.StartsWith("Motions_") || key.StartsWith("EventData_") || key.StartsWith("Event_BG_") || key.StartsWith("Scenario_"))
                {
                    continue;
                }

                exclude_keys.Add(key_pair.Value.name);
            }

            string[] loaded_keys = exclude_keys.ToArray();


            // callback runs when this load finishes, leading to DownloadFinish and ExeFinish.
            AssetBundleDLFromXML.LoadFromKeys(loaded_keys, callback, false, false);
        });
	
		// 整合性データのダウンロード記録をリロード
		IAssetBundleDL<AssetBundleLoading>.Reload(load);


    }
	
	public void SetActive(bool bActive)
	{
		if (bActive) {
			// ChangeCameraDepth is called with -1 only on the first activation, while every
			// deactivation calls it with 1.
			if (this.mFirstDownload) {
				cDataCheck.ChangeCameraDepth(-1, false);
				this.mFirstDownload = false;
			}


			// Starts the controller only when it is not already running, so repeated
			// SetActive(true) calls just refresh the bar.
			if (!DataDownloadController.Instance.IsDownloadActive()) {
				DataDownloadController.Instance.DownloadStart();
			}
			
			// ロードバーに渡す数値を計算
			var gathered = reserve.ToArray().Where(c => c.Value == true);
			DataDownloadController.Instance.Loading(gathered.Count(), reserve.Count());
		}
		else {
			DataDownloadController.Instance.DownloadFinish(true);
			DataDownloadController.Instance.DownloadEnd();
			cDataCheck.ChangeCameraDepth(1, false);
		}
		
	}

	/// <summary>
	/// When run as a coroutine, it waits one frame before finishing.
	/// </summary>
	IEnumerator DownloadWait() {
		yield return null;
		this.ExeFinish ();
	}

	public void SetCallback(Action callback) {
		finishCallback = callback;
	}

	private void DownloadFinish() {
        this.ExeFinish ();
    }

	/// <summary>
	/// Shared finishing step; the callback runs last, after the location is cleared and the menu
	/// manager's download state has ended.
	/// </summary>
	private void ExeFinish() {

		LocationEntityBase<AssetBundleLoading>.ClearLocation();

		cMenuManager.GetManager().DownloadEnd();
		if (finishCallback != null) {
			finishCallback.Invoke();
		}

	}
}
