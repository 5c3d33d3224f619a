/*
 * Shows a paged list of supporters for the player to pick. At boot it starts the header and footer
 * and lowers the footer. Unless the scene was entered from UserProfile, it fetches the friend list
 * and then the helper list, each bracketed by Enter and Exit on the wait listener. The helper list
 * puts friends first, then public helpers randomly trimmed to 30. At start, Init shows page 0 or
 * an error dialog. The page buttons rebuild ten entries a page over several frames. A click saves
 * the choice and opens the HelperConfirm scene, and a long press opens the profile.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GameSys.Data.IDB.Impl;
using UnityEngine;

public class cScrHelperSelect : cScene
{
	// メンバ関数
	// public

	// GUIシーンでの初回準備
	public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
	{
		cSceneLoader sceneLoadMan = cSceneLoader.GetMan();

		// ヘッダーフッター起動
		if (!sceneLoadMan.IsActiveScene(cSceneGroup.Group.Navigation, "Header"))
		{
			sceneLoadMan.StartScene(cSceneGroup.Group.Navigation, "Header", false);
		}
		if (!sceneLoadMan.IsActiveScene(cSceneGroup.Group.Navigation, "Footer"))
		{
			sceneLoadMan.StartScene(cSceneGroup.Group.Navigation, "Footer", false);
		}

		// フッターを降格
		cScrNavigation.DownFooter();

		// コンテキストチェック
		cSceneLoader.SceneChangeContext ctx = cSceneLoader.GetContext();
		// Coming back from UserProfile sets mbNotInitFlag, so neither the download nor the page
		// reset runs, and the existing list and Page are kept.
		if (ctx.sceneFrom == "UserProfile")
		{
			mbNotInitFlag = true;
		}

		base.ListenSceneBootPhaseWaitMessage(listener);

		if (!mbNotInitFlag)
		{
			StartCoroutine("co_GetFriendList", listener);
			Page = 0;	// ページ初期化
		}
	}

	// GUIシーンが始まるときの初回の通知
	public override void ListenSceneStartingWaitMessage(IWaitListener listener)
	{
		base.ListenSceneStartingWaitMessage(listener);

		// ボタンイベントの追加
		cButtonUtl.AddButtonEvent("line01/Sprite (cmn_button12)", this, "PageBack");		// 前ページ
		cButtonUtl.AddButtonEvent("line01/Sprite (cmn_button13)", this, "PageNext");		// 次ページ
	}

	// GUIシーンの開始のシグナル受け取り
	public override void SceneStartNortifyMessage(IWaitListener listener)
	{
		base.SceneStartNortifyMessage(listener);

		// 初期化処理
		if (mbDownloadSuccess && !mbNotInitFlag)
		{
			Init();
		}
		mbNotInitFlag = false;

		// タイトル初期化
		GameObject sample = FindUIObject(mGUIObjectNames[0] + "/Anchor(center)/right_slide/Sprite(bg09)/Sprite(cmn_bg25)/cmn_font(title)");
		cNguiUtl.SetLabel(sample, "サポーター選択");

		// 背景
		GameObject bgObj = FindUIObject(mGUIObjectNames[0] + "/Anchor(center)/right_slide/Sprite(race_obibg)");
		if (bgObj != null)
		{
			bgObj.SetActive(true);
		}

		// サポーター状況の初期化
		GameObject member = FindUIObject(mGUIObjectNames[0] + "/Anchor(center)/right_slide/Sprite(bg09)/member");
		member.SetActive(false);
		
		// マイページ
		GameObject getMon = FindUIObject(mGUIObjectNames[0] + "/Anchor(center)/right_slide/Sprite(bg09)/Info");
		getMon.SetActive(false);
	}

	// GUIシーンの終了の初回の通知
	public override void ListenSceneEndingWaitMessage(IWaitListener listener)
	{
		base.ListenSceneEndingWaitMessage(listener);

		// サイクルロード終了
		cScrCycleLoad.EndScene();
	}

	// シーンの破棄
	public override void ListenSceneShutdownWaitMessage(IWaitListener listener)
	{
		base.ListenSceneShutdownWaitMessage(listener);
	}

	// GUIシーンの終了の通知
	public override void SceneEndNortifyMessage(IWaitListener listener)
	{
		base.SceneEndNortifyMessage(listener);

		End();

		// フッター復活
		cScrNavigation.UpFooter();
	}


	// システム処理
	// サポーター候補リストの取得
	IEnumerator co_GetFriendList(IWaitListener listener)
	{
		// 初期化
		mbDownloadSuccess = false;

		listener.Enter(this);

		GameObject apiRequest = new GameObject("GetFriendList");
		cGetFriendListRequest script = apiRequest.AddComponent<cGetFriendListRequest>();
		script.AttachComponent();

		// 成功通知
		script.SucceededCallback = () =>
		{
			mbDownloadSuccess = true;
		};

		// 破棄
		script.DestroyCallback = () =>
		{
			Destroy(apiRequest);
		};

		// 通信開始
		script.ReqStart();

		// 通信終了まで待ち
		while (script.IsWaitingRequest())
		{
			yield return null;
		}

		listener.Exit(this);

		if (mbDownloadSuccess)
		{
			StartCoroutine("co_GetHelperList", listener);
		}

		yield break;
	}

	// サポートリストの取得
	IEnumerator co_GetHelperList(IWaitListener listener)
	{
		mHelperList.Clear();

		// 初期化
		mbDownloadSuccess = false;

		listener.Enter(this);

		GameObject apiRequest = new GameObject("GetHelperList");
		cGetHelperListRequest script = apiRequest.AddComponent<cGetHelperListRequest>();
		script.AttachComponent(mNeedNum, cHelperSelectParam.ForceGetFlag);
		// ForceGetFlag is consumed here: it is passed to one request and then cleared.
		cHelperSelectParam.ForceGetFlag = false;

		// 成功通知
		script.SucceededCallback = () =>
		{
			mbDownloadSuccess = true;
			SetHelperList();
		};

		// 契約されていない通知
		script.MissionHelperUnauthorizedCallback = () =>
		{
			mbDownloadSuccess = true;
		};
		
		// 破棄
		script.DestroyCallback = () =>
		{
			Destroy(apiRequest);
		};

		// 通信開始
		script.ReqStart();

		// 通信終了まで待ち
		while (script.IsWaitingRequest())
		{
			yield return null;
		}

		listener.Exit(this);

		yield break;
	}

	// 初期化
	void Init()
	{
		if (mbDownloadSuccess && mHelperList.Count > 0)
		{
			GameObject member = FindUIObject(mGUIObjectNames[0] + mHelperCountPath);
			if (member != null)
			{
				member.SetActive(false);
			}
			// プレイヤーのリスト表示
			SetScrollInfoView(Page);
		}
		else
		{
			SetDollHelperRequestEmpty();
		}
	}

	// 後始末
	void End()
	{
		cScrollInfoView infoView = GetScrollInfoView();
		if (infoView != null)
		{
			Destroy(infoView);
		}
	}

	// エラーダイアログ
	void SetDollHelperRequestEmpty()
	{
		cScrollInfoView infoView = GetScrollInfoView();
		if (infoView != null)
		{
			infoView.DeleteScrollObjectAll();
		}

		// テキスト取得
		string[] texts = cMenuTextManager.GetManager().GetMenuTexts("HelperListError");

		// デフォルト用文字列
		string title = string.Empty;
		string message = string.Empty;

		if (texts != null)
		{
			if (texts[1] != null)
			{
				title = texts[1];
			}

			if (texts[2] != null)
			{
				message = texts[2];
			}
		}

		cScrCommon.ShowDialogOK(
			title,
			message,
			string.Empty,
			() => { cScrHelperConfirm.SetDollHelperRequestEmpty(); },
			null);
	}

	// サポーター一覧に表示するユーザーの取得
	void SetHelperList()
	{
		// フレンドを最優先に設定
		List<PublicUserData> friendList = cFriendManager.MakePublicFriendDataList(eFriendStatus.Friend);
		// Friends are added first, with their own count as the limit, so none are dropped. Both of
		// their flags are passed as true.
		SetHelperList(friendList, (uint)friendList.Count, true);

		// 募集中サポーターの取得
		List<PublicUserData> publicList = cFriendManager.MakePublicHelperDataList();
		SetHelperList(publicList, mNeedNum);
	}

	void SetHelperList(List<PublicUserData> userDataList, uint needNum, bool bFriend = false)
	{
		List<cUserInfoDetail> list = new List<cUserInfoDetail>();

		// Class Conversion
		foreach (PublicUserData data in userDataList)
		{
			list.Add(new cUserInfoDetail(data.gameuserId, bFriend, bFriend));
		}

		// 募集数が規定数より多い場合
		int allCount = list.Count;
		// Removes random entries until needNum remain; for example, 45 public helpers lose 15 and
		// keep 30, and the survivors stay in their original order.
		while (allCount > needNum)
		{
			// ランダムにサポーターを間引く
			int nRandNum = UnityEngine.Random.Range(0, allCount);

			// 間引く
			list.Remove(list[nRandNum]);

			allCount = list.Count;
		}

		// Supporter List Set
		mHelperList.AddRange(list);
	}

	// １ページ分のオブジェクトをセット
	void SetScrollInfoView(int page)
	{
		cScrollInfoView infoView = GetScrollInfoView();
		if (infoView == null)
		{
			return;
		}

		// FreeObjectを一旦返却
		infoView.DeleteScrollObjectAll();

		// 初期化
		infoView.InitScrollViewPosion();
		StartCoroutine(co_SetScrollInfoView(infoView, page));

		// ページ表示
		SetPageLabel(page);
	}

	IEnumerator co_SetScrollInfoView(cScrollInfoView infoView, int page)
	{
		// リスト総数
		int listCount = mHelperList.Count;

		// 表示ユーザーの最初と最後から決める
		int startIdx = page * PageLinkNum;
		int endIdx = startIdx + PageLinkNum - 1;

		// サイクルロード開始
		cScrCycleLoad.StartScene();

		yield return null;
	
		// マネージャ取得
		cInfoViewButtonCreator creator = cInfoViewButtonCreator.GetCreator();

		for (int i = startIdx; i <= endIdx; i++)
		{
			// 上限を超えていたら終了
			if (i >= listCount)
			{
				break;
			}

			// ユーザー情報
			cUserInfo info = mHelperList[i];
			if (info == null)
			{
				continue;
			}

			// マイドールサポーター確認
			if (cMenuDollManager.GetManager().CheckHaveHelperData(info.GameUserId))
			{
				continue;
			}

			// ユーザーボタン作成
			GameObject btnObj = creator.CreateUserInfoButton(eUserButtonType.Supporter, info, infoView.gameObject.transform);
			if (btnObj == null)
			{
				continue;
			}

			// cUserInfoView
			cUserInfoView userView = btnObj.GetComponent<cUserInfoView>();
			if (userView == null)
			{
				continue;
			}

			// ポイントセット
			userView.SetPoint(info.GetSupportPoint());

			// コールバックセット
			userView.OnClickCallback = OpenHelperConfirm;
			userView.OnLongPressCallback = OpenDollDetail;

			infoView.AddScrollObject(btnObj);

			// 表示を切る
			btnObj.SetActive(false);

			// 2フレームに１回 動的生成を行う
			if (i % 2 == 1)
			{
				yield return null;
			}
		}

		// 始めに非表示にしたボタンを順に表示
		foreach (GameObject obj in infoView.GetScrollObjectAll())
		{
			obj.SetActive(true);
		}

		// サイクルロード終了
		cScrCycleLoad.EndScene();

		yield break;
	}

	// cScrollInfoView取得
	cScrollInfoView GetScrollInfoView()
	{
		GameObject parentObj = FindUIObject(mGUIObjectNames[0]);
		return cNguiUtl.GetScrollInfoView(parentObj);
	}

	// ヘルプ確認ウィンドウYES/NOまで処理
	void OpenHelperConfirm()
	{
		// ロングプレスオブジェクトの取得
		UILongPressEvent obj = UILongPressEvent.current;
		if (obj == null)
		{
			Debug.LogError("click button null!!");
			return;
		}

		// ユーザー情報取得
		cUserInfoView userView = obj.GetComponent<cUserInfoView>();
		if (userView == null)
		{
			Debug.LogError("click userView null!!");
			return;
		}

		// 選択ドールのセーブ
		if (!cFriendManager.SaveHelperConfirm(userView.UserInfo as cUserInfoDetail))
		{
			Debug.LogError("click info save error!!");
			return;
		}


		// ヘルプ確認へ
		cSceneLoader.GetMan().StartScene(cSceneGroup.Group.Friend, "HelperConfirm");
	}

	// サポータードール残詳細ウィンドウ表示まで処理
	void OpenDollDetail()
	{
		// ロングプレスオブジェクトの取得
		UILongPressEvent obj = UILongPressEvent.current;
		if (obj == null)
		{
			Debug.LogError("longpress button null!!");
			return;
		}

		cUserInfoView infoView = obj.GetComponent<cUserInfoView>();
		if (infoView == null)
		{
			Debug.LogError("longpress infoView null!!");
			return;
		}

		cUserInfo info = infoView.UserInfo;


		// プロフィールの表示
		cUserProfileUtl.ShowProfile(UserProfileKey.eType.Helper, info.GameUserId);
	}

	// 次ページ
	void PageNext()
	{
		// MAXページ
		int maxPage = (mHelperList.Count - 1) / PageLinkNum;

		// 次ページがない
		if (Page >= maxPage)
		{
			return;
		}

		SetScrollInfoView(++Page);
	}

	// 前ページ
	void PageBack()
	{
		// 前ページがない
		if (Page <= 0)
		{
			return;
		}

		SetScrollInfoView(--Page);
	}

	// ページ0始まりを1始まりに変換して設定
	void SetPageLabel(int current)
	{
		// ページテキストのオブジェクト取得
		GameObject pageObj = GameObject.Find("line01/cmn_font(page)");

		int intCurrentPage = current + 1; 
		// With 25 helpers on page 0 the label is " 1/ 3", with each number right-aligned in a
		// field two wide.
		int intMaxPage = (mHelperList.Count - 1) / PageLinkNum + 1;

		// ページ数の表示のフォーマット
		string strPage = String.Format("{0,2}/{1,2}", intCurrentPage, intMaxPage);

		cNguiUtl.SetLabel(pageObj, strPage);
	}



	// メンバ変数
	// private

	// 定数
	const uint mNeedNum = 30u;

	// ダウンロード成功通知
	bool mbDownloadSuccess = false;

	// 初期化フラグ
	bool mbNotInitFlag = false;

	// ページ番号
	int Page = 0;

	// Helper User Pic List
	List<cUserInfoDetail> mHelperList = new List<cUserInfoDetail>();

	// ページに表示するエレメントの数
	int PageLinkNum = 10;

	// サポート状況のプレハブので初期設定
	readonly string mHelperCountPath = "/Anchor(center)/right_slide/member";
}
