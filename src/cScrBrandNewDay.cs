/*
 * Scene that sends a day-change request during preload and closes itself when the request returns.
 * The preload hook starts co_BrandNewDayRequest, which launches the request coroutine and waits
 * each frame until a callback sets mbDownloadFinished. The success path and the title-back path
 * both mark it finished and call CloseBrandNewDay. CloseBrandNewDay stores a date-change marker,
 * refreshes navigation and ends the Common-group BrandNewDay scene. Only the success path adds
 * tutorial dummy progress. The other scene hooks only call the base.
 */
using UnityEngine;
using System.Collections;

//-----------------------------------------------------------
/// <summary>
/// 日付変更のチェック
/// </summary>
public class cScrBrandNewDay : cScene
{
	//==================================================
	// system
	//==================================================
	bool mbDownloadFinished;
	/// <summary>
	/// Set true on the title-back path and false on success.
	/// </summary>
	bool mbDownloadError;

	/// <summary>
	/// プリロードの最初に呼ばれる
	/// </summary>
	public override void ListenPreloadSceneWaitMessage( IWaitListener listener )
	{
		base.ListenPreloadSceneWaitMessage( listener );

		// The request starts at preload, ahead of the scene's other hooks.
		StartCoroutine("co_BrandNewDayRequest");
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
	
	private IEnumerator co_BrandNewDayRequest()
	{
		mbDownloadFinished = false;
		mbDownloadError = false;
		
		StartCoroutine("co_BrandNewDay");

		// If neither callback fires, this loop keeps waiting.
		while( !mbDownloadFinished )
		{
			yield return null;
		}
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
	/// 次の日になったかどうかチェック
	/// </summary>
	private IEnumerator co_BrandNewDay()
	{
		// The request lives on its own GameObject, which DestroyCallback removes.
		GameObject	apiRequest = new GameObject( "BrandNewDay" );
		var script = apiRequest.AddComponent<cStartUpBrandNewDayRequest>();
		script.AttachComponent();
		//通信成功
		script.SucceededCallback = () =>
		{
			mbDownloadFinished = true;
			mbDownloadError = false;
			// Only the success path records tutorial dummy progress; both paths then close the
			// scene.
			SingletonBehaviour< cTutorial >.Instance.AddDummyProgress();
			CloseBrandNewDay();
		};
		//通信エラー
		script.TitleBackCallback = () =>
		{
			mbDownloadFinished = true;
			mbDownloadError = true;
			CloseBrandNewDay();
		};
		script.DestroyCallback = () =>
		{
			Destroy( apiRequest );
		};

		script.SilentReqStart( SceneGroup, SceneName, true );

		yield return null;
	}

	/// <summary>
	/// 終了処理
	/// </summary>
	private void CloseBrandNewDay()
	{

		cTemporaryStorage	tempStorage = SingletonFactory< cTemporaryStorage >.getInstance();
		if( tempStorage != null )
		{
			// Stores 1 under DATE_CHANGE in the shared temporary storage before navigation is
			// refreshed.
			tempStorage.Save(Common.Game.Const.eTemporaryStorage.DATE_CHANGE, 1);
		}
		cScrNavigation.UpdateInfo();

		// Ends the scene by its fixed name in the Common group.
		cSceneLoader.GetMan().EndScene( cSceneGroup.Group.Common, "BrandNewDay", false );
	}
}
