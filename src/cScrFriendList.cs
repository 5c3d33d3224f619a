/*
 * Lists the player's friends in pages of ten inside a scroll view, with page buttons, a friend
 * count and an empty-list guide. Boot resets to page 0 and downloads the list, holding the
 * listener until the download coroutine ends. Either result rebuilds mFriendList from
 * cFriendManager. The page is first drawn at the end of Starting, and later changes to the public
 * friend data rebuild the list and redraw the current page. Tapping a friend opens FriendConfirm
 * for a release, and a long press opens the user profile.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GameSys.Data.IDB;
using UnityEngine;

public class cScrFriendList : cScene
{
	#region field

	[SerializeField]
	private cButtonEvent[] mButtonList;

	//フレンドリスト
	private List<cUserInfo> mFriendList = null;

	// スクロール
	private cScrollInfoView mScrollInfoView;
	/// <summary>
	/// Page size. SetScrollView, PageNext and SetPageLabel all derive their ranges and counts from
	/// it.
	/// </summary>
	private int PageLinkNum = 10;	// 1ページに最大何名表えるか
	/// <summary>
	/// Zero-based page index, shown to the player as Page + 1.
	/// </summary>
	private int Page = 0;			// 現在のページ

	#endregion  // field

	private void Awake()
	{
		IDBManager.OnIDBDataChangedEventRegistry reg = IDBManager.Instance.GetDataChangedEventRegistry(eIDBD.public_friend_data);
		// Removing the handler before adding it keeps it registered at most once.
		reg.inGlobal -= this.OnFriendUpdateDelegate;
		reg.inGlobal += this.OnFriendUpdateDelegate;
	}

	private void OnDestroy()
	{
		// This hides cScene's OnDestroy, so the UI list is destroyed here as there.
		this.DestroyUIList();
		// At quit the IDBManager may be gone already.
		if (IDBManager.Instance == null)
		{
			return;
		}
		IDBManager.OnIDBDataChangedEventRegistry reg = IDBManager.Instance.GetDataChangedEventRegistry(eIDBD.public_friend_data);
		reg.inGlobal -= this.OnFriendUpdateDelegate;
	}

	/// <summary>
	/// Rebuilds mFriendList from the cache and redraws the page stored in Page.
	/// </summary>
	private void OnFriendUpdateDelegate(eIDBD idbd, BaseIDBDate idbdata, string[] keys)
	{
		DownloadSuccess();
		this.SetScrollView(this.Page);
	}

	//「SceneState.Boot」時の待機メッセージ
	public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
	{
		base.ListenSceneBootPhaseWaitMessage(listener);

		this.Page = 0;

		//ダウンロード開始
		StartCoroutine(this.DownloadData(listener));
	}

	//「SceneState.Boot」から「SceneState.Starting」へ移行時の通知メッセージ
	public override void ListenSceneStartingWaitMessage(IWaitListener listener)
	{
		base.ListenSceneStartingWaitMessage(listener);

		cButtonUtl.AddButtonEvent("line01/Sprite (cmn_button12)", this, "PageBack");
		cButtonUtl.AddButtonEvent("line01/Sprite (cmn_button13)", this, "PageNext");

	}
	/// <summary>
	/// コンテンツ設定
	/// </summary>
	public void SetScrollView(int page)
	{
		// スクロール設定
		mScrollInfoView = cNguiUtl.GetScrollInfoView(FindUIObject(mGUIObjectNames[0]));
		if (mScrollInfoView == null)
		{
			return;
		}

		// 前回表示分破棄
		mScrollInfoView.DeleteScrollObjectAll(false);
		// コンテンツ設定前初期化
		mScrollInfoView.InitScrollViewPosion();

		// コンテンツ設定
		var num = mFriendList.Count;
		// For example, page 2 covers indices 20 to 29. The loop stops at Count, so 23 friends show
		// only indices 20 to 22.
		var start_idex = page * this.PageLinkNum;
		var end_idex = start_idex + this.PageLinkNum - 1;

		var bc = cInfoViewButtonCreator.GetCreator();

		for (int i = start_idex; i <= end_idex; i++)
		{
			if (i >= num)
			{
				break;
			}

			cUserInfo userInfo = this.mFriendList[i];

			var obj = bc.CreateUserInfoButton(eUserButtonType.Friend, userInfo, mScrollInfoView.transform);
			// An entry whose button or cUserInfoView cannot be made is skipped and not added to
			// the scroll view.
			if (obj == null)
			{
				continue;
			}
			obj.SetActive(true);

			// コンポーネント生成処理が終わっていないので、自分で取る
			var userProfileView = obj.GetComponent<cUserInfoView>();
			if (userProfileView == null)
			{
				continue;
			}

			// A tap opens the release confirmation, and a long press opens the profile.
			userProfileView.OnClickCallback = this.DisplayConfirmFriendRelease;
			// 長押し
			userProfileView.OnLongPressCallback = this.DisplayUserDetail;

			mScrollInfoView.AddScrollObject(obj);
		}

		// ページラベル設定
		this.SetPageLabel(page);

		// ◯の数がなかったら表示する
		bool active = (num <= 0);
		// The Info guide is shown only for an empty list, with its text taken from
		// guide_text.FriendList.
		GameObject info = FindUIObject(this.mGUIObjectNames[0] + "/Anchor(center)/right_slide/Sprite(bg09)/Info");
		info.SetActive(active);
		if (active)
		{
			UILabel ul = info.GetComponentInChildren<UILabel>();
			if (ul != null)
			{
				ul.text = cText.get("guide_text.FriendList");
			}
		}

		//フレンド数表示
		GameObject member = FindUIObject(this.mGUIObjectNames[0] + "/Anchor(center)/right_slide/Sprite(bg09)/member");
		member.SetActive(true);
		// The count and limit are redrawn on every call, including for an empty list.
		cFriendManager.SetFriendNumLabel(member, num, cFriendManager.GetFriendLimitNum(eFriendStatus.Friend));
	}

	//「SceneState.Starting」の終了フレームに通知されるメッセージ
	public override void SceneStartNortifyMessage(IWaitListener listener)
	{
		base.SceneStartNortifyMessage(listener);

		// mFriendList was filled during Boot, whose listener stays entered until the download
		// coroutine exits.
		this.SetScrollView(this.Page);

		//「フレンドリスト」
		GameObject tab = FindUIObject(this.mGUIObjectNames[0] + "/Anchor(center)/right_slide/Sprite(bg09)/Sprite(cmn_bg25)/cmn_font(title)");
		cNguiUtl.SetLabel(tab, "フレンドリスト");

		// 他の画面のタブが出ていれば非表示
		GameObject othertab = FindUIObject(this.mGUIObjectNames[0] + "/Anchor(center)/right_slide/Sprite(race_obibg)");
		if (othertab != null)
		{
			othertab.SetActive(false);
		}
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
	}

	//毎フレーム更新
	protected override void SceneUpdate()
	{
	}

	//投票
	private void DisplayVoteConfirm()
	{
		// Takes the user from the view of the button that raised the current click. It saves a
		// Vote entry and starts the Confirm scene with FriendList as the parameter.
		cUserInfoView userProfileView = cUserInfoView.GetView(UIButton.current);
		if (userProfileView == null)
		{
			return;
		}

		Debug.Log("DisplayVoteConfirm() " + userProfileView.UserInfo.GameUserId + " : " + userProfileView.UserInfo.UserName);

		//フレンド確認要求に必要な保存(userID, userName)
		cFriendManager.SaveFriendConfirm(eFriendConfirmType.Vote, userProfileView.UserInfo);

		//フレンド確認要求に変更（直接AssetBundleから読み込みます）
		cSceneLoader.GetMan().StartScene(cSceneGroup.Group.Friend, "Confirm", "OnStartScene", "FriendList");
	}

	//フレンド削除確認
	private void DisplayConfirmFriendRelease()
	{
		// The saved Release entry is what cScrFriendConfirm loads at boot for its request.
		cUserInfoView userProfileView = cUserInfoView.GetView(UILongPressEvent.current);

		if (userProfileView == null)
		{
			return;
		}

		//フレンド所属解除確認に必要な保存(userID, userName)
		cFriendManager.SaveFriendConfirm(eFriendConfirmType.Release, userProfileView.UserInfo);

		//フレンド所属解除確認
		cSceneLoader.GetMan().StartScene(cSceneGroup.Group.Friend, "FriendConfirm", "OnStartScene", "FriendList");
	}

	#region フレンド詳細

	//フレンド詳細
	private void DisplayUserDetail()
	{
		// The profile scene reads the user saved here.
		cUserInfoView userProfileView = cUserInfoView.GetView(UILongPressEvent.current);
		if (userProfileView == null)
		{
			return;
		}

		//フレンド情報保存
		cFriendManager.SaveUserProfileInfo(userProfileView.UserInfo);

		//シーン開始
		cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Common, "UserProfile");
	}
	#endregion フレンド詳細


	#region DB

	// ダウンロード
	private IEnumerator DownloadData(IWaitListener listener)
	{
		// Enter holds the boot phase, and Exit releases it once the request coroutine ends, after
		// success or error.
		listener.Enter(this);
		yield return StartCoroutine(
			cGetFriendListRequest.co_GetFriendList(
				() => DownloadSuccess(),
				() => DownloadError()
			)
		);
		listener.Exit(this);
	}

	// 成功時
	private void DownloadSuccess()
	{
		// 上で左から持ってきた値を右に入れる
		mFriendList = cFriendManager.MakeUserList(eFriendStatus.Friend);

		//フレンド数表示
		cFriendManager.SetFriendNumLabel(FindUIObject(mGUIObjectNames[0]), mFriendList.Count, cFriendManager.GetFriendLimitNum(eFriendStatus.Friend));
	}

	// エラー時
	private void DownloadError()
	{
		// 上で左から持ってきた値を右に入れる
		mFriendList = cFriendManager.MakeUserList(eFriendStatus.Friend);

		//フレンド数表示
		cFriendManager.SetFriendNumLabel(FindUIObject(mGUIObjectNames[0]), mFriendList.Count, cFriendManager.GetFriendLimitNum(eFriendStatus.Friend));
	}
	#endregion DB
	#region ページ送り

	// 次ページ
	private void PageNext()
	{
		var num = mFriendList.Count;
		// Last zero-based page. For example, 23 friends give 22 / 10 = 2, and 0 friends give -1 /
		// 10 = 0 because integer division truncates toward zero.
		var max = (num - 1) / this.PageLinkNum;

		if (this.Page >= max)
		{
			return;
		}

		this.SetScrollView(++this.Page);
	}

	//前ページ
	private void PageBack()
	{
		// Stops at the first page, so Page never goes below 0.
		if (this.Page <= 0)
		{
			return;
		}

		this.SetScrollView(--this.Page);
	}

	// ページラベル設定
	private void SetPageLabel(int current)
	{
		var obj = GameObject.Find("line01/cmn_font(page)");

		var current_page = current + 1;
		var max = mFriendList.Count;
		// For example, 23 friends give 3 pages. An empty list still shows one page, because (-1) /
		// 10 is 0.
		var max_page = ((max - 1) / this.PageLinkNum) + 1;

		// Each number is padded to width 2, so page 1 of 3 reads " 1/ 3".
		var txt = string.Format("{0,2}/{1,2}", current_page, max_page);
		cNguiUtl.SetLabel(obj, txt);
	}
	#endregion ページ送り
	#region 戻るボタン対応

	/// <summary>開始時</summary>
	protected override void OnStartScene(object parameter)
    {
		// バックボタンを無効
		cScrBackButton scrBackButton = GetComponent<cScrBackButton>();
		if (scrBackButton != null)
		{
			scrBackButton.BackOff = true;
		}
    }

	/// <summary>終了時</summary>
	protected override void OnEndScene(object parameter)
    {
		// バックボタンを有効
		string param = (string)parameter;
		cScrBackButton scrBackButton = GetComponent<cScrBackButton>();
		// The back button is turned back on only when the end parameter is null or empty.
		if (scrBackButton != null && string.IsNullOrEmpty(param))
		{
			scrBackButton.BackOff = false;
		}
    }
	#endregion 戻るボタン対応
}
