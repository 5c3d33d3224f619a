/*
 * On start, tears down the previous scene groups, clears cached voices and sounds, and unloads
 * unused assets. If a level name was stored, it then downloads the sound resources for that level.
 * Finally it hands control to the mission manager to load the next scene. Each step is a nested
 * coroutine that finishes before the next one starts.
 */
using UnityEngine;
using System.Collections;

public class cSceneConnection : MonoBehaviour {
	//このスクリプトがアタッチされたオブジェクトの場合、遷移時にシーンを削除する
	//Loadシーンのコンポーネントにシーン情報をセットして、来たシーンに配置する
	public string LoadSceneName;
	public cSceneGroup.Group SceneGroup;
	
	//遷移先シーンの名前
	public string NextSceneName;

	private AsyncOperation async;	// 非同期ロード用

	
	private IEnumerator Start () {
		yield return StartCoroutine(ReleasePreScene());
		string loadLevelName = (string)cTemporaryStorage.getInstance(false).Load("LoadLevelName");
		if (loadLevelName!=null){
			// The first argument is true only when the stored level name equals "race". Nothing is
			// downloaded when no name was stored.
			yield return StartCoroutine(SoundController.Instance.DownloadResourse(loadLevelName.Equals("race"), true));
		}
		yield return StartCoroutine(cMissionManager.LoadNextScene());
	}
	
	private void Update () {
	}
	
	
	private IEnumerator ReleasePreScene()
	{
		cSceneLoader loader = cSceneLoader.GetMan();
		if(loader == null)
		{
			yield break;
		}
		// Groups are destroyed one per frame, with a null yield between each pair.
		loader.DestroyScene(cSceneGroup.Group.Mission);
		yield return null;
		loader.DestroyScene(cSceneGroup.Group.Gacha);
		yield return null;
		loader.DestroyScene(cSceneGroup.Group.Doll);
		yield return null;
		loader.DestroyScene(cSceneGroup.Group.Home);
		yield return null;
		loader.DestroyScene(cSceneGroup.Group.Shop);
		yield return null;
		SoundController.Instance.DeleteVoice();
		SoundController.Instance.ClearCache();
		yield return new WaitForSeconds(0.1f);
		// Unused assets are unloaded only after the voice and sound caches are cleared, and the
		// forced garbage collection runs last.
		Resources.UnloadUnusedAssets();
		yield return new WaitForSeconds(0.1f);
		System.GC.Collect();
	}	
}
