/*
 * Quit-confirmation scene in the Common group. Boot enables the UI camera and blocks touch,
 * remembering the camera's previous state. Start wires the window buttons and sets Time.timeScale
 * to 0. Ending restores the camera state and any dialog camera it deactivated. End restores time
 * scale and touch, and in race levels re-applies the round's pause state. The buttons call
 * ApplicationEnd to quit or Cancel to end the scene, and the back key also reaches Cancel.
 */
using UnityEngine;

//-----------------------------------------------------------
/// <summary>
/// アプリケーション終了.
/// </summary>
public class cScrApplicationEnd : cScene 
{
	//=============================================
	// public
	//=============================================
	public	cButtonEvent[]	mButtonList;

	//=============================================
	// private
	//=============================================
	private bool	mbEnableCamera = false;
	private Camera	mErrorCamera = null;

	/// <summary>
	/// Path prefix joined with each cButtonEvent.buttonName when the buttons are wired in
	/// SceneStartNortifyMessage.
	/// </summary>
	private string	mRootObjectName				= "Common/common11/Anchor(center)/center_scale/cmn_window01/";

	//==================================================
	// system
	//==================================================


	/// <summary>
	/// BootPhaseのWait受けたときに呼ばれる
	/// </summary>
	public override void ListenSceneBootPhaseWaitMessage( IWaitListener listener )
	{
		base.ListenSceneBootPhaseWaitMessage( listener );

		if( mGUIObjectNames != null && mGUIObjectNames.Length > 0 )
		{
			InitRoot( mGUIObjectNames[0] );
		}

		// タッチを不可にする
		cUtl.s_bTouchDisabled = true;

		// UIカメラを有効化
		mbEnableCamera = cNguiUtl.IsEnableUICamera();

		// The state read just before is restored in ListenSceneEndingWaitMessage.
		cNguiUtl.EnableUICamera( true );

		// Cameraの影をセット
		var dlgCam = cDialogCamera.Get( 19, 100 );
	}

	public override void ListenSceneStartingWaitMessage( IWaitListener listener )
	{
		base.ListenSceneStartingWaitMessage( listener );

		// 通信エラーが出してたらSetActiveをfalseにする(犠牲にしてあげる)
		mErrorCamera = cDialogCamera.Get( 18, 100 );
		// The hidden camera is kept in a field so the ending step can reactivate it.
		if ( mErrorCamera != null )
		{
			mErrorCamera.gameObject.SetActive( false );
		}
	}

	/// <summary>
	/// 開始命令
	/// </summary>
	public override void SceneStartNortifyMessage( IWaitListener listener )
	{
		base.SceneStartNortifyMessage( listener );

		// Each entry binds a button under mRootObjectName to a method on this scene, named by
		// methodName.
		foreach( cButtonEvent buttonData in mButtonList )
		{
			cButtonUtl.AddButtonEvent( mRootObjectName + buttonData.buttonName, this, buttonData.methodName );
		}

		// 一旦すべて停止
		if( Application.loadedLevelName == "race" || Application.loadedLevelName == "race_standby" )
		{
			// Time-scaled updates are frozen while the dialog is open; SceneEndNortifyMessage sets
			// the scale back to 1.
			Time.timeScale	= 0f;
		}
		else
		{
			Time.timeScale	= 0f;
		}
	}

	public override void ListenSceneEndingWaitMessage(IWaitListener listener)
	{
		base.ListenSceneEndingWaitMessage(listener);

		cNguiUtl.EnableUICamera( mbEnableCamera );

		// エラーたおして死んだカメラがあれば復活
		if ( mErrorCamera != null )
		{
			mErrorCamera.gameObject.SetActive( true );
			// Cleared after reactivation so the camera is restored only once.
			mErrorCamera = null;
		}
	}

	public override void SceneEndNortifyMessage(IWaitListener listener)
	{
		base.SceneEndNortifyMessage(listener);

		// レースシーンでのみ動作
		if( Application.loadedLevelName == "race" || Application.loadedLevelName == "race_standby" )
		{
			Time.timeScale	= 1f;
			cRound	round = cRound.GetManager();
			if( round != null )
			{
				// Once time runs again, the round's OnPause receives IsRunningRace()'s result.
				if( round.IsRunningRace() == true )
				{
					round.OnPause( true );
				}
				else
				{
					round.OnPause( false );
				}
			}
		}
		else
		{
			Time.timeScale	= 1f;
		}

		// タッチの不可を解除
		cUtl.s_bTouchDisabled = false;

		// メニューから終了のコール終了
		cMenuManager.GetManager().CancelApplicationEnd();
	}

	private void ApplicationEnd()
	{
		Application.Quit();
	}

	private void Cancel()
	{
		// Ends this scene, then sends a back-key message to the Home group tagged with this
		// scene's name.
		cSceneLoader.GetMan().EndScene( cSceneGroup.Group.Common, "ApplicationEnd", false );

		cSceneLoader.SendBackKeyMessage( cSceneGroup.Group.Home, true, "ApplicationEnd" );
	}

	/// <summary>
	/// バックキー
	/// </summary>
	protected override void OnBackButton()
	{
		if( m_state == eState.Main && m_root != null )
		{
			// TweenがPlay中であれば終わるまでは無効
			TweenScale[]	tweenList = m_root.GetComponentsInChildren<TweenScale>();
			// While any scale tween under the root is enabled, the back key is ignored.
			if( tweenList != null )
			{
				foreach( TweenScale tween in tweenList )
				{
					if( tween.enabled == true )
					{
						return;
					}
				}
			}

			// バックボタンを押した時のSE
			cButtonExpand	button = m_root.GetComponentInChildren<cButtonExpand>();
			if( button != null )
			{
				button.SendMessage( "PlaySE" );
			}

			// Reaches the private Cancel by name.
			SendMessage( "Cancel" );
		}
	}

	public static bool IsActiveScene()
	{
		return cSceneLoader.GetMan().IsActiveScene( cSceneGroup.Group.Common, "ApplicationEnd" );
	}
}
