/*
 * Runs the dialog scene that lets the player rename the main doll. On start it binds the OK and
 * back buttons to Decide and Cancel, resets its flags and fills the input with the doll's current
 * name. Both buttons end the scene, and the shutdown handler then acts on mbDecide: a name that
 * passes the length check is sent to the server from a coroutine, while a failed check shows an
 * error dialog whose OK reopens this scene. The request callbacks show success or error dialogs
 * and write the new name back locally. ReNameEnd and the one-shot ReNameEndCallback let an outside
 * caller learn when the flow has finished.
 */
using UnityEngine;
using System;
using System.Collections;

public class cScrDollReName : cScene
{
	/// <summary>
	/// Chooses which error text GetErrorText loads; Default selects the "not usable" text, which
	/// has the entered name formatted into it.
	/// </summary>
	private enum eErrorType
	{
		Default,
		Short,
		Long
	}
	
	public cScrDollReName ()
	{
	}
	/// <summary>
	/// Set when the scene shuts down after Cancel, or when the player closes the success dialog.
	/// </summary>
	public bool ReNameEnd {
		get {
			return mbReNameEnd;
		}
	}
	/// <summary>
	/// Invoked at most once by End and then cleared, so later End calls do nothing until a new
	/// callback is set.
	/// </summary>
	public Action ReNameEndCallback {
		set {
			mReNameEndCallback = value;
		}
	}
	
	#region / cScene cfunc /		
 
	public override void ListenSceneStartingWaitMessage(IWaitListener listener)
	{
		base.ListenSceneStartingWaitMessage(listener);
		
		// Play Sound Effect
		SoundController.Instance.PlaySfx(SoundController.SfxSituation.OpenDialog, false);
	}
	
	public override void SceneStartNortifyMessage (IWaitListener listener)
	{
		base.SceneStartNortifyMessage(listener);

		// Each button path is the root prefix plus the entry's name, and the handler is passed as
		// the method-name string from mDollReNameButtonList.
		foreach(cButtonEvent buttonEvent in mDollReNameButtonList) {
            cButtonUtl.AddButtonEvent(mRootObjectName + buttonEvent.buttonName, this, buttonEvent.methodName);
		}

		// Flags are reset on every start because __ReNameErrorCallback restarts this same
		// component after an error.
		Init();
	}
	
	public override void ListenSceneShutdownWaitMessage (IWaitListener listener)
	{
		// mbDecide is true only when Decide ended the scene; Cancel ends it through the same
		// EndScene call.
		if (mbDecide) {
			if (ReNameOK()) {
				// The coroutine receives the listener so it can Enter and Exit it around starting
				// the request.
				base.StartCoroutine("co_DollRename", listener);
			}
			else {
				// The local check failed: the error dialog's OK restarts this scene, and End fires
				// the end callback now.
				SetReNameError();
				this.End();
			}
		}
		else {
			mbReNameEnd = true;
			this.End();
		}
		base.ListenSceneShutdownWaitMessage(listener);
	}
	
	public override void SceneEndNortifyMessage (IWaitListener listener)
	{
		base.SceneEndNortifyMessage(listener);
	}
	
	#endregion
	
	#region	/ cFunc /
 
	void Init()
	{
		mbDecide = false;
		mbReNameEnd = false;
		mErrType = eErrorType.Default;
		
		InitInputDollName();
	}
	
	void End()
	{
		if (mReNameEndCallback != null) {
			mReNameEndCallback();
			mReNameEndCallback = null;
		}
	}
	
	void InitTitleBody()
	{
		string[] body = cMenuTextManager.GetManager().GetMenuTexts("DollReName");
		
		if (body == null) return;
		
		if (body.Length < 3) return;
		
		InitTitle(body[1]);
		InitBody(body[2]);
	}
	
	void InitTitle(string title)
	{
		if (string.IsNullOrEmpty(mTitleObjectName)) return;

		UILabel titleObj = FindUILabel(mRootObjectName + mTitleObjectName);
		if (titleObj == null) return;
		
		titleObj.text = title;
	}
	
