using UnityEngine;

/// <summary>
/// データチェックシーン(data)の制御. Runs the download check, then opens the requested level, where
/// the game starts at the title.
/// </summary>
public class cDataCheck : MonoBehaviour
{
	private static cBootstrap.eUnityScene mNextScene = cBootstrap.eUnityScene.Menu;
	private static cDataCheck mInstance = null;

	/// <summary>
	/// データチェックシーンを開き, その後 nextScene へ進む.
	/// </summary>
	public static void Boot(cBootstrap.eUnityScene nextScene)
	{
		mNextScene = nextScene;
		Application.LoadLevel((int)cBootstrap.eUnityScene.Data);
	}

	/// <summary>
	/// このシーンのカメラの深度を変える: by the given amount, or to it when bAbsolute.
	/// </summary>
	public static void ChangeCameraDepth(int depth, bool bAbsolute)
	{
		if (mInstance == null)
		{
			return;
		}
		Camera camera = mInstance.GetComponent<Camera>();
		camera.depth = bAbsolute ? depth : camera.depth + depth;
	}

	private void Awake()
	{
		mInstance = this;
	}

	private void Start()
	{
		SingletonBehaviour<DataDownloadController>.Instance.DownloadCheckStart(DataCheckEnd);
	}

	private void DataCheckEnd()
	{
		Application.LoadLevel((int)mNextScene);
		cMenuManager.GetManager().GameStart();
		cScrTitle.ChangeScene();
	}
}
