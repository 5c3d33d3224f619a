/*
 * Lets the player enter a user name and sends it as a rename request. The boot phase sets the root
 * and closes the dedicated loading screen. The start phase binds the OK and back buttons and fills
 * the input with the current name. Pressing OK sets mbDecide and ends the scene. In the shutdown
 * phase that flag leads to a local check: it either starts co_UserNameRegist, whose request
 * callbacks show a success or error dialog, or shows an error at once. mErrType carries the error
 * kind to GetErrorText. The error dialog's OK restarts this scene, and the success dialog's OK
 * ends it and plays the user-name tutorial.
 */
using UnityEngine;

/// <summary>
/// ユーザー名登録画面.
/// </summary>
public class cScrUserNameRegist : cScene
{
	/// <summary>
	/// Default is the kind used when the request reports a negative word; the others match the
	/// length and space-only failures.
	/// </summary>
	private enum eErrorType
	{
		Default,
		Short,				// 短すぎる
		Long,				// 長すぎる
		OnlySpace			// スペースのみ
	}

	/// <summary>
	/// Each entry pairs a button object under mRootObjectName with the method it calls.
	/// </summary>
	private cScene.cButtonEvent[]	mRegistButtonList = new cScene.cButtonEvent[]{
		new cScene.cButtonEvent("cmn_button07(ok)", "RegistUserName"),
		new cScene.cButtonEvent("cmn_button07(back)", "CancelUserName")
	};
	private eErrorType				mErrType;

	/// <summary>
	/// The trailing slash lets child names be appended directly to build full paths.
	/// </summary>
	private string					mRootObjectName = "Common/common05/Anchor(center)/center_scale/cmn_window01/";
	private string					mTitleObjectName = "cmn_font(title)";
	private string					mBodyObjectName = "cmn_font(body)";
	private string					mInputTextObjectName = "cmn_input";

	// ユーザー名更新
	private bool					mbDecide = false;

#region cScene

	public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
	{
		base.ListenSceneBootPhaseWaitMessage(listener);

		if (mGUIObjectNames != null && mGUIObjectNames.Length > 0)
		{
			InitRoot(mGUIObjectNames[0]);
		}

		if(cScrDedicatedLoading.IsActiveScene())
		{
			cScrDedicatedLoading.EndScene();
		}
	}

	public override void SceneStartNortifyMessage(IWaitListener listener)
	{
		base.SceneStartNortifyMessage(listener);

		// ボタンイベント登録
		foreach (cScene.cButtonEvent eventBtn in mRegistButtonList)
		{
			cButtonUtl.AddButtonEvent(mRootObjectName + eventBtn.buttonName, this, eventBtn.methodName);
		}

		Init();
	}

	public override void ListenSceneShutdownWaitMessage(IWaitListener listener)
	{
		// Only RegistUserName sets this flag and Init clears it, so a shutdown without pressing OK
		// skips registration.
		if (mbDecide)
		{
			if (RegistOK())
			{
				// The coroutine is started by name, so its method name must stay
				// co_UserNameRegist.
				this.StartCoroutine("co_UserNameRegist", listener);
			}
			else
			{
				SetNameError();
			}
		}

		// The coroutine runs up to its first yield inside StartCoroutine. By the time this base
		// call runs, it has already entered and exited the listener and started the request.
		base.ListenSceneShutdownWaitMessage(listener);
	}

	public override void SceneEndNortifyMessage(IWaitListener listener)
	{
		base.SceneEndNortifyMessage(listener);
	}

#endregion

	private void Init()
	{
		mbDecide = false;

		InitInputUserName();
	}
	
	//タイトル＆ボディ情報初期化
	private void InitTitleBody()
	{
		string[] userNameChange = cMenuTextManager.GetManager().GetMenuTexts("UserReName");
		if (userNameChange == null)
		{
			return;
		}
		
		// At least three texts are required; elements 1 and 2 become the title and body.
		if (userNameChange.Length < 3)
		{
			return;
		}
		
		InitTitle(userNameChange[1]);
		InitBody(userNameChange[2]);
	}

	//タイトル初期化
	private void InitTitle(string title)
	{
		if (string.IsNullOrEmpty(mTitleObjectName))
		{
			return;
		}	

		UILabel TitleObj = FindUILabel(mRootObjectName + mTitleObjectName);
		if (TitleObj == null)
		{
			return;
		}

		TitleObj.text = title;
	}

	//ボディ初期化
	private void InitBody(string body)
	{
		if (string.IsNullOrEmpty(mBodyObjectName))
		{
			return;
		}

		UILabel BodyObj = FindUILabel(mRootObjectName + mBodyObjectName);
		if (BodyObj == null)
		{
			return;
		}

		BodyObj.text = body;
	}

