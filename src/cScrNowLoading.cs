/*
 * Static helpers that start, end and query the loading scene named by mAttachObjectName in the
 * Common group, each one a single call on the scene loader.
 */
using UnityEngine;


public class cScrNowLoading : cScene
{
	public const string mAttachObjectName = "NowLoading";

	public  cScrNowLoading()
	{
	}

	//通信用ローディング画面を開始する
	public static void StartScene() {
		cSceneLoader.GetMan().StartScene(cSceneGroup.Group.Common,mAttachObjectName);
	}

	//通信用ローディング画面を終了する
	public static void EndScene() {
		cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Common,mAttachObjectName);
	}

	//通信用ローディング画面が動作中か調べる
	public static bool IsActiveScene() {
		return cSceneLoader.GetMan().IsActiveScene(cSceneGroup.Group.Common,mAttachObjectName);
	}

}
