/*
 * Decides at scene start whether a new takeover code must be issued before the code dialog opens.
 * If the stored expiration parses and is later than the adjusted UTC now, it goes straight to the
 * TransferBefore scene. Otherwise it asks yes or no, and Yes runs co_StartTakeover to request a
 * code. A successful request stores the ID, code and expiration, saves them and switches scenes
 * the same way. No, or a title-back result, only ends this scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class cScrTransferBeforePre : cScene
{
	public cScrTransferBeforePre()
		: base()
	{
	}
	
	public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
	{
		base.ListenSceneBootPhaseWaitMessage(listener);
	}

	public override void SceneStartNortifyMessage(IWaitListener listener)
	{
		base.SceneStartNortifyMessage(listener);

		if (this.CheckStartTakeover()) {
			this.StartTakeoverSuccess();
		}
		else {
			this.OpenStartTakeover();
		}
	}

	private void OpenStartTakeover()
	{
		string[] pMenuText = cMenuTextManager.GetManager().GetMenuTexts("StartTakeover");
		if (pMenuText == null) {
			return;
		}
		// Needs at least three texts: index 1 is the title and index 2 the body. Otherwise no
		// dialog opens and the scene stays as it is.
		if (pMenuText.Length < 3) {
			return;
		}

		cScrDialogYesNo pYesNoScr = cScrCommon.ShowDialogYesNo(pMenuText[1], pMenuText[2], string.Empty, () => {
			this.StartCoroutine("co_StartTakeover");
		}, null, 13, null);
		// The cancel button also goes to StartTakeoverError, so declining just closes this scene.
		pYesNoScr.SetCancelButtonCallback(this.StartTakeoverError);
	}
	
	
	////////////////////////////////////////////////////////////////////////////////////////////
	IEnumerator co_StartTakeover()
	{
		GameObject apiRequest = new GameObject("StartTakeover");

		cStartTakeoverRequest script = apiRequest.AddComponent<cStartTakeoverRequest>();
		script.AttachComponent();
		
		script.SucceededCallback = () => {
			StartTakeover.StartTakeoverResult info = script.ResponseInfo as StartTakeover.StartTakeoverResult;
			SysDataManager.Get<SystemData.CommData>().takeover.userID.Val = info.uid;
			SysDataManager.Get<SystemData.CommData>().takeover.pass.Val = info.code;
			// The expiration is stored as JSON so that CheckStartTakeover can read it back through
			// JsonMapper the next time this scene opens.
			SysDataManager.Get<SystemData.CommData>().takeover.expiration.Val = info.expiration.ToJson();
			SysDataManager.SaveAt<SystemData.CommData>();

			this.StartTakeoverSuccess();
		};
		script.TitleBackCallback = () => {
			this.StartTakeoverError();
		};
		
		//通信開始
		script.ReqStart();
		
		while(script.IsWaitingRequest() == true) {
			yield return null;
		}
		
		Object.Destroy(apiRequest);
		apiRequest = null;
	}
	////////////////////////////////////////////////////////////////////////////////////////////

	private void StartTakeoverSuccess()
	{
		// Ends this scene and then starts TransferBefore, which reads the stored values saved
		// above.
		cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Home, "TransferBeforePre", false);
		cSceneLoader.GetMan().StartScene(cSceneGroup.Group.Home, "TransferBefore", false);
	}
	private void StartTakeoverError()
	{
		cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Home, "TransferBeforePre", "OnEndScene", string.Empty);
	}

	/// <summary>
	/// Returns false for an empty value, for JSON that fails to parse, or for an expiration at or
	/// before nLibAccess.DateTime.AdjustUtcNow. Example: an expiration equal to now returns false,
	/// so a new code is requested.
	/// </summary>
	private bool CheckStartTakeover()
	{
		string expiration = SysDataManager.Get<SystemData.CommData>().takeover.expiration.Val;
		if (string.IsNullOrEmpty(expiration)) {
			return false;
		}
		
		nLibAccess.DateTime expirationNlib = this.GetDateTimeToJson(expiration);
		if (expirationNlib == null) {
			return false;
		}
		System.DateTime expirationDate = expirationNlib.Parse();
		System.DateTime nowDate = nLibAccess.DateTime.AdjustUtcNow;
		if (expirationDate <= nowDate) {
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// A parse exception is logged and turned into null, which CheckStartTakeover treats as having
	/// no valid code.
	/// </summary>
	private nLibAccess.DateTime GetDateTimeToJson(string json_text)
	{
		nLibAccess.DateTime pData = null;
		try {
			pData = LitJson.JsonMapper.ToObject<nLibAccess.DateTime>(json_text);
		}
		catch(System.Exception e) {
			Debug.LogException(e);
			Debug.LogError ("Data parse error in " + this.GetType().Name);
			return null;
		}
		return pData;
	}
}