	//名前入力フィールド初期化
	private void InitInputUserName()
	{
		if (string.IsNullOrEmpty(mInputTextObjectName))
		{
			return;
		}
		
		GameObject UIObject = FindUIObject(mRootObjectName + mInputTextObjectName);
		if (UIObject == null)
		{
			return;
		}
		
		UIInput UIInputObj = UIObject.GetComponent<UIInput>();
		if (UIInputObj == null)
		{
			return;
		}
		
		//制限解除.
		UIInputObj.characterLimit = 0;
		
		//入力完了したときにイベントを発生させるようにする.
		UIInputObj.onSubmit.Add(new EventDelegate(this, "CheckName"));

		// ユーザー名をデフォルトでセットしておく
		UIInputObj.value = cUserDataManager.GetManager().GetUserName();
	}

	//名前チェック
	private void CheckName()
	{
		if (string.IsNullOrEmpty(mInputTextObjectName))
		{
			return;
		}

		GameObject UIObject = FindUIObject(mRootObjectName + mInputTextObjectName);
		if (UIObject == null)
		{
			return;
		}

		UIInput UIInputObj = UIObject.GetComponent<UIInput>();
		if (UIInputObj == null)
		{
			Debug.LogError("UIInput:null");
			return;
		}

		// 別のシステムで12文字に切り取っているので、一応原因になりそうな文字を除去する
		// この段階で切り落とさないと、先にBodyに12文字を超えた文字列が反映されてしまう
		string input = cStringUtl.RemoveEmoji(UIInputObj.value);
		// After emoji removal the value is cut to 12 characters. A 15-character input keeps its
		// first 12 (Min(15,12)), while a 5-character input is unchanged.
		int iCharacterMax = Mathf.Min(input.Length, 12);
		UIInputObj.value = input.Substring(0, iCharacterMax);

	}

	/// <summary>
	/// 入力された名前を取得する
	/// </summary>
	/// <returns>入力された名前</returns>
	private string GetInputUserName()
	{
		if (string.IsNullOrEmpty(mInputTextObjectName))
		{
			return string.Empty;
		}

		GameObject UIObject = FindUIObject(mRootObjectName + mInputTextObjectName);
		if (UIObject == null)
		{
			return string.Empty;
		}

		UIInput UIInputObj = UIObject.GetComponent<UIInput>();
		if (UIInputObj == null)
		{
			return string.Empty;
		}

		// 入力文字数で判断する
		string inputName = UIInputObj.value;
		string input = cStringUtl.RemoveEmoji(inputName);	// 絵文字の除去

		// 念のため12文字に切り取る
		int iCharacterMax = Mathf.Min(input.Length, 12);
		// Truncation is repeated here so the name checked and sent is at most 12 characters even
		// if submit never fired.
		input = input.Substring(0, iCharacterMax);

		return input;
	}

	private bool RegistOK()
	{
		string inputName = GetInputUserName();
		
		// An empty result, such as an input made only of emoji, counts as too short.
		if (inputName == string.Empty)
		{
			mErrType = cScrUserNameRegist.eErrorType.Short;
			return false;
		}
	
		if (inputName.Length > 12)
		{
			mErrType = cScrUserNameRegist.eErrorType.Long;
			return false;
		}

		return true;
	}
	
	#region コールバック関数

