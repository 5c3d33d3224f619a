using UnityEngine;
using System.Collections;

/// <summary>
/// 起動シーン(boot)の制御. Asks the server for the API endpoint and the environment data, then hands
/// over to the data check, which opens the menu level.
/// </summary>
public class cBootstrap : MonoBehaviour
{
	/// <summary>
	/// Unityシーン, in build order (D.eUnityScene).
	/// </summary>
	public enum eUnityScene
	{
		Boot = (int)D.eUnityScene.boot,
		Data = (int)D.eUnityScene.data,
		Menu = (int)D.eUnityScene.menu,
	}

	/// <summary>
	/// 起動シーンからやり直す. A reboot also drops what is kept for one run of the game.
	/// </summary>
	public static void Boot(bool bReboot)
	{
		if (bReboot)
		{
			SingletonBehaviour<cMissionStampPreviewInfoDownloader>.Instance.RemoveCache();
		}
		Application.LoadLevel((int)eUnityScene.Boot);
	}

	private IEnumerator Start()
	{
		// The requests post to the server URL that cSceneLoader.Start sets up.
		while (ServerAccess.Instance.ServerURL == null)
		{
			yield return null;
		}

		// GetApiEndpoint.
		GameObject apiRequest = new GameObject("GetEndPoint");
		cGetEndPoint endPoint = apiRequest.AddComponent<cGetEndPoint>();
		endPoint.AttachComponent(SingletonBehaviour<ConfigSelector>.Instance.Comm.ClientVersion);
		endPoint.DestroyCallback = delegate()
		{
			Destroy(apiRequest);
		};
		endPoint.ReqStart();
		while (endPoint.IsWaitingRequest())
		{
			yield return null;
		}
		if (!endPoint.IsSucceeded())
		{
			yield break;
		}

		// GetEnvironmentData.
		GameObject envRequest = new GameObject("GetEnvironmentData");
		cGetEnvironmentData environment = envRequest.AddComponent<cGetEnvironmentData>();
		environment.AttachComponent();
		environment.DestroyCallback = delegate()
		{
			Destroy(envRequest);
		};
		environment.ReqStart();
		while (environment.IsWaitingRequest())
		{
			yield return null;
		}
		if (!environment.IsSucceeded())
		{
			yield break;
		}

		cDataCheck.Boot(eUnityScene.Menu);
	}
}
