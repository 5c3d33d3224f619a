/*
 * Runs the dialog where the player types a transfer ID and password to take over an account on
 * this device. The buttons only end the scene. The actual work happens in
 * ListenSceneShutdownWaitMessage, and only when Decide has set mbDecide. That method checks the
 * inputs with CheckTransfer and then either shows the error chosen by mErrorType or starts
 * co_ExeEndTakeover. That coroutine chains login, takeover completion, a second login, master data
 * and user data; each step clears and then sets the shared flag mbConectSuccess, so the first step
 * that fails skips all later ones.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameSys.Data.IDB.Impl;

///////////////////////////////////////////////////////////////////////////
///
/// cScrTransferAfter
/// シーン：コードで引継ぐ(引継完了以後処理)
///
///////////////////////////////////////////////////////////////////////////
public class cScrTransferAfter : cScene
{
	/// <summary>
	/// Reason for the last failed CheckTransfer. OpenError reads it to choose which error dialog to
	/// show.
	/// </summary>
	private eTakeoverErrorType mErrorType = eTakeoverErrorType.Default;
	/// <summary>
	/// Set only by Decide and cleared by Init each time the scene starts. While it is false,
	/// shutdown does no takeover work, so Cancel and Close simply close the window.
	/// </summary>
	private bool mbDecide = false;
	/// <summary>
	/// Result of the most recent request coroutine. Each co_ request method clears it first, and
	/// only its SucceededCallback sets it, so co_ExeEndTakeover reads it after every step to decide
	/// whether to go on.
	/// </summary>
	private bool mbConectSuccess = false;

	/// <summary>
	/// Same means the entered ID and password equal the takeover code stored on this device; every
	/// other rejection uses Default.
	/// </summary>
	private enum eTakeoverErrorType
	{
		Default = 0,
		Same,
	}
    /// <summary>
    /// Pairs child object names under mRootObjectName with the method of this class that cButtonUtl
    /// calls when that button is pressed.
    /// </summary>
    cScene.cButtonEvent[] mButtonList = new cScene.cButtonEvent[]
    {
		new cScene.cButtonEvent("cmn_button07(input)",		"Decide"),
		new cScene.cButtonEvent("cmn_button07(cancel)",		"Cancel"),
		new cScene.cButtonEvent("close_window",				"Close"),
    };

    /// <summary>
    /// Every button and input lookup appends a child name to this prefix, so it must match the
    /// scene hierarchy exactly.
    /// </summary>
    private string mRootObjectName = "Home/transfer04/" + "Anchor(center)/center_scale/cmn_window01/";
	private string mInitTransferIdObjectName = "cmn_input01";
	private string mPasswordObjectName = "cmn_input02";

	public cScrTransferAfter()
		: base()
	{
	}
	
	/// <summary>
	/// Roots the scene at the first configured GUI object name; with none configured, InitRoot is
	/// not called.
	/// </summary>
	public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
	{
		base.ListenSceneBootPhaseWaitMessage(listener);
		
		if (this.mGUIObjectNames != null &&
		    this.mGUIObjectNames.Length > 0) {
			this.InitRoot(this.mGUIObjectNames[0]);		
		}
	}	
	public override void ListenSceneStartingWaitMessage(IWaitListener listener)
	{
		base.ListenSceneStartingWaitMessage(listener);
		
		SoundController.Instance.PlaySfx(SoundController.SfxSituation.OpenDialog);		
	}	
	public override void SceneStartNortifyMessage(IWaitListener listener)
	{
		base.SceneStartNortifyMessage(listener);
		
		// Buttons are wired at start, and Init then clears mbDecide and both inputs, so a reopened
		// dialog begins empty and undecided.
		foreach(cScene.cButtonEvent pBtnEvent in this.mButtonList) {
			cButtonUtl.AddButtonEvent(this.mRootObjectName + pBtnEvent.buttonName, this, pBtnEvent.methodName);
		}

		this.Init();
	}
	public override void ListenSceneShutdownWaitMessage(IWaitListener listener)
	{
		base.ListenSceneShutdownWaitMessage(listener);
		
		// Without Decide this does nothing beyond the base call, which is how Cancel, Close and
		// the back key avoid any network work.
		if (this.mbDecide) {
		
			// The inputs are read here, during shutdown, so the input objects must still be
			// findable. If they are not, the getters return empty strings and the check fails as
			// Default.
			if (this.CheckTransfer()) {
				// The listener is passed in so the coroutine can call Enter before the network
				// sequence and Exit after it.
				this.StartCoroutine("co_ExeEndTakeover", listener);
			}
			else {
				this.OpenError();
			}		
		}
	}
	public override void SceneEndNortifyMessage(IWaitListener listener)
	{
		base.SceneEndNortifyMessage(listener);
	}
	
	private void Init()
	{
		this.mbDecide = false;
		this.InitInputText();
	}

	////////////////////////////////////////////////////////////////////////////////////////////
	IEnumerator co_ExeEndTakeover(IWaitListener listener)
	{
		// Paired with the Exit at the end. A failing step only skips the steps after it, so every
		// path still reaches that Exit.
		listener.Enter(this);

		//////////////////////////////////////////////////////

		bool bSuccess = false;

		/////////////////
		// API > ログイン(ManualON)

		ConnectServiceManager.Instance.SetMode(ConnectServiceManager.ServiceMode.ManualON);

		// ManualON is set for the whole chain and is only put back to Automatic after all steps
		// have run or been skipped.
		yield return this.StartCoroutine("co_Authorization");


		/////////////////
		// API > 引継ぎ完了(ManualON)
		if(this.mbConectSuccess)
		{
			yield return this.StartCoroutine("co_EndTakeover");
		}


		/////////////////
		// API > 引継ぎ完了成功ならログイン(ManualON)
		if(this.mbConectSuccess)
		{
			// bSuccess turns true as soon as the takeover step succeeds, before the second login
			// and the data loads. Example: EndTakeover succeeds but master data fails;
			// mbConectSuccess becomes false and user data is skipped, yet EndTakeoverSuccess is
			// still shown.
			bSuccess = true;
			yield return this.StartCoroutine("co_Authorization");
		}


		/////////////////
		// API > マスターデータ取得(ManualON)
		if(this.mbConectSuccess)
		{
			yield return this.StartCoroutine("co_LoadingMasterData");
		}


		/////////////////
		// API > ゲームデータ取得(ManualON)
		if(this.mbConectSuccess)
		{
			yield return this.StartCoroutine("co_LoadingUserData");
		}
		/////////////////

		if(bSuccess)
		{
			this.EndTakeoverSuccess();
		}

		// Reset on every path, including when the first login fails.
		ConnectServiceManager.Instance.SetMode(ConnectServiceManager.ServiceMode.Automatic);
		
		listener.Exit(this);
	}

	/// <summary>
	/// Creates a temporary GameObject carrying the request component, hooks its callbacks, polls
	/// IsWaitingRequest each frame and then destroys the object. A missing account or a version
	/// error switches the request to Automatic and shows the login error dialog. ErrorStart only
	/// switches the mode and leaves mbConectSuccess false.
	/// </summary>
	IEnumerator co_Authorization()
	{
		// Cleared first so that success from an earlier step cannot carry over if this request
		// never reports success.
		this.mbConectSuccess = false;

		GameObject apiRequest = new GameObject("Authorization");

		cAuthorizationRequest script = apiRequest.AddComponent<cAuthorizationRequest>();
		script.ServiceMode = ConnectServiceManager.ServiceMode.ManualON;
		script.AttachComponent();
		
		script.SucceededCallback = () => {
			this.mbConectSuccess = true;
		};
		script.MissingAccountCallback = () => {
			script.ServiceMode = ConnectServiceManager.ServiceMode.Automatic;
			this.AuthorizationError();
		};
		script.VersionErrorCodeCallback = () => {
			script.ServiceMode = ConnectServiceManager.ServiceMode.Automatic;
			this.AuthorizationError();
		};
		script.ErrorStartCallback = () => {
			script.ServiceMode = ConnectServiceManager.ServiceMode.Automatic;
		};

		// The callbacks above fire while this loop is waiting, so mbConectSuccess is final once
		// the loop ends.
		while(script.IsWaitingRequest() == true) {
			yield return null;
		}
		
		Object.Destroy(apiRequest);
		apiRequest = null;
	
		yield return null;
	}

	/// <summary>
	/// Follows the same pattern as co_Authorization but only hooks success and ErrorStart, so a
	/// failure here just leaves mbConectSuccess false and shows no dialog of its own.
	/// </summary>
	IEnumerator co_LoadingMasterData()
	{
		this.mbConectSuccess = false;

		GameObject apiRequest = new GameObject("LoadingMasterData");

		cLoadingMasterDataRequest script = apiRequest.AddComponent<cLoadingMasterDataRequest>();
		script.ServiceMode = ConnectServiceManager.ServiceMode.ManualON;
		script.AttachComponent();
		
		script.SucceededCallback = () => {
			this.mbConectSuccess = true;
		};
		script.ErrorStartCallback = () => {
			script.ServiceMode = ConnectServiceManager.ServiceMode.Automatic;
		};

		while(script.IsWaitingRequest() == true) {
			yield return null;
		}
		
		Object.Destroy(apiRequest);
		apiRequest = null;
	
		yield return null;
	}

	IEnumerator co_LoadingUserData()
	{
		this.mbConectSuccess = false;

		GameObject apiRequest = new GameObject("LoadingUserData");

		cLoadingUserDataRequest script = apiRequest.AddComponent<cLoadingUserDataRequest>();
		script.ServiceMode = ConnectServiceManager.ServiceMode.ManualON;
		script.AttachComponent();
		
		script.SucceededCallback = () => {
			this.mbConectSuccess = true;
		};
		script.ErrorStartCallback = () => {
			script.ServiceMode = ConnectServiceManager.ServiceMode.Automatic;
		};

		while(script.IsWaitingRequest() == true) {
			yield return null;
		}
		
		Object.Destroy(apiRequest);
		apiRequest = null;
	
		yield return null;
	}

	/// <summary>
	/// Sends the entered ID and password to complete the takeover. Takeover data not found, account
	/// not found and invalid parameters all show the generic error. An invalid takeover state shows
	/// the Same error. Each failure switches the request back to Automatic first.
	/// </summary>
	IEnumerator co_EndTakeover()
	{
		this.mbConectSuccess = false;

		GameObject apiRequest = new GameObject("EndTakeover");

		cEndTakeoverRequest script = apiRequest.AddComponent<cEndTakeoverRequest>();
		script.ServiceMode = ConnectServiceManager.ServiceMode.ManualON;
		
		// The inputs are read again at this point, after CheckTransfer has accepted them.
		script.AttachComponent(this.GetInputTransferId(),
							   this.GetInputPassword());
		
		script.SucceededCallback = () => {
			this.mbConectSuccess = true;
			// These three values are saved before ClearAcountData wipes the account data and
			// written back afterwards. The device therefore keeps its own app ID and password,
			// while the game user ID comes from the response.
			string sBackupAppId = SysDataManager.Get<SystemData.CommData>().account.appID.Val;
			string sBackupPassword = SysDataManager.Get<SystemData.CommData>().account.password.Val;
			string sBackupFirstEventCategoryIds = SysDataManager.Get<SystemData.CommData>().evnet.firstEventCategoryIds.Val;
			SysDataManager.ClearAcountData();
			SysDataManager.Get<SystemData.CommData>().evnet.firstEventCategoryIds.Val = sBackupFirstEventCategoryIds;
			// After the clear, the tutorial doll ID is reset to "0" and the user name to the
			// default text.
			SysDataManager.Get<SystemData.CommData>().tutorial.dollID.Val = "0";
			SysDataManager.Get<SystemData.CommData>().tutorial.userName.Val = cText.get("default_name_text.Master");
			EndTakeover.EndTakeoverResult info = script.ResponseInfo as EndTakeover.EndTakeoverResult;
			SysDataManager.Get<SystemData.CommData>().account.appID.Val = sBackupAppId;
			SysDataManager.Get<SystemData.CommData>().account.password.Val = sBackupPassword;
			// info is the response cast to EndTakeoverResult; its gameuserId becomes the account's
			// game user ID.
			SysDataManager.Get<SystemData.CommData>().account.gameuserID.Val = info.gameuserId;
			SysDataManager.Get<SystemData.CommData>().publicUser.userID.Val = null;
			// Saved only once every field is in place; the menu dolls are deleted after the save.
			SysDataManager.SaveAt<SystemData.CommData>();
			cMenuDollManager.GetManager().DeleteMenuDollAll();
		};
		script.TakeoverDataNotFoundCallback = () => {
			script.ServiceMode = ConnectServiceManager.ServiceMode.Automatic;
			this.EndTakeoverError();
		};
		script.AccountNotFoundCallback = () => {
			script.ServiceMode = ConnectServiceManager.ServiceMode.Automatic;
			this.EndTakeoverError();
		};
		script.InvalidParamCallback = () => {
			script.ServiceMode = ConnectServiceManager.ServiceMode.Automatic;
			this.EndTakeoverError();
		};
		script.InvalidTakeoverStateCallback = () => {
			script.ServiceMode = ConnectServiceManager.ServiceMode.Automatic;
			this.EndTakeoverErrorSame();
		};
		script.ErrorStartCallback = () => {
			script.ServiceMode = ConnectServiceManager.ServiceMode.Automatic;
		};

		//通信開始
		script.ReqStart();

		while(script.IsWaitingRequest() == true) {
			yield return null;
		}
		
		Object.Destroy(apiRequest);
		apiRequest = null;
	
		yield return null;
	}
	/// <summary>
	/// Walks the user's doll list, building a cMenuDoll from each doll number, loading its model
	/// and deleting it again, with a half-second wait after each doll.
	/// </summary>
	IEnumerator co_UpdateSnapShot()
	{
		DollHeaderList headerList = cUserDataManager.GetManager().GetDollList();
		cMenuDoll menuDoll = null;
		foreach(DollHeader header in headerList)
		{
			menuDoll = new cMenuDoll((int)header.dollNo); 
			menuDoll.LoadModel(null, true, false, false);
			menuDoll.Delete();

			//WebView起動の余裕をもたせるため。
			yield return new WaitForSeconds(0.5f);
		}
	}
	////////////////////////////////////////////////////////////////////////////////////////////


	//////////////
	// input text

	private void InitInputText()
	{
		this.InitTransferIdText();
		this.InitPasswordText();
	}
	private void InitTransferIdText()
	{
		UIInput pUIInput = this.GetUIInput(this.mRootObjectName + this.mInitTransferIdObjectName);
		if (pUIInput == null) {
			return;
		}

		pUIInput.value = string.Empty;
	}
	private void InitPasswordText()
	{
		UIInput pUIInput = this.GetUIInput(this.mRootObjectName + this.mPasswordObjectName);
		if (pUIInput == null) {
			return;
		}
		
		pUIInput.value = string.Empty;
	}

	/// <summary>
	/// Returns null for an empty name, a missing object or an object without a UIInput. Callers
	/// treat null as nothing to clear or as empty text.
	/// </summary>
	private UIInput GetUIInput(string name)
	{
		if (string.IsNullOrEmpty(name)) {
			return null;
		}

		GameObject pObject = FindUIObject(name);
		if (pObject == null) {
			return null;
		}
		
		UIInput pUIInput = pObject.GetComponent<UIInput>();
		return pUIInput;
	}

	/// <summary>
	/// Returns an empty string when the field is missing, which then fails the length test in
	/// CheckTransfer.
	/// </summary>
	private string GetInputTransferId()
	{
		UIInput pUIInput = this.GetUIInput(this.mRootObjectName + this.mInitTransferIdObjectName);
		if (pUIInput == null) {
			return string.Empty;
		}
		
		return pUIInput.value;
	}	
	private string GetInputPassword()
	{
		UIInput pUIInput = this.GetUIInput(this.mRootObjectName + this.mPasswordObjectName);
		if (pUIInput == null) {
			return string.Empty;
		}

		return pUIInput.value;
	}	
	/////////////////

	private bool CheckTransfer()
	{
		// Checks run in order and the first failure wins: empty ID, empty password, either string
		// for which cStringUtl.IsFindAlphaNumber returns true, and finally a match with the stored
		// code. Only the last check sets Same. Example: an empty ID with a password that matches
		// the stored one still gives Default.
		string transferId = this.GetInputTransferId();
		string password = this.GetInputPassword();

		if (transferId.Length < 1) {
			this.mErrorType = eTakeoverErrorType.Default;
			return false;
		}
		
		if (password.Length < 1) {
			this.mErrorType = eTakeoverErrorType.Default;
			return false;
		}
		
		if (cStringUtl.IsFindAlphaNumber(transferId)) {
			this.mErrorType = eTakeoverErrorType.Default;
			return false;
		}

		if (cStringUtl.IsFindAlphaNumber(password)) {
			this.mErrorType = eTakeoverErrorType.Default;
			return false;
		}

		SystemData.Comm.TakeoverInfo pTakeover = SysDataManager.Get<SystemData.CommData>().takeover;

		// Example: entering exactly the ID and password that the TransferBefore dialog shows for
		// this device sets Same. Shutdown then shows EndTakeoverErrorSame and never contacts the
		// server.
		if (transferId == pTakeover.userID.Val && password == pTakeover.pass.Val) {
			this.mErrorType = eTakeoverErrorType.Same;
			return false;
		}

		return true;
	}
	
	/// <summary>
	/// The flag must be set before ending the scene, because shutdown reads it.
	/// </summary>
	private void Decide()
	{
		this.mbDecide = true;

		cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Home, "TransferAfter", "OnEndScene", string.Empty);
	}
	/// <summary>
	/// Cancel and Close end the same scene without setting mbDecide, so shutdown skips validation
	/// and networking.
	/// </summary>
	private void Cancel()
	{
		cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Home, "TransferAfter", "OnEndScene", string.Empty);
	}
	private void Close()
	{
		cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Home, "TransferAfter", "OnEndScene", string.Empty);
	}

	/// <summary>
	/// Like the three error dialogs below, this needs at least three menu texts, using index 1 as
	/// the title and index 2 as the body. With fewer texts, or none, nothing is shown. Pressing OK
	/// sends a back-key message to the Home group.
	/// </summary>
	private void EndTakeoverSuccess()
	{
		string[] pMenuText = cMenuTextManager.GetManager().GetMenuTexts("EndTakeoverSuccess");
		if (pMenuText == null) {
			return;
		}
		if (pMenuText.Length < 3) {
			return;
		}
		cScrCommon.ShowDialogOK(pMenuText[1], pMenuText[2], string.Empty, null, () => {
			cSceneLoader.SendBackKeyMessage(cSceneGroup.Group.Home, true, string.Empty);
		}, 0);
	}
	private void OpenError()
	{
		// Any value other than Same falls through to the generic error.
		switch(this.mErrorType) {
		case eTakeoverErrorType.Default: {
			this.EndTakeoverError();
		}	break;
		case eTakeoverErrorType.Same: {
			this.EndTakeoverErrorSame();
		}	break;
		default: {
			this.EndTakeoverError();
		}	break;
		}
	}

	private void AuthorizationError()
	{
		string[] pMenuText = cMenuTextManager.GetManager().GetMenuTexts("LoginError");
		if (pMenuText == null) {
			return;
		}
		if (pMenuText.Length < 3) {
			return;
		}

		cScrCommon.ShowDialogOK(pMenuText[1], pMenuText[2], string.Empty, null, () => {
			cSceneLoader.SendBackKeyMessage(cSceneGroup.Group.Home, true, string.Empty);
		}, 0);
	}
	private void EndTakeoverError()
	{
		string[] pMenuText = cMenuTextManager.GetManager().GetMenuTexts("EndTakeoverError");
		if (pMenuText == null) {
			return;
		}
		if (pMenuText.Length < 3) {
			return;
		}
		cScrCommon.ShowDialogOK(pMenuText[1], pMenuText[2], string.Empty, null, () => {
			cSceneLoader.SendBackKeyMessage(cSceneGroup.Group.Home, true, string.Empty);
		}, 0);
	}
	private void EndTakeoverErrorSame()
	{
		string[] pMenuText = cMenuTextManager.GetManager().GetMenuTexts("EndTakeoverErrorSame");
		if (pMenuText == null) {
			return;
		}
		if (pMenuText.Length < 3) {
			return;
		}
		cScrCommon.ShowDialogOK(pMenuText[1], pMenuText[2], string.Empty, null, () => {
			cSceneLoader.SendBackKeyMessage(cSceneGroup.Group.Home, true, string.Empty);
		}, 0);
	}
	/// <summary>
	/// Works only in the Main state with a root object. An enabled TweenScale anywhere under the
	/// root blocks the back press entirely.
	/// </summary>
	protected override void OnBackButton()
	{
		if(this.m_state == eState.Main)
		{
			if(this.m_root != null)
			{
				TweenScale[] tws = this.m_root.GetComponentsInChildren<TweenScale>();
				if(tws != null)
				{
					foreach(TweenScale tw in tws)
					{
						if(tw.enabled == true)
						{
							return;
						}
					}
				}

				// Every cButtonExpand whose Situation is not Decide plays its sound, not just the
				// first one.
				cButtonExpand[] cbes = this.m_root.GetComponentsInChildren<cButtonExpand>();
				foreach(cButtonExpand cbe in cbes)
				{
					if(cbe != null)
					{
						if(cbe.Situation != SoundController.SfxSituation.Decide)
						{
							cbe.SendMessage("PlaySE");
						}
					}
				}
				// Invoking Cancel ends the scene without setting mbDecide, so no takeover runs.
				this.SendMessage("Cancel");
			}
		}	
	}
}
