/*
 * Shows a confirmation window for one pending friend action and sends the matching friend API
 * request when the player decides. Boot loads the confirmation saved by the calling scene and
 * clears the saved cancel flag. Starting wires the window view's decide and cancel buttons to
 * Decide and Cancel. Decide hides the window and starts a request object chosen by the
 * confirmation type, and its callbacks end in SuccessDialogRequest, ErrorDialogRequest or
 * EndScene(false). Result dialogs look up their texts by a label built from the type and an error
 * suffix, and the cancel flag read at scene end sets IsEndProcessing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class cScrFriendConfirm : cScene
{
	#region member

	/// <summary>
	/// The pending action and its target user. It is loaded at boot, replaced by Cancel when a
	/// reply is turned into a reject, and read by the request and dialog methods.
	/// </summary>
	private cFriendConfirmInfo mConfirm;

	/// <summary>
	/// Reset at boot and set true at scene end only when a cancel was saved during this scene.
	/// </summary>
	private bool isEndProcessing = false;

	/// <summary>
	/// Cleared before a request starts and set by SuccessDialogRequest, ErrorDialogRequest and
	/// ErrorRequest.
	/// </summary>
	private bool mbFinishedRequest = false;

	#endregion

	#region accessor

	public bool IsEndProcessing
	{
		get { return this.isEndProcessing; }
		set { this.isEndProcessing = value; }
	}

	#endregion  // accessor

	#region function
	//現在シーンがアクティブか
	public static bool IsActiveScene()
	{
		return cSceneLoader.GetMan().IsActiveScene(cSceneGroup.Group.Friend, "FriendConfirm");
	}

	//「SceneState.Boot」時の待機メッセージ
	public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
	{
		base.ListenSceneBootPhaseWaitMessage(listener);

		// InitRoot only runs when at least one GUI object name is set, and the first name is used
		// as the root.
		if (mGUIObjectNames != null && mGUIObjectNames.Length > 0)
			InitRoot(mGUIObjectNames[0]);

		// Reads the entry saved before this scene was started. For example, cScrFriendList saves a
		// Release entry for the tapped friend and then starts FriendConfirm.
		this.mConfirm = cFriendManager.LoadFriendConfirm();

		// Both end flags start cleared: IsEndProcessing here and the saved cancel flag below.
		// Cancel's default branch sets the cancel flag, and SceneEndNortifyMessage reads it.
		this.IsEndProcessing = false;

		//フレンド確認要求キャンセル保存領域初期化
		cFriendManager.SaveFriendCancel(false);
	}

	//「SceneState.Boot」から「SceneState.Starting」へ移行時の通知メッセージ
	public override void ListenSceneStartingWaitMessage(IWaitListener listener)
	{
		base.ListenSceneStartingWaitMessage(listener);

		// The confirmation view is attached to the cmn_window01 child of the first GUI object.
		GameObject confirmWindow = cGameObjectUtl.FindInChildren(FindUIObject(mGUIObjectNames[0]), "cmn_window01");

		cFriendConfirmInfoView confirmInfoView = confirmWindow.AddComponentOnce<cFriendConfirmInfoView>();

		// The view gets the loaded confirmation and its button events first. Its decide and cancel
		// callbacks then route back into this scene.
		confirmInfoView.SetInfo(mConfirm);
		confirmInfoView.AddButtonEvent();

		confirmInfoView.DecideCallback = new Action(this.Decide);
		confirmInfoView.CancelCallback = new Action(this.Cancel);
	}

	//「SceneState.Starting」の終了フレームに通知されるメッセージ
	public override void SceneStartNortifyMessage(IWaitListener listener)
	{
		base.SceneStartNortifyMessage(listener);
	}

	//「SceneState.Main」から「SceneState.Ending」へ移行時の待機メッセージ
	public override void ListenSceneEndingWaitMessage(IWaitListener listener)
	{
		base.ListenSceneEndingWaitMessage(listener);
	}

	//「SceneState.Ending」から「SceneState.Shutdown」へ移行時の待機メッセージ
	public override void ListenSceneShutdownWaitMessage(IWaitListener listener)
	{
		base.ListenSceneShutdownWaitMessage(listener);
	}

	//「SceneState.Ending」の終了フレームに通知されるメッセージ
	public override void SceneEndNortifyMessage(IWaitListener listener)
	{
		base.SceneEndNortifyMessage(listener);

		// Only a cancel saved by Cancel during this scene marks the end as a cancel, because boot
		// cleared the flag.
		if (cFriendManager.LoadFriendCancel())
		{
			this.IsEndProcessing = true;
		}
	}

	//毎フレーム更新
	protected override void SceneUpdate()
	{
		base.SceneUpdate();
	}


	//促す
	private void Decide()
	{
		// Runs as a coroutine so the window is hidden before the request object is created.
		StartCoroutine(this.co_StartRequest());
	}

	//キャンセル
	private void Cancel()
	{
		// For a reply, cancelling does not just close the window. Both ReplyAgreement and
		// ReplyReject are rewritten as a ReplyReject for the same user and sent through Decide.
		// Every other type saves the cancel flag and closes through the back-key path.
		switch (this.mConfirm.ConfirmType)
		{
			case eFriendConfirmType.ReplyReject:
			case eFriendConfirmType.ReplyAgreement:
				// A new info object replaces mConfirm, and the result dialogs read its type. A
				// cancelled agreement is therefore reported with the ReplyReject texts.
				this.mConfirm = new cFriendConfirmInfo(eFriendConfirmType.ReplyReject, this.mConfirm.UserInfo);
				this.Decide();
				break;

			default:
				//フレンド確認要求キャンセセーブ
				cFriendManager.SaveFriendCancel(true);

				//閉じる
				this.EndScene(false);
				break;
		}
	}

	// API
	private void StartRequestAPI()
	{
		// Without a loaded confirmation nothing is sent and no result handler runs.
		if (this.mConfirm == null)
			return;

		string confirmUserID = this.mConfirm.UserInfo.GameUserId;
		eFriendConfirmType type = this.mConfirm.ConfirmType;
		// Each DestroyCallback lambda captures this variable, so the request component can destroy
		// its own host GameObject when it is done.
		GameObject apiRequest = null;

		// Each type gets its own request component. Server status callbacks map to an error suffix
		// for the dialog label, while ErrorCallback closes through EndScene(false) with no dialog.
		switch (type)
		{
			case eFriendConfirmType.Request:
				// A friend request is checked locally first. If the target is already a friend,
				// awaiting agreement or already requested, the matching error dialog is shown and
				// no request object is created.
				if (cRequestFriendRequest.IsFriendRequestOK(confirmUserID, () => { this.ErrorDialogRequest("Friend"); }, () => { this.ErrorDialogRequest("Agreement"); }, () => { this.ErrorDialogRequest("Waiting"); }))
				{
					apiRequest = new GameObject("FriendApiRequest");
					cRequestFriendRequest apiRequestFriendRequest = apiRequest.AddComponent<cRequestFriendRequest>();
					apiRequestFriendRequest.AttachComponent(confirmUserID);
					apiRequestFriendRequest.SucceededCallback = new Action(this.SuccessDialogRequest);
					apiRequestFriendRequest.ErrorCallback = () =>
					{
						this.EndScene(false);
					};
					apiRequestFriendRequest.SnsMaxValueCallback = () =>
					{
						this.ErrorDialogRequest("Limit");
					};
					apiRequestFriendRequest.SnsMaxValueTargetCallback = () =>
					{
						this.ErrorDialogRequest("FriendLimit");
					};
					apiRequestFriendRequest.SnsStatusFriendCallback = () =>
					{
						this.ErrorDialogRequest("Friend");
					};
					apiRequestFriendRequest.SnsStatusWaitingCallback = () =>
					{
						this.ErrorDialogRequest("Agreement");
					};
					apiRequestFriendRequest.SnsStatusRequestCallback = () =>
					{
						this.ErrorDialogRequest("Waiting");
					};
					apiRequestFriendRequest.DestroyCallback = () =>
					{
						Destroy(apiRequest);
					};
					apiRequestFriendRequest.ReqStart();
				}
				break;

			case eFriendConfirmType.ReplyAgreement:
				apiRequest = new GameObject("FriendApiRequest");
				cReplyRequestFriendRequest apiReplyAgreementFriendRequest = apiRequest.AddComponent<cReplyRequestFriendRequest>();
				// Agreement and reject use the same request class and differ only by the consent
				// type passed here.
				apiReplyAgreementFriendRequest.AttachComponent(confirmUserID, ReplyRequestFriend.eConsentType.Agreement);
				apiReplyAgreementFriendRequest.SucceededCallback = new Action(this.SuccessDialogRequest);
				apiReplyAgreementFriendRequest.ErrorCallback = () =>
				{
					this.EndScene(false);
				};
				apiReplyAgreementFriendRequest.SnsInvalidStateCallback = () =>
				{
					this.ErrorDialogRequest("Rejected");
				};
				apiReplyAgreementFriendRequest.SnsInvalidFriendRequestCallback = () =>
				{
					this.ErrorDialogRequest("Rejected");
				};
				apiReplyAgreementFriendRequest.SnsMaxValueCallback = () =>
				{
					this.ErrorDialogRequest("Limit");
				};
				apiReplyAgreementFriendRequest.SnsMaxValueTargetCallback = () =>
				{
					this.ErrorDialogRequest("FriendLimit");
				};
				apiReplyAgreementFriendRequest.InvalidParamCallback = () =>
				{
					this.ErrorDialogRequest("Rejected");
				};
				apiReplyAgreementFriendRequest.SnsDataNotFoundCallback = () =>
				{
					this.ErrorDialogRequest("Rejected");
				};
				apiReplyAgreementFriendRequest.DestroyCallback = () =>
				{
					Destroy(apiRequest);
				};
				apiReplyAgreementFriendRequest.ReqStart();
				break;

			case eFriendConfirmType.ReplyReject:
				apiRequest = new GameObject("FriendApiRequest");
				cReplyRequestFriendRequest apiReplyRejectFriendRequest = apiRequest.AddComponent<cReplyRequestFriendRequest>();
				apiReplyRejectFriendRequest.AttachComponent(confirmUserID, ReplyRequestFriend.eConsentType.Reject);
				apiReplyRejectFriendRequest.SucceededCallback = new Action(this.SuccessDialogRequest);
				apiReplyRejectFriendRequest.ErrorCallback = () =>
				{
					this.EndScene(false);
				};
				apiReplyRejectFriendRequest.SnsInvalidStateCallback = () =>
				{
					// Reject errors pass no suffix, so the label is just FriendReplyRejectError
					// whichever callback fires.
					this.ErrorDialogRequest();
				};
				apiReplyRejectFriendRequest.SnsInvalidFriendRequestCallback = () =>
				{
					this.ErrorDialogRequest();
				};
				apiReplyRejectFriendRequest.SnsMaxValueCallback = () =>
				{
					this.ErrorDialogRequest();
				};
				apiReplyRejectFriendRequest.SnsMaxValueTargetCallback = () =>
				{
					this.ErrorDialogRequest();
				};
				apiReplyRejectFriendRequest.InvalidParamCallback = () =>
				{
					this.ErrorDialogRequest();
				};
				apiReplyRejectFriendRequest.SnsDataNotFoundCallback = () =>
				{
					this.ErrorDialogRequest();
				};
				apiReplyRejectFriendRequest.DestroyCallback = () =>
				{
					Destroy(apiRequest);
				};
				apiReplyRejectFriendRequest.ReqStart();
				break;

			case eFriendConfirmType.Vote:
				break;

			case eFriendConfirmType.Withdrawal:
				// Withdrawal maps a friend-status response to the Approved error text and its
				// other failures to Rejected.
				apiRequest = new GameObject("FriendApiRequest");
				cCancelRequestFriendRequest apiCancelRequestFriendRequest = apiRequest.AddComponent<cCancelRequestFriendRequest>();
				apiCancelRequestFriendRequest.AttachComponent(confirmUserID);
				apiCancelRequestFriendRequest.SucceededCallback = new Action(this.SuccessDialogRequest);
				apiCancelRequestFriendRequest.ErrorCallback = () =>
				{
					this.EndScene(false);
				};
				apiCancelRequestFriendRequest.SnsInvalidStateCallback = () =>
				{
					this.ErrorDialogRequest("Rejected");
				};
				apiCancelRequestFriendRequest.SnsInvalidFriendRequestCallback = () =>
				{
					this.ErrorDialogRequest("Rejected");
				};
				apiCancelRequestFriendRequest.SnsStatusFriendCallback = () =>
				{
					this.ErrorDialogRequest("Approved");
				};
				apiCancelRequestFriendRequest.SnsDataNotFoundCallback = () =>
				{
					this.ErrorDialogRequest("Rejected");
				};
				apiCancelRequestFriendRequest.DestroyCallback = () =>
				{
					Destroy(apiRequest);
				};
				apiCancelRequestFriendRequest.ReqStart();
				break;

			// Release errors pass no suffix, so they all share the FriendReleaseError texts.
			case eFriendConfirmType.Release:
				apiRequest = new GameObject("FriendApiRequest");
				cFriendReleaseRequest apiFriendReleaseRequest = apiRequest.AddComponent<cFriendReleaseRequest>();
				apiFriendReleaseRequest.AttachComponent(confirmUserID);
				apiFriendReleaseRequest.SucceededCallback = new Action(this.SuccessDialogRequest);
				apiFriendReleaseRequest.ErrorCallback = () =>
				{
					this.EndScene(false);
				};
				apiFriendReleaseRequest.SnsInvalidStateCallback = () =>
				{
					this.ErrorDialogRequest();
				};
				apiFriendReleaseRequest.SnsInvalidFriendRequestCallback = () =>
				{
					this.ErrorDialogRequest();
				};
				apiFriendReleaseRequest.SnsDataNotFoundCallback = () =>
				{
					this.ErrorDialogRequest();
				};
				apiFriendReleaseRequest.SnsStatusRequestCallback = () =>
				{
					this.ErrorDialogRequest();
				};
				apiFriendReleaseRequest.DestroyCallback = () =>
				{
					Destroy(apiRequest);
				};
				apiFriendReleaseRequest.ReqStart();
				break;

			default:
				break;
		}
	}

	//要求開始
	private IEnumerator co_StartRequest()
	{
		// The window is hidden before the request so its buttons cannot be pressed again while it
		// runs.
		GameObject obj = FindUIObject(mGUIObjectNames[0]);
		if (obj != null)
		{
			obj.SetActive(false);
		}

		this.mbFinishedRequest = false;

		//API開始
		this.StartRequestAPI();
		yield return null;

		if (!this.mbFinishedRequest)
		{
			yield return null;
		}

		yield return null;
	}

	//エラーダイアログ(撤回)
	private void ErrorWithdrawal()
	{
		// Chooses between the Approved and Rejected withdrawal texts by whether the target user
		// now appears in the cached friend list.
		List<GameSys.Data.IDB.Impl.FriendData> friendDatas = cFriendManager.GetFriendList(eFriendStatus.Friend);

		GameSys.Data.IDB.Impl.FriendData data = friendDatas.Find((friend) =>
		{
			return (friend.gameuserId == this.mConfirm.UserInfo.GameUserId);
		});

		if (data != null)
		{
			this.ErrorDialogRequest("Approved");
		}
		else
		{
			this.ErrorDialogRequest("Rejected");
		}
	}

	//DBデータ通知（成功）
	private void SuccessDialogRequest()
	{
		// Marks the request finished before the dialog opens and the scene ends.
		this.mbFinishedRequest = true;

		//ダイアログ表示
		this.DisplayFriendSuccessResult(this.mConfirm.ConfirmType, this.mConfirm.UserInfo.UserName);

		//閉じる（次へ進む）
		this.EndScene(true);
	}

	//DBデータ通知（エラー）
	private void ErrorDialogRequest(string errorTypeStr = "")
	{
		// Errors still show a dialog and close with next=true, the same path as success. Only
		// ErrorCallback and ErrorRequest close without a dialog.
		this.mbFinishedRequest = true;

		//ダイアログ表示
		this.DisplayFriendErrorResult(this.mConfirm.ConfirmType, errorTypeStr, this.mConfirm.UserInfo.UserName);

		//閉じる
		this.EndScene(true);
	}

	//エラー
	private void ErrorRequest()
	{
		this.mbFinishedRequest = true;

		//エラーで閉じる
		this.EndScene(false);
	}

	//シーンを閉じる
	private void EndScene(bool next)
	{
		// With next=true only this scene ends, and the result dialog's close handler sends the
		// back-key messages. With next=false the scene ends with OnEndScene and an empty
		// parameter, then a back key is sent to the Common group.
		if (next)
		{
			cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Friend, "FriendConfirm", false);
		}
		else
		{
			cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Friend, "FriendConfirm", "OnEndScene", string.Empty, false);

			//専用メニューから帰還
			cSceneLoader.SendBackKeyMessage(cSceneGroup.Group.Common, true);
		}
	}
	#endregion  // function
	#region 結果ダイアログ表示

	//リクエスト成功結果ダイアログ表示
	private void DisplayFriendSuccessResult(eFriendConfirmType type, string userName)
	{
		// Menu texts are read from index 1: texts[1] is the title and texts[2] the message, with
		// {0} replaced by the user name. A missing entry gives an empty title and message.
		string[] texts = cMenuTextManager.GetManager().GetMenuTexts(this.MakeSuccessResultWindowLabel(type));
		string title = (texts == null) ? string.Empty : texts[1];
		string message = (texts == null) ? string.Empty : texts[2];
		message = string.Format(message, userName);
		// Closing the dialog sends back-key messages to the Friend group and then to the Common
		// group.
		cScrDialogOK dialog = cScrCommon.ShowDialogOK(title, message, null, null, delegate
		{
			cSceneLoader.SendBackKeyMessage(cSceneGroup.Group.Friend, true);
			cSceneLoader.SendBackKeyMessage(cSceneGroup.Group.Common, true);
		}
        ,0);

		dialog.ScrFriendConfirm = this;
	}

	//ダイアログタイプ文字列名取得
	private string MakeSuccessResultWindowLabel(eFriendConfirmType type)
	{
		// For example, ReplyAgreement gives FriendReplyAgreementSuccess.
		return string.Format("Friend{0}Success", type.ToString());
	}

	//リクエスト失敗結果ダイアログ表示
	private void DisplayFriendErrorResult(eFriendConfirmType type, string errorTypeStr = "", string userName = "")
	{
		string[] texts = cMenuTextManager.GetManager().GetMenuTexts(this.MakeErrorResultWindowLabel(type, errorTypeStr));
		string title = (texts == null) ? string.Empty : texts[1];
		string message = (texts == null) ? string.Empty : texts[2];
		message = string.Format(message, userName);
		cScrDialogOK dialog = cScrCommon.ShowDialogOK(title, message, null, null, delegate
		{
			cSceneLoader.SendBackKeyMessage(cSceneGroup.Group.Friend, true);
			cSceneLoader.SendBackKeyMessage(cSceneGroup.Group.Common, true);
		}
        ,0);

		dialog.ScrFriendConfirm = this;
	}

	//ダイアログタイプ文字列名取得
	private string MakeErrorResultWindowLabel(eFriendConfirmType type, string errorTypeStr)
	{
		// For example, Request with Limit gives FriendRequestErrorLimit, and Release with an empty
		// suffix gives FriendReleaseError.
		return string.Format("Friend{0}Error{1}", type.ToString(), errorTypeStr);
	}
	#endregion

    /// <summary>バックキーのイベント処理</summary>
    protected override void OnBackButton()
    {
		// The back key acts only in the Main state once a root is set.
		if (this.m_state == eState.Main && this.m_root != null)
		{
			// トゥイーンが動いている間は処理しない
			TweenScale[] twons = this.m_root.GetComponentsInChildren<TweenScale>();
			if (twons != null)
			{
				// Any enabled TweenScale under the root means the window is still animating, so
				// the key is ignored.
				foreach (TweenScale tw in twons)
				{
					if (tw.enabled)
					{
						return;
					}
				}
			}

			// ボタンのSEを再生
			cButtonExpand[] be_buttons = this.m_root.GetComponentsInChildren<cButtonExpand>();
			if (be_buttons != null)
			{
				// Plays the sound of the first button whose situation is not Decide, so the back
				// key sounds like that button.
				foreach (cButtonExpand be in be_buttons)
				{
					if (be.Situation != SoundController.SfxSituation.Decide)
					{
						be.SendMessage("PlaySE");
						break;
					}
				}
			}

			// 戻る処理
			cFriendConfirmInfoView view = this.m_root.GetComponentInChildren<cFriendConfirmInfoView>();
			if (view != null)
			{
				// Hands the back key to the view through its OnCancel message instead of calling
				// Cancel directly.
				view.SendMessage("OnCancel");
			}
		}
    }
}
