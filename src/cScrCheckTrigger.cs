/*
 * Scene that sends a check-trigger request during preload and ends itself when the request
 * returns. co_CheckTrigger puts a cCheckTriggerRequest on a new GameObject and starts it silently
 * with this scene's group and name. Both the success and title-back callbacks go to
 * CloseCheckTrigger, and DestroyCallback removes the object. The other scene hooks only call the
 * base.
 */
using UnityEngine;
using System.Collections;

//-----------------------------------------------------------
/// <summary>
/// トリガーのＤＯＭ読み込み
/// </summary>
public class cScrCheckTrigger: cScene
{
	//==================================================
	// system
	//==================================================

	/// <summary>
	/// プリロードの最初に呼ばれる
	/// </summary>
	public override void ListenPreloadSceneWaitMessage( IWaitListener listener )
	{
		base.ListenPreloadSceneWaitMessage( listener );

		// Nothing here waits for the reply; the coroutine yields once after starting the request.
		StartCoroutine( "co_CheckTrigger" );
	}

	/// <summary>
	/// BootPhaseのWait受けたときに呼ばれる
	/// </summary>
	public override void ListenSceneBootPhaseWaitMessage( IWaitListener listener )
	{
		base.ListenSceneBootPhaseWaitMessage( listener );

	}

	/// <summary>
	/// Startingのwait受けたときに呼ばれる
	/// </summary>
	public override void ListenSceneStartingWaitMessage( IWaitListener listener )
	{
		base.ListenSceneStartingWaitMessage( listener );
	}


	/// <summary>
	/// 開始命令
	/// </summary>
	public override void SceneStartNortifyMessage( IWaitListener listener )
	{
		base.SceneStartNortifyMessage( listener );
	}

	/// <summary>
	/// Endingのwait受けたときに呼ばれる
	/// </summary>
	public override void ListenSceneEndingWaitMessage( IWaitListener listener )
	{
		base.ListenSceneEndingWaitMessage( listener );
	}

	/// <summary>
	/// Shutdownのwait受けたときに呼ばれる
	/// </summary>
	public override void ListenSceneShutdownWaitMessage( IWaitListener listener )
	{
		base.ListenSceneShutdownWaitMessage( listener );
	}

	/// <summary>
	/// 終了時に呼ばれる
	/// </summary>
	public override void SceneEndNortifyMessage( IWaitListener listener )
	{
		base.SceneEndNortifyMessage( listener );
	}
	
	//==================================================
	// game progress
	//==================================================
	/// <summary>
	/// アプリの状態チェック
	/// </summary>
	private IEnumerator co_CheckTrigger()
	{
		GameObject	apiRequest = new GameObject( "CheckTrigger" );
		var script = apiRequest.AddComponent<cCheckTriggerRequest>();
		script.AttachComponent();
		script.SucceededCallback = () =>
		{
			CloseCheckTrigger();
		};
		// The title-back path ends the scene the same way as success.
		script.TitleBackCallback = () =>
		{
			CloseCheckTrigger();
		};
		script.DestroyCallback = () =>
		{
			Destroy( apiRequest );
		};
		script.SilentReqStart( SceneGroup, SceneName, true );

		yield return null;
	}

	/// <summary>
	/// チェック終了処理
	/// </summary>
	private void CloseCheckTrigger()
	{
		// Ends the scene by the fixed name CheckTrigger in the Common group.
		cSceneLoader.GetMan().EndScene( cSceneGroup.Group.Common, "CheckTrigger", false );
	}
}