	void InitBody(string body)
	{
		if (string.IsNullOrEmpty(mBodyObjectName)) return;
		
		UILabel bodyObj = FindUILabel(mRootObjectName + mBodyObjectName);
		if (bodyObj == null) return;
		
		bodyObj.text = body;
	}
	
	void InitInputDollName()
	{
		if (string.IsNullOrEmpty(mInputTextObjectName)) return;
		
		GameObject inputObj = FindUIObject(mRootObjectName + mInputTextObjectName);
		if (inputObj == null) return;
		
		UIInput input = inputObj.GetComponent<UIInput>();
		if (input == null) return;
		
		// The 10-character limit matches the upper bound checked in ReNameOK.
		input.characterLimit = 10;
		
		string name = cMenuDollManager.GetManager().GetMainDoll().ParamInfo.Name;
		if(string.IsNullOrEmpty( name)) {
			Debug.LogError("no-name");
		}
		input.value = !string.IsNullOrEmpty(name) ? name : string.Empty;
	}
	
	/// <summary>
	/// Returns "" only when the input object or its UIInput is missing; an empty typed value
	/// becomes "noname". ReNameOK's too-short branch is therefore reached only when the input
	/// cannot be found.
	/// </summary>
	string GetInputDollName()
	{
		if (string.IsNullOrEmpty(mInputTextObjectName)) return string.Empty;
		

		GameObject inputObj = FindUIObject(mRootObjectName + mInputTextObjectName);
		if (inputObj == null) return string.Empty;
		
		UIInput input = inputObj.GetComponent<UIInput>();
		if (input == null) return string.Empty;
		
		string inputText = input.value;
		if (string.IsNullOrEmpty(inputText)) {
			Debug.LogError("no-name!");			
			inputText = "noname";
		}
		
		return inputText;
	}
	
	bool ReNameOK()
	{
		string name = GetInputDollName();
		
		// Accepted lengths are 1 to 10; for example, an 11-character name sets Long and returns
		// false.
		int length = name.Length;
		if (length < 1) {
			mErrType = eErrorType.Short;
			return false;
		}
		else if (length > 10) {
			mErrType = eErrorType.Long;
			return false;
		}
		
		return true;
	}
	