	private void RegistUserName()
	{
		// Ending the scene triggers the shutdown phase, where this flag is read.
		mbDecide = true;

		cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Common, "UserNameRegist");
	}

	// リネーム成功
	private void SetNameSuccess()
	{
		cMenuTextManager menuTextMan = cMenuTextManager.GetManager();
		if (menuTextMan == null)
		{
			return;
		}
		
		string[] setNameSucces = menuTextMan.GetMenuTexts("UserReNameSuccess");
		// Element 2 is a format string whose placeholder is filled with the registered name.
		string title = setNameSucces[1];
		string body = string.Format(setNameSucces[2], GetInputUserName());
		
		cScrCommon.ShowDialogOK(title, body, string.Empty, null, __NameSetSuccessCallback);
	}
	
	// リネーム失敗
	private void SetNameError()
	{
		cMenuTextManager menuTextMan = cMenuTextManager.GetManager();
		if (menuTextMan == null)
		{
			return;
		}
		
		string[] errorTexts = GetErrorText();
		string title = errorTexts[1];
		string body = errorTexts[2];

		// This dialog's OK starts the scene again, so the player can retry with a fresh Init.
		cScrCommon.ShowDialogOK(title, body, string.Empty, null, __ReNameErrorCallback);
	}

	private void CancelUserName()
	{
		//ここではシーンを終了せず、OKを押したらシーンを終了するようにする.(ミッション選択画面に戻るため)
	}
	
	#endregion
	
	#region コールバック(内部用)
	
	/// <summary>
	/// ユーザー名登録成功後コールバック
	/// </summary>
	private void __NameSetSuccessCallback()
	{
		//シーンを終了させる.
		cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Common, "UserNameRegist", "OnEndScene", string.Empty);
		
		//ユーザー名登録後チュートリアルを再生する.	
		SingletonBehaviour<cTutorial>.Instance.PlayTutorial(cTutorial.enmType.UserName);
	}

	/// <summary>
	/// ユーザー名登録失敗時コールバック
	/// </summary>
	private void __ReNameErrorCallback()
	{
		cSceneLoader.GetMan().StartScene(cSceneGroup.Group.Common, "UserNameRegist");
	}

	// エラーの種類テキストを取得する
	private string[] GetErrorText()
	{
		cMenuTextManager menuTextMan = cMenuTextManager.GetManager();
		if (menuTextMan == null)
		{
			return null;
		}
		
		string[] errorTexts = null;
		// mErrType chooses the text key. Only the Default case also formats the body with the
		// entered name.
		switch (this.mErrType)
		{
			// 使用できないワードが含まれている
			case cScrUserNameRegist.eErrorType.Default:
			{
				errorTexts = menuTextMan.GetMenuTexts("UserReNameErrorNotUse");			
				// The body element of the returned array is overwritten in place with the
				// formatted text.
				errorTexts[2] = string.Format(errorTexts[2], GetInputUserName());
			}
			break;

			// 短すぎる
			case cScrUserNameRegist.eErrorType.Short:
			{
				errorTexts = menuTextMan.GetMenuTexts("UserReNameErrorShort");			
			}
			break;

			// 長すぎる
			case cScrUserNameRegist.eErrorType.Long:
			{
				errorTexts = menuTextMan.GetMenuTexts("UserReNameErrorLong");			
			}
			break;

			// 未入力
			case cScrUserNameRegist.eErrorType.OnlySpace:
			{
				errorTexts = menuTextMan.GetMenuTexts("UserReNameErrorOnlySpace");			
			}
			break;
		}

		return errorTexts;
	}

	#endregion

	private System.Collections.IEnumerator co_UserNameRegist(IWaitListener listener)
	{
		listener.Enter(this);

		GameObject apiRequest = new GameObject("UserNameRegist");
		cUserRenameRequest script = apiRequest.AddComponent<cUserRenameRequest>();
		// The second argument is true only for accounts that are not fixed.
		script.AttachComponent(GetInputUserName(), !cUserDataManager.GetManager().IsFixedAccount());


		// 成功
		script.SucceededCallback = () =>
		{
			SetNameSuccess();

			// チュートリアルでの名前＆リネーム成功時の名前を記憶
			string changedName = GetInputUserName();
			// Only non-fixed accounts also store the new name in the tutorial data.
			if (!cUserDataManager.GetManager().IsFixedAccount())
			{
				SystemData.CommData data = SysDataManager.Get<SystemData.CommData>();
				data.tutorial.userName.Val = changedName;	
			}
			SingletonBehaviour<cTutorial>.Instance.AddDummyProgress();
		};

		// 入力した文字が短過ぎる
		script.NicknameIsTooShortCallback = () =>
		{
			mErrType = cScrUserNameRegist.eErrorType.Short;
			SetNameError();
		};

		// 入力した文字が長過ぎる
		script.NicknameIsTooLongCallback = () =>
		{
			mErrType = cScrUserNameRegist.eErrorType.Long;
			SetNameError();
		};

		// 入力した文字が空白のみ
		script.NicknameIsOnlySpaceCallback = () =>
		{
			mErrType = cScrUserNameRegist.eErrorType.OnlySpace;
			SetNameError();
		};

		// ニックネームにNGワードが含まれていた
		script.NegativeWordCallback = () =>
		{
			mErrType = cScrUserNameRegist.eErrorType.Default;
			SetNameError();
		};

		// TITLEへ戻る
		script.TitleBackCallback = () =>
		{
			return;
		};

		// 終了
		script.DestroyCallback = () =>
		{
			// The request's own GameObject is destroyed when it signals completion.
			GameObject.Destroy(apiRequest);
		};

		script.ReqStart();

		// Exit is called right after the request starts, so the shutdown phase is not held for the
		// response; the callbacks above fire later.
		listener.Exit(this);
		yield return null;
	}
}
