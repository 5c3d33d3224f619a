/*
 * Lets the player enter a friend's public ID and look that user up. At start notify the Search and
 * Close buttons are bound under a fixed root path, the player's own public ID is shown, and the
 * input is cleared. Search checks the input locally, then sends a detail request through a
 * temporary GameObject. A found user is saved as a Request confirmation and the FriendConfirm
 * scene is started; errors show an OK dialog that sends OnEndScene to the friend menu. The scene
 * itself is ended as soon as Search is pressed, without waiting for the response.
 */
using UnityEngine;
using GameSys.Data.IDB.Impl;

/// <summary>
/// フレンド検索シーン
/// </summary>
public class cScrFriendSearch : cScene
{
	/// <summary>
	/// ボタンリスト
	/// </summary>
	private new cButtonEvent[]	mButtonList = new cButtonEvent[]
	{
		new cButtonEvent("cmn_button07(search)" , "Search"),
		new cButtonEvent("cmn_button07(cancel)" , "Close"),
	};
	
	/// <summary>
	/// Prefix joined to every button, label and input name in this scene.
	/// </summary>
	private string mRootObjectName = "Friend/friend04/Anchor(center)/center_scale/cmn_window01/";
	
	/// <summary>
	/// ユーザIDのオブジェクト名
	/// </summary>
	private string		mUserIdObjectName = "user/cmn_font(userID)";
	
	/// <summary>
	/// フレンドIDのオブジェクト名
	/// </summary>
	private string		mFriendIdObjectName = "cmn_input01";
	
	/// <summary>
	/// レイヤーの初期化
	/// </summary>
	public override void ListenSceneBootPhaseWaitMessage (IWaitListener listener)
	{
		base.ListenSceneBootPhaseWaitMessage (listener);

		// InitRoot runs only when GUI object names are configured.
		if ( mGUIObjectNames != null && mGUIObjectNames.Length > 0 )
		{
			InitRoot(mGUIObjectNames[0]);
		}
	}
	
	/// <summary>
	/// Scene開始時の初期化
	/// </summary>
	public override void ListenSceneStartingWaitMessage(IWaitListener listener)
	{
		base.ListenSceneStartingWaitMessage(listener);
	}
	
	public override void SceneStartNortifyMessage(IWaitListener listener)
	{
		base.SceneStartNortifyMessage (listener);
		
		
		// Bound by method name, so Search and Close must keep their names.
		for (int cnt = 0; cnt < mButtonList.Length; cnt++)
		{
			//コマンド生成ボタン
			cButtonUtl.AddButtonEvent(mRootObjectName + mButtonList[cnt].buttonName,this ,mButtonList[cnt].methodName);
		}
		
		//初期表示
		Init();
	}

	public override void ListenSceneEndingWaitMessage(IWaitListener listener)
	{
		base.ListenSceneEndingWaitMessage(listener);
	}
	
	/// <summary>
	/// Scene終了時の後処理
	/// </summary>
	public override void ListenSceneShutdownWaitMessage(IWaitListener listener)
	{
		base.ListenSceneShutdownWaitMessage(listener);
	}
	
	public override void SceneEndNortifyMessage(IWaitListener listener)
	{
		base.SceneEndNortifyMessage (listener);
	}
	
	/// <summary>
	/// 初期表示
	/// </summary>
	private void Init()
	{
		// Runs on every start, so the input is cleared each time the scene opens.
		InitInputText();
	}
	
	/// <summary>
	/// 初期テキストBOX設定
	/// </summary>
	private void InitInputText()
	{
		//初期ユーザID設定
		InitUserIdText();
		
		//初期フレンド設定
		InitFriendIdText();
	}

	/// <summary>
	/// 初期ユーザID設定
	/// </summary>
	private void InitUserIdText()
	{
		UILabel userIdLabel = FindUILabel(mRootObjectName + mUserIdObjectName);
		
		//ユーザIDを取得して表示
		cNguiUtl.SetLabel(userIdLabel.gameObject, cUserDataManager.GetManager().GetPublicUserId());
	}
	
