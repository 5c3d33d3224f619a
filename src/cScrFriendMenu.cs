/*
 * Shows the friend menu. It fills a grid of prepared buttons with three entries, badges the
 * request entry with the number of waiting requests, and downloads the friend list. Both steps run
 * as Boot moves to Starting, and the listener is held until the download finishes. Success redraws
 * the friend count. An error hides this UI and switches to the Home group's SubMenuList scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class cScrFriendMenu : cScene
{
	#region member

	[SerializeField]
	private cButtonEvent[] mButtonList;

	[SerializeField]
	private ButtonInfo[] mButtonInfos;


	private List<cUserInfo> mFriendList = null;

	/// <summary>
	/// Polled by co_GetFriendList and set by either result handler.
	/// </summary>
	private bool mbDownloadFinished = false;

	private bool mbDownloadError = false;

	/// <summary>
	/// Cleared by its own DestroyCallback together with its GameObject.
	/// </summary>
	private cGetFriendListRequest mFriendListRequest = null;

	#endregion

	//「SceneState.Boot」時の待機メッセージ
	public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
	{
		base.ListenSceneBootPhaseWaitMessage(listener);
	}

	//「SceneState.Boot」から「SceneState.Starting」へ移行時の通知メッセージ
	public override void ListenSceneStartingWaitMessage(IWaitListener listener)
	{
		base.ListenSceneStartingWaitMessage(listener);

		//ボタン設定
		this.InitButton();

		// ダウンロード
		StartCoroutine(this.DownloadData(listener));
	}

	//ボタン設定
	private void InitButton()
	{
		GameObject obj = FindUIObject(this.mGUIObjectNames[0] + "/Anchor(center)");

		// ルートオブジェクトで見つからなかった(本来はエラー)
		if (obj == null)
		{
			return;
		}

		UIGrid grid = obj.GetComponentInChildren<UIGrid>();

		// Gridで見つからない(本来はエラー)
		if (grid == null)
		{
			return;
		}

		// 出すボタンを作る
		ButtonInfo[] ButtonInfos = new ButtonInfo[] {
			new ButtonInfo("DisplayFriendList", cText.get("button_text.FriendList")), 
			new ButtonInfo("DisplayFriendRequest", cText.get("button_text.FriendRequest")), 
			new ButtonInfo("DisplayFriendSearch", cText.get("button_text.FriendSearch"))
		};

		//スプライト表示有無・数値
		bool[] SpriteFlg = new bool[] { false, (cFriendManager.GetFriendNum(eFriendStatus.Waiting) > 0), false };
		// SpriteFlg and SpriteNum are indexed like ButtonInfos. Only the second entry, the request
		// list, gets a badge, and only when waiting requests exist.
		int[] SpriteNum = new int[] { 0, cFriendManager.GetFriendNum(eFriendStatus.Waiting), 0 };

		int childrenCount = grid.transform.childCount;
		int thisCount = ButtonInfos.Length;

		// 用意されているボタンを表示させたり、コメント入れたり、メソッド設定したり
		for (int i = 0; i < childrenCount; i++)
		{
			Transform transform = grid.transform.GetChild(i);

			// Grid children past the three entries are hidden. If the grid has fewer children, the
			// extra entries are not shown.
			if (i < thisCount)
			{
				transform.gameObject.SetActive(true);

				//クリックメソッド設定
				UIButton button = transform.GetComponentInChildren<UIButton>();
				ButtonInfo info = ButtonInfos[i];
				// Existing events on the button are cleared before the entry's method is bound by
				// name.
				cButtonUtl.ClearButtonEvent(button.gameObject);
				cButtonUtl.AddButtonEvent(button.gameObject, this, info.methodName);

				//スプライト表示制御
				bool flg = SpriteFlg[i];
				Transform markTransform = button.transform.FindChild("cmn_font(textbutton)/Sprite(smn_bg2)");
				if (markTransform != null)
				{
					markTransform.gameObject.SetActive(flg);
				}
				if (flg)
				{
					//生数表示
					int num = (SpriteNum[i] >= 99) ? 99 : SpriteNum[i];
					markTransform = button.transform.FindChild("cmn_font(textbutton)/Sprite(smn_bg2)/cmn_font(badge)");
					cNguiUtl.SetLabel(markTransform, num.ToString());
				}
			}
			else
			{
				transform.gameObject.SetActive(false);
			}
		}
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
	}

	//毎フレーム更新
	protected override void SceneUpdate()
	{
	}


	//フレンド一覧へ
	private void DisplayFriendList()
	{
		//フレンドリストシーンに変更
		cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Friend, "FriendList");
	}

	//フレンドリクエスト一覧へ
	private void DisplayFriendRequest()
	{
		//フレンド申請リストシーンに変更
		cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Friend, "FriendRequest");
	}

	//フレンド検索へ
	private void DisplayFriendSearch()
	{
		// Search is started with a parameter instead of being changed to like the list scenes.
		cSceneLoader.GetMan().StartScene(cSceneGroup.Group.Friend, "FriendSearch", "OnStartScene", "FriendSearch");
	}

	#region ダウンロード

	//ダウンロード
	private IEnumerator DownloadData(IWaitListener listener)
	{
		listener.Enter(this);

		//フレンドリスト
		yield return StartCoroutine(this.co_GetFriendList());

		listener.Exit(this);
	}

	/// <summary>
	/// フレンドリスト
	/// </summary>
	/// <returns></returns>
	private IEnumerator co_GetFriendList()
	{
		this.mbDownloadFinished = false;
		this.mbDownloadError = false;

		// A new GameObject hosts the request, and DestroyCallback destroys it and clears
		// mFriendListRequest.
		GameObject obj = new GameObject("cGetFriendListRequest");

		this.mFriendListRequest = obj.AddComponentOnce<cGetFriendListRequest>();
		this.mFriendListRequest.AttachComponent();

		this.mFriendListRequest.SucceededCallback = this.DownloadSuccess;
		this.mFriendListRequest.ErrorCallback = this.DownloadError;

		this.mFriendListRequest.DestroyCallback = () =>
		{
			GameObject.Destroy(obj);
			this.mFriendListRequest = null;
		};

		this.mFriendListRequest.ReqStart();

		// Waits one frame at a time until either callback sets mbDownloadFinished.
		while (!this.mbDownloadFinished)
		{
			yield return null;
		}
	}

	//成功
	private void DownloadSuccess()
	{
		this.mbDownloadFinished = true;

		this.mFriendList = cFriendManager.MakeUserList(eFriendStatus.Friend);

		//フレンド数表示
		cFriendManager.SetFriendNumLabel(FindUIObject(this.mGUIObjectNames[0]), this.mFriendList.Count, cFriendManager.GetFriendLimitNum(eFriendStatus.Friend));
	}

	//エラー
	private void DownloadError()
	{
		this.mbDownloadFinished = true;
		this.mbDownloadError = true;
		// On error the menu UI is hidden before the change to the Home group's SubMenuList scene.
		this.ChangeUIListActive(false);
		cSceneLoader.GetMan().ChangeScene(cSceneGroup.Group.Home, "SubMenuList");

		// The count is still rebuilt from the cached friend data.
		this.mFriendList = cFriendManager.MakeUserList(eFriendStatus.Friend);

		//フレンド数表示
		cFriendManager.SetFriendNumLabel(FindUIObject(this.mGUIObjectNames[0]), this.mFriendList.Count, cFriendManager.GetFriendLimitNum(eFriendStatus.Friend));
	}
	#endregion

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