	void Decide ()
	{
		// Must be set before EndScene, because the shutdown handler reads it.
		mbDecide = true;
		cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Doll, "DollReName", false);
	}
	
	void Cancel ()
	{
		cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Doll, "DollReName", false);
	}
	
	IEnumerator co_DollRename(IWaitListener listener)
	{
		listener.Enter(this);
		
		cMenuDollManager dollManager = cMenuDollManager.GetManager();
		
		//メインドールのユニークIDを取得
		cMenuDoll menuDoll = dollManager.GetMainDoll();
		if (null == menuDoll) {
			yield break;
		}

		GameObject apiRequest = new GameObject("DollRename");	
		cDollRenameRequest script = apiRequest.AddComponent<cDollRenameRequest>();
		// The last argument is true when the account is not fixed.
		script.AttachComponent((uint)menuDoll.ParamInfo.UniqueId, GetInputDollName(), !cUserDataManager.GetManager().IsFixedAccount());
		script.SucceededCallback = () => {
			SetReNameSuccess();
			
			// The name is read from the input again when the server replies.
			string name = GetInputDollName();
			
			if(!cUserDataManager.GetManager().IsFixedAccount()) {
				// For accounts that are not fixed, the name is also written to the tutorial data.
				SysDataManager.Get<SystemData.CommData>().tutorial.dollName.Val	= name;
			}
            menuDoll.ParamInfo.Name = name;
		};
		// Server-side rejections reuse the same error dialog, and its OK reopens this scene.
		script.NicknameIsTooShortDollCallback = ()=>{
			mErrType = cScrDollReName.eErrorType.Short;
			SetReNameError();
		};
		script.NicknameIsTooLongDollCallback = ()=>{
			mErrType = cScrDollReName.eErrorType.Long;
			SetReNameError();
		};
		// A rejected word maps to Default, whose message includes the entered name.
		script.NegativeWordCallback = ()=>{
			mErrType = cScrDollReName.eErrorType.Default;
			SetReNameError();
		};
		
		script.TitleBackCallback = ()=> {
			__ReNameErrorCallback();
		};
		
		// Frees the request object and fires the end callback.
		script.DestroyCallback = () => {
			GameObject.Destroy(apiRequest);
			this.End();
		};
		
		script.ReqStart();
		
		// The listener is exited right after the request starts, not when it completes.
		listener.Exit(this);
		yield return null;
	}
	
	void SetReNameSuccess()
	{
		cMenuTextManager menuTextManager = cMenuTextManager.GetManager();
		if (menuTextManager == null) return;

		string[] dialogTexts = menuTextManager.GetMenuTexts("DollReNameSuccess");
		// Menu text arrays hold the title at index 1 and the body at index 2; here the body's {0}
		// is filled with the new name.
		string title = dialogTexts[1];
		string message = string.Format(dialogTexts[2], GetInputDollName());
		
		cScrCommon.ShowDialogOK(title, message, string.Empty, null, 
		                    delegate() {
								// ReNameEnd becomes true only once the player closes the success
								// dialog.
								mbReNameEnd = true;
		});
	}
	
	void SetReNameError()
	{
		cMenuTextManager menuTextManager = cMenuTextManager.GetManager();
		if (menuTextManager == null) return;
		
		string[] dialogTexts = GetErrorText();
		string title = dialogTexts[1];
		string message = dialogTexts[2];
		
		cScrCommon.ShowDialogOK(title, message, string.Empty, null, 
			                    new Action(__ReNameErrorCallback));
	}
	
	/// <summary>
	/// Restarting runs Init again, which resets the flags and refills the input from the doll's
	/// stored name.
	/// </summary>
	void __ReNameErrorCallback() {
		cSceneLoader.GetMan().StartScene(cSceneGroup.Group.Doll, "DollReName", false);
	}
	
	string[] GetErrorText()
	{
		cMenuTextManager menuTextManager = cMenuTextManager.GetManager();
		if (menuTextManager == null) return null;
		
		string[] dialogTexts = null;
		
		switch (mErrType) {
		case eErrorType.Default:
			dialogTexts = menuTextManager.GetMenuTexts("DollReNameErrorNotUse");
			// Formats the entered name into the body in place, inside the array GetMenuTexts
			// returned.
			dialogTexts[2] = string.Format(dialogTexts[2], GetInputDollName());
			break;
			
		case eErrorType.Short:
			dialogTexts = menuTextManager.GetMenuTexts("DollReNameErrorShort");
			break;
			
		case eErrorType.Long:
			dialogTexts = menuTextManager.GetMenuTexts("DollReNameErrorLong");
			break;
		}
		
		return dialogTexts;
	}
	
	#endregion
		
	eErrorType	mErrType;
	
	/// <summary>
	/// True only between Decide and the next Init.
	/// </summary>
	bool			mbDecide;
	bool			mbReNameEnd;
	Action			mReNameEndCallback;
	
	cButtonEvent[] mDollReNameButtonList = {
		new cButtonEvent("cmn_button07(ok)", "Decide"),
		new cButtonEvent("cmn_button07(back)", "Cancel"),
	};
	
	string mRootObjectName	= "Doll/doll03/Anchor(center)/center_scale/cmn_window01/";	
	string mTitleObjectName = "cmn_font(title)";
	string mBodyObjectName	= "cmn_font(body)";
	/// <summary>
	/// Path of the name input below the root object, used by both the fill and read methods.
	/// </summary>
	public string mInputTextObjectName	= "cmn_input";
}
