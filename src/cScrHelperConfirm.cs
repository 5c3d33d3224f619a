/*
 * Shows a confirmation panel for the helper user loaded from cFriendManager, with the user's
 * support point. The panel's button components are removed so it can't be tapped. Decide sends a
 * set-helper request for the main doll and ends the scene at once, without waiting for the
 * response; on success the menu scene changes and the doll's helper list is updated. The static
 * SetDollHelperRequestEmpty sends the same request with an empty user ID and zero points, and on
 * success clears the helper data. Back button presses run Cancel unless a scale tween is playing.
 */
using UnityEngine;

using GameSys.Data.IDB;
using GameSys.Data.IDB.Impl;

/// <summary>
/// ヘルプ確認シーン
/// </summary>
public class cScrHelperConfirm : cScene
{
	/// <summary>
	/// ユーザ情報
	/// </summary>
	private cUserInfoDetail		mUserInfo;

	/// <summary>
	/// ボタンリスト
	/// </summary>
	private new cButtonEvent[]	mButtonList = new cButtonEvent[]
	{
		new cButtonEvent("cmn_button07(yes)",  "Decide"),
		new cButtonEvent("cmn_button07(no)",   "Cancel"),
	};
	
	
	/// <summary>
	/// Prefix for the Yes/No button names and the panel path.
	/// </summary>
	private string	mRootObjectName = "Friend/friend08/Anchor(center)/center_scale/cmn_window01/";

	//*********************************************************************************************
	// Callback Methods
	//*********************************************************************************************
	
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
		
		for (int cnt = 0; cnt < mButtonList.Length; cnt++)
		{
			// Bound by method name, so Decide and Cancel must keep their names.
			cButtonUtl.AddButtonEvent( mRootObjectName + mButtonList[cnt].buttonName,this , mButtonList[cnt].methodName );
		}

		// Loads the helper before the panel is built, and InitPanel reads mUserInfo.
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
	/// 初期化
	/// </summary>
	private void Init()
	{
		// 選択したユーザ情報を取得
		mUserInfo = cFriendManager.LoadHelperConfirm();

		// パネルを生成
		InitPanel();
	}
	
	/// <summary>
	/// パネル初期化
	/// </summary>
	private void InitPanel()
	{
		// パネル取得(配置場所含めて、一括で取得)
		GameObject obj = FindUIObject(mRootObjectName + "Panel/FriendInfoButton2");
		// A missing panel is left unfilled, but mUserInfo is still kept for Decide.
		if(obj == null) return ;
		
		// ユーザ情報詳細ビュー取得
		cUserInfoViewDetail view = cUtl.GetComponent<cUserInfoViewDetail>(obj);
		
		// 詳細ユーザ情報設定
		view.SetUserInfoDetail(mUserInfo);

		// ポイント情報更新
		view.SetPoint(mUserInfo.GetSupportPoint());
		
		// Removing UIButton and UIImageButton turns the panel into a display-only view.
		UIButton button = obj.GetComponent<UIButton>();
		if(button != null)
		{
			Object.Destroy(button);
		}
		
		UIImageButton imageButton = obj.GetComponent<UIImageButton>();
		if(imageButton != null)
		{
			Object.Destroy(imageButton);
		}


		
	}
	
	/// <summary>
	/// Buttonイベント拡張呼び出し
	/// </summary>
	private void Decide()
	{
		// APIリクエスト
		SetDollHelperRequest();
	}
	
	/// <summary>
	/// Buttonイベント拡張呼び出し
	/// </summary>
	private void Cancel()
	{
		// メニューシーンへ遷移
		cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Friend, "HelperConfirm", false);
	}


	/// <summary>
	/// ヘルパー設定リクエスト(API)
	/// </summary>
	private void SetDollHelperRequest()
	{
		// ヘルパーを変更したいドールを取得してくる
		uint dollPid= cMenuDollManager.GetManager().GetMainDoll().DollData.dollPid;
		
		// ユーザIDを取得
		string gameUserId = mUserInfo.GameUserId;
		
		// APIリクエストオブジェクトを作成
		GameObject apiRequest = new GameObject("SetDollHelper");
		
		cSetDollHelperRequest script = apiRequest.AddComponent<cSetDollHelperRequest>();
		// Sends the helper's game user ID, the main doll's pid and the helper's support point.
		script.AttachComponent(gameUserId, dollPid, mUserInfo.GetSupportPoint());
		
		// 正常
		script.SucceededCallback = delegate()
		{
			cScrMenu.ChangeScene();
			// The response is cast with as, so a result of another type is passed on as null.
			cMenuDollManager.GetManager().SetHelperDataList( dollPid , gameUserId , script.ResponseInfo as SetDollHelper.SetDollHelperResult );
		};
		
		script.DestroyCallback = delegate()
		{
			Object.Destroy(apiRequest);
		};
		
		// EndScene follows immediately, and the callbacks run later on the request's own
		// GameObject.
		script.ReqStart();
		
		// メニューシーンへ遷移
		cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Friend, "HelperConfirm", false);
	}
	
	/// <summary>
	/// ヘルパー空設定リクエスト(API)
	/// </summary>
	public static void SetDollHelperRequestEmpty()
	{
		// ヘルパーを変更したいドールを取得してくる
		uint dollPid= cMenuDollManager.GetManager().GetMainDoll().DollData.dollPid;
		
		// APIリクエストオブジェクトを作成
		GameObject apiRequest = new GameObject("SetDollHelper");
		
		cSetDollHelperRequest script = apiRequest.AddComponent<cSetDollHelperRequest>();
		// An empty user ID and 0 points make up the request to clear the helper.
		script.AttachComponent(string.Empty, dollPid , 0);
		
		// 正常
		script.SucceededCallback = delegate()
		{
			cScrMenu.ChangeScene();
			// Null ID and result clear the helper entry for this doll.
			cMenuDollManager.GetManager().SetHelperDataList(dollPid, null ,null);
		};
		
		script.DestroyCallback = delegate()
		{
			Object.Destroy(apiRequest);
		};
		
		script.ReqStart();
	}

	//***************************************************************************************
	// Back Button
	//***************************************************************************************
	
	protected override void OnBackButton()
	{
		// アクティブの時にBackButtonが押されたら
		if ( m_state == eState.Main && m_root != null )
		{
			//ボタンが演出中には押せないように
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
			
			//ボタンをおしたときの音
			cButtonExpand[] buttonsExpand = m_root.GetComponentsInChildren<cButtonExpand>();
			if (buttonsExpand != null)
			{
				foreach (cButtonExpand buttonExpand in buttonsExpand)
				{
					if (buttonExpand.Situation != SoundController.SfxSituation.Decide)
					{
						buttonExpand.SendMessage("PlaySE");
						break;
					}
				}
			}
			
			// Routes through the same Cancel handler the No button uses.
			SendMessage("Cancel");
		}
	}
}