	/// <summary>
	/// 初期フレンドID設定
	/// </summary>
	private void InitFriendIdText()
	{
		UIInput input = GetUIInput(mRootObjectName + mFriendIdObjectName);
		if( input == null ) return ;
		
		// Clears any ID left over from an earlier search.
		input.value = string.Empty;
	}
	
	/// <summary>
	/// UIインプットの取得
	/// </summary>
	/// <returns>
	/// インプットの文字
	/// </returns>
	/// <param name='name'>
	/// 名前
	/// </param>
	private UIInput GetUIInput(string name)
	{
		// Returns null for an empty name or a missing object; callers treat null as empty input.
		if(string.IsNullOrEmpty(name)) return null;
		
		GameObject obj = FindUIObject(name);
		if(obj == null) return null;
		
		// 入力情報を取得
		UIInput input = obj.GetComponent<UIInput>();
		
		return input;
	}
	
	/// <summary>
	/// インプットの取得
	/// </summary>
	private string GetInputFriendId()
	{
		UIInput input = GetUIInput(mRootObjectName + mFriendIdObjectName);
		// A missing input field yields an empty ID, which is then sent as the search ID.
		if( input == null ) return string.Empty;
		
		return input.value;
	}

	/// <summary>
	/// 検索
	/// </summary>
	private void Search()
	{
		// Only starts the request; the result arrives through callbacks after EndScene below has
		// already run.
		GetUserDetailData();
		
		// フレンド表示シーンへ遷移(結果がエラーならそのままメニューへ)
		cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Friend, "FriendSearch", "OnEndScene", "FriendSearch");
	}
	
	/// <summary>
	/// 閉じる
	/// </summary>
	private void Close()
	{
		// フレンドメニューシーンへ遷移
		cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Friend, "FriendSearch", "OnEndScene", string.Empty);
	}

	/// <summary>
	/// ユーザの詳細データを取得
	/// </summary>
	private void GetUserDetailData()
	{		
		string friendId = GetInputFriendId();
		
		// 自分自身なら検索結果なし
		if(cUserDataManager.GetManager().GetPublicUserId() == friendId)
		{
			// Searching for your own public ID shows the dialog for the text key
			// FriendSearchErrorMine without sending a request.
			ErrorResult("Mine");
			return ;
		}
		
		// When cStringUtl.IsFindAlphaNumber returns true for the input, NotFound is shown and no
		// request is sent.
		if(cStringUtl.IsFindAlphaNumber(friendId))
		{
			ErrorResult("NotFound");
			return ;
		}
		
		// ユーザIDを配列に格納
		string[] userIds = new string[]{friendId};
			
		// APIリクエストオブジェクトを作成
		// スクリプトを付けた方が都合良かったので作ったオブジェクトです
		GameObject apiRequest = new GameObject("GetPublicUserDetailData");
		
		// The request object is placed on a new GameObject and removed through DestroyCallback.
		cGetPublicUserDetailDataRequst script = apiRequest.AddComponent<cGetPublicUserDetailDataRequst>();
		script.AttachComponentUserIds(userIds, true);
		// 成功
		script.SucceededCallback = delegate()
		{
			// ユーザデータを取得
			PublicUserData userData = script.GetUserData(friendId);
			
			// The user is looked up by the same ID that was sent; null sends OnEndScene to the
			// friend menu and opens no dialog.
			if(userData != null)
			{
				// ユーザ情報をセットする
				cFriendManager.SaveFriendConfirm(
					eFriendConfirmType.Request, new cUserInfo(userData, false, true));

				// 申請確認シーンへ遷移
				cSceneLoader.GetMan().StartScene(cSceneGroup.Group.Friend, 
				                                 "FriendConfirm", 
				                                 "OnStartScene", 
				                                 "FriendConfirm");
				Debug.LogWarning("friend OK!!");
			}
			else
			{
				Debug.LogWarning("friend NG!!");
				
				// 検索結果情報を取得
				cScrFriendMenu menu = transform.parent.GetComponentInChildren<cScrFriendMenu>();
				if(menu != null)
				{
					menu.SendMessage("OnEndScene" , string.Empty);
				}
			}
		};
		
		// A missing SNS data result is handled exactly like success.
		script.SnsDataNotFoundCallback = delegate()
		{
			// ユーザデータを取得
			PublicUserData userData = script.GetUserData(friendId);
			
			if(userData != null)
			{
				// ユーザ情報をセットする
				cFriendManager.SaveFriendConfirm(
					eFriendConfirmType.Request, new cUserInfo(userData, false, true));
				
				// 申請確認シーンへ遷移
				cSceneLoader.GetMan().StartScene(cSceneGroup.Group.Friend, 
				                                 "FriendConfirm", 
				                                 "OnStartScene", 
				                                 "FriendConfirm");
				Debug.LogWarning("friend OK!!");
			}
			else
			{
				Debug.LogWarning("friend NG!!");
				
				// 検索結果情報を取得
				cScrFriendMenu menu = transform.parent.GetComponentInChildren<cScrFriendMenu>();
				if(menu != null)
				{
					menu.SendMessage("OnEndScene" , string.Empty);
				}
			}
		};
		
		// 見つからなかった
		script.UserIdNotfoundCallback = delegate()
		{
			// Error key FriendSearchErrorNotFound.
			ErrorResult("NotFound");
		};
		
		// 入力値が不正だった
		script.InvalidParamCallback = delegate()
		{
			// Error key FriendSearchErrorNotParam.
			ErrorResult("NotParam");
		};
		
		script.DestroyCallback = delegate()
		{
			// The closure captures apiRequest, so the request's own GameObject is destroyed when
			// it reports that it is done.
			Object.Destroy(apiRequest);
		};
		
		// リクエスト開始
		script.ReqStart();
	}
	
	/// <summary>
	/// エラーの表示
	/// </summary>
	private void ErrorResult(string errorTypeStr)
	{
		// The menu texts use index 1 as the dialog title and index 2 as the message.
		string[] mesArr = cMenuTextManager.GetManager().GetMenuTexts(MakeErrorResultWindowLabel(errorTypeStr));
		// A null text array gives an empty title and message.
		string tag = mesArr == null ? string.Empty : mesArr[1];
		string message = mesArr == null ? string.Empty : mesArr[2];
		
		//OK表示
		cScrCommon.ShowDialogOK(tag, message, string.Empty, null, delegate(){
	
			//メニュー画面に戻る
			cScrFriendMenu menu = transform.parent.GetComponentInChildren<cScrFriendMenu>();
			// The friend menu is found among the siblings under this scene's parent; if it is
			// missing, the dialog closes and nothing else happens.
			if(menu != null)
			{
				menu.SendMessage( "OnEndScene" , string.Empty );
			}
		});
	}
	
	/// <summary>
	/// エラーラベル名を作成
	/// </summary>
	/// <returns>
	/// The error result window label.
	/// </returns>
	/// <param name='errorTypeStr'>
	/// Error type string.
	/// </param>
	private string MakeErrorResultWindowLabel(string errorTypeStr)
	{
		// For example, "NotFound" becomes "FriendSearchErrorNotFound".
		return string.Format("FriendSearchError{0}", errorTypeStr);
	}
	
	//***************************************************************************
	// Back Button
	//***************************************************************************
	
	protected override void OnBackButton()
	{
		// アクティブの時にBackButtonが押されたら
		if ( m_state == eState.Main && m_root != null )
		{
			// Any enabled TweenScale under the root means an animation is running, and the back
			// press is ignored.
			TweenScale[] tweenScales = m_root.GetComponentsInChildren<TweenScale>();
			if (tweenScales != null)
			{
				foreach (TweenScale tweenscale in tweenScales)
				{
					if (tweenscale.enabled)
					{
						return;
					}
				}
			}
			
			cButtonExpand[] buttonsExpand = m_root.GetComponentsInChildren<cButtonExpand>();
			if (buttonsExpand != null)
			{
				foreach (cButtonExpand buttonExpand in buttonsExpand)
				{
					// Plays the sound of the first expand button whose situation is not Decide,
					// then stops.
					if (buttonExpand.Situation != SoundController.SfxSituation.Decide)
					{
						buttonExpand.SendMessage("PlaySE");
						break;
					}
				}
			}
			
			// Goes through SendMessage to the same Close handler the cancel button uses.
			SendMessage("Close");
		}
	}
}
