/*
 * Runs the login sequence as a scene. On Boot a coroutine chains server requests for
 * authorization, master data, user initialization and user data, each started only if the previous
 * one reported success through the shared mbConectSuccess flag. Between them it waits for
 * LoadedBundle to turn true, then either plays the login tutorial or moves to the menu. The
 * connection service stays in ManualON mode while the chain runs and is set back to Automatic when
 * it finishes or the scene ends. Shutdown saves 0 for the stored date-change value and marks album
 * data.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Common.Game.Const;

public class cScrLoginCheck : cScene {

	private bool mbConnectContinue;

	/// <summary>
	/// Static and created lazily by NeedBundles, so it is shared by every instance; it is emptied
	/// once LoadedBundle is true.
	/// </summary>
	private static List<string> m_needBundles;

	/// <summary>
	/// Reset to false at the start of each request coroutine and set true only by that request's
	/// success callback, so after each step it reports that step alone.
	/// </summary>
	private bool mbConectSuccess;

	public static List<string> NeedBundles
	{
		get{
			if(m_needBundles == null){
				m_needBundles = new List<string>();
			}
			return m_needBundles;
		}
	}

	/// <summary>
	/// リソース読み込み完了判定.
	/// </summary>
	public static bool LoadedBundle {get; set;}

	//----- method -----

	/// <summary>
	///	BootPhase.
	/// </summary>
	public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
	{
		base.ListenSceneBootPhaseWaitMessage(listener);

		// While false, co_NowLoadingEnd switches the connection mode back to Automatic at Ending.
		mbConnectContinue = false;

		// Started by name so ListenSceneEndingWaitMessage can stop it with StopCoroutine by the
		// same name.
		StartCoroutine("co_LoginCheck");
	}

	public override void ListenSceneStartingWaitMessage(IWaitListener listener)
	{
		base.ListenSceneStartingWaitMessage(listener);
	}

	public override void SceneStartNortifyMessage (IWaitListener listener)
	{
		base.SceneStartNortifyMessage(listener);
	}

	public override void ListenSceneEndingWaitMessage(IWaitListener listener)
	{
		base.ListenSceneEndingWaitMessage(listener);
		// Ending holds the listener for one frame through co_NowLoadingEnd and stops the login
		// chain wherever it has got to.
		StartCoroutine( "co_NowLoadingEnd", listener);
		// チェック中コルーチン終了.
		StopCoroutine("co_LoginCheck");
	}

	public override void SceneEndNortifyMessage(IWaitListener listener)
	{
		base.SceneEndNortifyMessage(listener);
	}

	public override void ListenSceneShutdownWaitMessage(IWaitListener listener)
	{
		base.ListenSceneShutdownWaitMessage(listener);

		cTemporaryStorage temporaryStorage = SingletonFactory<cTemporaryStorage>.getInstance(false);

		if (temporaryStorage != null) {
			temporaryStorage.Save(eTemporaryStorage.DATE_CHANGE, 0);
		}

		cDataUpdateSignalsUtl.MarkAlbumAll();
	}

	/// <summary>
	/// ロード処理終了.
	/// </summary>
	private IEnumerator co_NowLoadingEnd(IWaitListener listener)
	{
		// Enter and Exit bracket one frame, so the ending phase waits until the mode change has
		// been made.
		listener.Enter(this);

		// 現在ロード中表示を削除.
		if (!mbConnectContinue) {
            SingletonBehaviour<ConnectServiceManager>.Instance.SetMode(ConnectServiceManager.ServiceMode.Automatic);
		}
		yield return null;

		listener.Exit(this);
	}

	/// <summary>
	/// ローディング遷移チェック.
	/// </summary>
	IEnumerator co_LoginCheck()
	{
        SingletonBehaviour<ConnectServiceManager>.Instance.SetMode(ConnectServiceManager.ServiceMode.ManualON);

		yield return StartCoroutine("co_Authorization");

		if (mbConectSuccess) {
			yield return StartCoroutine("co_LoadingMasterData");
		}

		// This wait runs even after a failed request; NeedBundles is cleared only after the flag
		// turns true.
		while (!LoadedBundle) {
			yield return null;
		}
		NeedBundles.Clear();

		if (mbConectSuccess) {
			// An account that is not fixed skips user/initialize and user/data: it sets stamina,
			// plays the login tutorial and ends the chain here with Automatic mode.
			if(!cUserDataManager.GetManager().IsFixedAccount()){
				// BtlInit.txt内でSerializeonGUIを使用しているため、使用せずに関数のみ使用.
				cUserDataManager.GetManager().SetStaminaInfo();
		        SingletonBehaviour<cTutorial>.Instance.PlayTutorial(cTutorial.enmType.Login);
                SingletonBehaviour<ConnectServiceManager>.Instance.SetMode(ConnectServiceManager.ServiceMode.Automatic);
				yield break;
			}
			else{
				// user/initializeリクエスト.
				yield return StartCoroutine("co_UserInitialize");
			}
		}

		if (mbConectSuccess) {
			// user/dataリクエスト.
			yield return StartCoroutine("co_LoadingUserData");
		}
		if (mbConectSuccess) {

			// tutorialオブジェクト作成.
			SingletonBehaviour<cTutorial>.Instance.InitStatus( cUserDataManager.GetManager().GetTutorialProgress() );
			// When the tutorial state leads from login to an event, the dedicated loading scene is
			// ended first if active and the login tutorial plays; otherwise the menu opens.
			if( SingletonBehaviour<cTutorial>.Instance.IsLoginToEvent()){
				if(cScrDedicatedLoading.IsActiveScene()){
					cScrDedicatedLoading.EndScene();
				}
				SingletonBehaviour<cTutorial>.Instance.PlayTutorial(cTutorial.enmType.Login);
			}
			else {
				OpenMenu();
			}
		}
        // Reached after a failed step too, so the mode is reset whichever step stopped the chain.
        SingletonBehaviour<ConnectServiceManager>.Instance.SetMode(ConnectServiceManager.ServiceMode.Automatic);
	}
	/// <summary>
	/// Authorization
	/// </summary>
	/// <returns></returns>
	IEnumerator co_Authorization(){
		mbConectSuccess = false;

		GameObject apiRequest = new GameObject ("Authorization");
		cAuthorizationRequest script = apiRequest.AddComponent<cAuthorizationRequest>();
		script.ServiceMode = ConnectServiceManager.ServiceMode.ManualON;
		script.AttachComponent();
		script.SucceededCallback = delegate()
		{
			mbConectSuccess = true;
		};
		// Missing-account and version errors switch to Automatic and show the login error dialog;
		// the success flag stays false, so the later steps are skipped.
		script.MissingAccountCallback = delegate()
		{
			script.ServiceMode = ConnectServiceManager.ServiceMode.Automatic;
			AuthorizationError();
		};
		script.VersionErrorCodeCallback = delegate()
		{
			script.ServiceMode = ConnectServiceManager.ServiceMode.Automatic;
			AuthorizationError();
		};
		script.ErrorStartCallback = delegate()
		{
			script.ServiceMode = ConnectServiceManager.ServiceMode.Automatic;
		};
		script.TitleBackCallback = delegate()
		{
			script.ServiceMode = ConnectServiceManager.ServiceMode.Automatic;
		};
		// The request object is destroyed through its own callback.
		script.DestroyCallback = delegate()
		{
			DestroyObject(apiRequest);
		};
		// 待機.
		while ( script.IsWaitingRequest() ) {
			yield return null;
		}
		yield return null;
	}

	/// <summary>
	/// LoadingMasterData
	/// </summary>
	/// <returns></returns>
	IEnumerator co_LoadingMasterData(){
		mbConectSuccess = false;

		// LoadingMasterData.
		GameObject apiRequest = new GameObject ("LoadingMasterData");
		cLoadingMasterDataRequest script = apiRequest.AddComponent<cLoadingMasterDataRequest>();
		script.ServiceMode = ConnectServiceManager.ServiceMode.ManualON;
		script.AttachComponent();
		script.SucceededCallback = delegate()
		{
			mbConectSuccess = true;
		};
		script.ErrorStartCallback = delegate()
		{
			script.ServiceMode = ConnectServiceManager.ServiceMode.Automatic;
		};
		script.TitleBackCallback = delegate()
		{
			script.ServiceMode = ConnectServiceManager.ServiceMode.Automatic;
		};
		script.DestroyCallback = delegate()
		{
			DestroyObject(apiRequest);
		};
		// 待機.
		while ( script.IsWaitingRequest() ) {
			yield return null;
		}
		yield return null;
	}

	/// <summary>
	/// user/initializeリクエスト.
	/// </summary>
	IEnumerator co_UserInitialize(){
		mbConectSuccess = false;
		GameObject apiRequest = new GameObject ("UserInitialize");
		cUserInitializationRequest script = apiRequest.AddComponent<cUserInitializationRequest>();
		script.ServiceMode = ConnectServiceManager.ServiceMode.ManualON;
		script.AttachComponent();
		script.SucceededCallback = delegate()
		{
			mbConectSuccess = true;
		};
		script.ErrorStartCallback = delegate()
		{
			script.ServiceMode = ConnectServiceManager.ServiceMode.Automatic;
		};
		script.TitleBackCallback = delegate()
		{
			script.ServiceMode = ConnectServiceManager.ServiceMode.Automatic;
		};
		script.DestroyCallback = delegate()
		{
			DestroyObject(apiRequest);
		};
		// Unlike the other request coroutines, this one calls ReqStart itself before polling.
		script.ReqStart();
		// 待機.
		while ( script.IsWaitingRequest() ) {
			yield return null;
		}
		yield return null;
	}

	/// <summary>
	/// user/dataリクエスト.
	/// </summary>
	IEnumerator co_LoadingUserData(){
		mbConectSuccess = false;

		//user/data
		GameObject apiRequest = new GameObject("LoadingUserData");
		cLoadingUserDataRequest script = apiRequest.AddComponent<cLoadingUserDataRequest>();
		script.ServiceMode = ConnectServiceManager.ServiceMode.ManualON;
		script.AttachComponent();
		script.SucceededCallback = delegate()
		{
			mbConectSuccess = true;
		};
		script.ErrorStartCallback = delegate()
		{
			script.ServiceMode = ConnectServiceManager.ServiceMode.Automatic;
		};
		script.TitleBackCallback = delegate()
		{
			script.ServiceMode = ConnectServiceManager.ServiceMode.Automatic;
		};
		script.DestroyCallback = delegate()
		{
			DestroyObject(apiRequest);
		};
		while ( script.IsWaitingRequest() )
		{
			yield return null;
		}
		yield return null;
	}

	/// <summary>
	/// Authorization Error.
	/// </summary>
	private void AuthorizationError()
	{
		cMenuTextManager man = cMenuTextManager.GetManager();
		string[] input_texts = man.GetMenuTexts("LoginError");
		if(input_texts == null){return;}

		// Needs at least three texts: index 1 is the message and index 2 the second dialog
		// argument, while index 0 is not used here.
		if( input_texts.Length < 3 ){return;}
		string msg = input_texts[1];
		string point = input_texts[2];
		cScrCommon.ShowErrorDialogOK(msg, point);
	}

	/// <summary>
	/// Menuシーンへ移行.
	/// </summary>
	private void OpenMenu()
	{
		// Menuへ移行.
		cScrMenu.ChangeScene();
	}

}
