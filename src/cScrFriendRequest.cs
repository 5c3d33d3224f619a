/*
 * Lists friend requests in two tabs, ten users per page in a scroll view: received requests
 * (Waiting status) and sent requests (Request status). At start notify the tab view is attached,
 * then ChangeTab rebuilds mFriendRequestList from cFriendManager and redraws page 0. Each page
 * change redraws the scroll view from that list and the current TabType. A friend-data
 * subscription made in Awake calls ChangeTab again whenever IDB friend data changes. Tapping a
 * user saves confirmation data in cFriendManager and opens the FriendConfirm scene, and a long
 * press opens the user profile.
 */
using System.Collections.Generic;
using GameSys.Data.IDB;
using GameSys.Data.IDB.Impl;
using UnityEngine;

// フレンド申請一覧シーン 
public class cScrFriendRequest : cScene
{
   		/// <summary>
   		/// Name of the tab child that AddTabInfoView searches for under the first GUI object.
   		/// </summary>
   		private const string TabObjectName = "right_slide";

	/// <summary>
	/// ボタンイベントリスト
	/// </summary>
	[SerializeField]
	private cButtonEvent[] mButtonList;

	/// <summary>
	/// タイプ
	/// </summary>
	public enum eTabType
	{
		Accept,// 受信タブ
		Apply, // 申請タブ
	}

	// タブタイプ
	private eTabType TabType;

	/// <summary>
	/// Shared by ChangeTab, SetScrollInfoView, PageNext and SetPageLabel, and replaced on every tab
	/// change or friend-data update.
	/// </summary>
	private List<cUserInfo> mFriendRequestList;
	
	/// <summary>
	/// スクロールView情報
	/// </summary>
	cScrollInfoView mScrollInfoView = null;
	
	/// <summary>
	/// 現在のページ数
	/// </summary>
	int Page;
	
	/// <summary>
	/// ページリンク可能数
	/// </summary>
	int PageLinkNum = 10;

	/// <summary>
	/// Removing before adding keeps a repeated Awake from subscribing twice; removing a delegate
	/// that is not subscribed does nothing, and a new delegate for the same target and method
	/// compares equal.
	/// </summary>
	private void Awake()
	{
		// IDBフレンド更新を購読
		IDBManager.OnIDBDataChangedEventRegistry registry = SingletonBehaviour<IDBManager>.Instance.GetDataChangedEventRegistry(GameSys.Data.IDB.eIDBD.public_friend_data);
		// Must match the delegate added here so that OnDestroy can remove it later.
		registry.inGlobal -= new IDBManager.OnIDBDataChangedNortify(OnFriendUpdateDelegate);
		registry.inGlobal += new IDBManager.OnIDBDataChangedNortify(OnFriendUpdateDelegate);
	}

	private void OnDestroy()
	{
		// This hides cScene's OnDestroy, so the UI list is destroyed here as there.
		this.DestroyUIList();
		// IDBフレンド更新の購読を解除 (at quit the IDBManager may be gone already)
		if (SingletonBehaviour<IDBManager>.Instance == null)
		{
			return;
		}
		// The registry is looked up again because no reference is kept from Awake.
		IDBManager.OnIDBDataChangedEventRegistry registry = SingletonBehaviour<IDBManager>.Instance.GetDataChangedEventRegistry(GameSys.Data.IDB.eIDBD.public_friend_data);
		registry.inGlobal -= new IDBManager.OnIDBDataChangedNortify(OnFriendUpdateDelegate);
	}

	/// <summary>
	/// IDBフレンド更新通知
	/// </summary>
	private void OnFriendUpdateDelegate(eIDBD idbd, BaseIDBDate idbdata, string[] keys)
	{
		// 画面の情報を更新
		ChangeTab(TabType.ToString());
		
		// フレンド人数ラベルセット
		cFriendManager.SetFriendNumLabel(FindUIObject(mGUIObjectNames[0]),
		                                 cFriendManager.GetFriendNum(eFriendStatus.Friend),
		                                 cFriendManager.GetFriendLimitNum(eFriendStatus.Friend));
	}

	/// <summary>
	/// メッセージ受信準備フェイズ開始(NGUI設定などの時間がかかる処理はこちらで)
	/// </summary>
	public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener)
	{
		base.ListenSceneBootPhaseWaitMessage(listener);
	}
	
	/// <summary>
	/// シーンの開始準備中処理(シーン遷移エフェクトなどは提供できるが重い処理は入れない。)
	/// </summary>
	public override void ListenSceneStartingWaitMessage(IWaitListener listener)
	{
		// The base runs before the page buttons are bound; the paths are looked up as given.
		base.ListenSceneStartingWaitMessage(listener);

		// ページタグ処理
		cButtonUtl.AddButtonEvent("line01/Sprite (cmn_button12)", this, "PageBack");
		// Handlers are bound by method name, so renaming PageBack or PageNext silently drops the
		// binding.
		cButtonUtl.AddButtonEvent("line01/Sprite (cmn_button13)", this, "PageNext");
	}
	
	/// <summary>
	/// シーンの開始をNortifyするメッセージ
	/// </summary>
	public override void SceneStartNortifyMessage(IWaitListener listener)
	{
		base.SceneStartNortifyMessage(listener);

		// 受信タブを開く
		TabType = eTabType.Accept;
		// TabType must be set before this call, because AddTabInfoView reads it to set the tab
		// view's initial tab.
		AddTabInfoView();
		// Builds the received-request list and draws page 0.
		ChangeTab(TabType.ToString());

		// フレンド人数ラベルセット
		cFriendManager.SetFriendNumLabel(FindUIObject(mGUIObjectNames[0]),
		                                 cFriendManager.GetFriendNum(eFriendStatus.Friend),
		                                 cFriendManager.GetFriendLimitNum(eFriendStatus.Friend));
	}

	/// <summary>
	/// シーン閉じる前処理
	/// </summary>
	public override void ListenSceneEndingWaitMessage(IWaitListener listener)
	{
		base.ListenSceneEndingWaitMessage(listener);
	}
	
	/// <summary>
	/// シーン終了中処理(閉じるエフェクトや未使用GUIの開放処理。シーンが削除されるのでDontDestroyOnLoadが付いたオブジェクトはルートをnullにしておかないと残る)
	/// </summary>
	public override void ListenSceneShutdownWaitMessage(IWaitListener listener)
	{
		base.ListenSceneShutdownWaitMessage(listener);
	}

	/// <summary>
	/// シーンの終了をNortifyするメッセージ
	/// </summary>
	public override void SceneEndNortifyMessage(IWaitListener listener)
	{
		base.SceneEndNortifyMessage(listener);
	}

	/// <summary>
	/// 更新
	/// </summary>
	protected override void SceneUpdate()
	{
	}
	
	/// <summary>
	/// タブ情報生成
	/// </summary>
	private cTabInfoView AddTabInfoView()
	{
		// ユーザ詳細View取得
		GameObject ojb = FindUIObject(mGUIObjectNames[0]);
		
		// タブゲームオブジェクトを取得
		GameObject tabObj = cGameObjectUtl.FindInChildren(ojb, TabObjectName);
		
		// Remains null when the tab child is not found, in which case no tab callback is wired.
		cFriendTabInfoView view = null;
		if( tabObj != null )
		{
			// OnChangedCallback set below routes each tab tap back into ChangeTab with the tab's
			// name.
			view = cGameObjectUtl.AddComponentOnce<cFriendTabInfoView>( tabObj );
			
			// ボタンイベント追加
			view.AddButtonEvent();
			
			// タブの種類を設定
			view.NowTabType = TabType.ToString();
			
			// タブ初期化終了
			view.ChangeTab( TabType.ToString() );

			// タブ切り替え時のコールバック
			view.OnChangedCallback = ChangeTab;
		}
	
		// Returns null when the tab child is missing.
		return view;
	}

	/// <summary>
	/// タブ切り替え
	/// </summary>
	private void ChangeTab(string tabType, bool is_tutorial = false)
	{
		// Enum.Parse throws ArgumentException for a string that is not an eTabType name, so
		// callers must pass "Accept" or "Apply" as produced by ToString.
		TabType = (eTabType)System.Enum.Parse(typeof(eTabType), tabType);
		
		if(TabType.Equals(eTabType.Accept))
		{
			// 受信タブの場合の処理
			mFriendRequestList = MakeFriendRequestList(eFriendStatus.Waiting);
		}
		else if(TabType.Equals(eTabType.Apply))
		{
			// 申請タブの場合の処理
			mFriendRequestList = MakeFriendRequestList(eFriendStatus.Request);
		}
		
		// 一番上に戻す
		PageReset();
	}

	/// <summary>
	/// フレンド申請中リスト作成
	/// </summary>
	/// <returns>
	/// フレンド申請中リスト
	/// </returns>
	private List<cUserInfo> MakeFriendRequestList(eFriendStatus status)
	{
		List<cUserInfo> friendRequestList = new List<cUserInfo>();
		
		// The list comes entirely from cFriendManager for the given status: Waiting for the
		// received tab and Request for the sent tab.
		friendRequestList = cFriendManager.MakeUserList(status);
		
		return friendRequestList;
	}

	/// <summary>
	/// ScrollViewに表示する情報作成
	/// </summary>
	private List<cUserInfo> MakeScrollViewInfo(List<cFriendRequestInfo> requestList)
	{
		List<cUserInfo> userInfoList = new List<cUserInfo>();
		
		// Keeps the request order, taking each request's UserInfo.
		foreach(cFriendRequestInfo info in requestList)
		{
			userInfoList.Add(info.UserInfo);
		}
		
		return userInfoList;
	}

	/// <summary>
	/// ScrollViewに表示する情報セット
	/// </summary>
	private void SetScrollInfoView(int page)
	{

		// ScrollInfoView取得
		mScrollInfoView = cNguiUtl.GetScrollInfoView(FindUIObject( mGUIObjectNames[0] ));
		// Without a scroll view nothing is cleared or drawn, and the page label keeps its old
		// value.
		if(mScrollInfoView == null) return ;
		
		// スクロールビューの情報を初期化
		mScrollInfoView.DeleteScrollObjectAll(false);
		// Old buttons are deleted and the scroll position is reset on every page draw, so each
		// page starts at the top.
		mScrollInfoView.InitScrollViewPosion();
		
		// スクロール情報として表示するデータがないのであれば終了
		List<cUserInfo> userInfoList = mFriendRequestList;
		// With a null list the view stays empty, and the page label and empty message are left
		// untouched.
		if(userInfoList == null) return ;
		
		int allNum = userInfoList.Count;
		
		// 表示するデータの計算
		int DispStart = page * PageLinkNum;
		// For example, page 1 gives indexes 10 to 19.
		int DispEnd = DispStart + PageLinkNum - 1;
		
		// ボタンタイプを取得
		eUserButtonType buttonType = TabType.Equals(eTabType.Accept) ?
			eUserButtonType.RequestReceive : eUserButtonType.RequestSend;

		// ButtonCreator取得
		cInfoViewButtonCreator creator = cInfoViewButtonCreator.GetCreator();

		// データを必要数分作成
		for(int i=DispStart; i<=DispEnd; i++ )
		{
			// With 13 users, page 1 draws indexes 10, 11 and 12, then stops at 13.
			if(i >= allNum) break;
			// データを取得
			cUserInfo info = userInfoList[i];
			
			// Buttonを生成
			GameObject obj = creator.CreateUserInfoButton(buttonType, info, mScrollInfoView.transform);
			// A user whose button fails to be created is skipped without leaving a gap.
			if(obj == null) continue;
			
			// ボタンを有効にして親を割り当てる
			obj.SetActive(true);

			// ユーザinfoを取得
			cUserInfoView view = obj.GetComponent<cUserInfoView>();
			// Buttons without a cUserInfoView are also skipped and never added to the scroll view.
			if(view == null) continue;
			
			// クリックイベントを追加
			if(buttonType.Equals(eUserButtonType.RequestReceive))
			{
				// Received requests open the accept confirmation, and sent requests open the
				// withdrawal confirmation.
				view.OnClickCallback = DisplayRequestOKConfirm;
			}
			else
			{
				view.OnClickCallback = DisplayRequestWithdrawalConfirm;
			}
			
			// 長押しイベントを追加
			view.OnLongPressCallback = DisplayUserDetail;
			
			// スクロールビューにオブジェクトを追加
			mScrollInfoView.AddScrollObject(obj, true);
		}

		// ページラベル設定
		SetPageLabel(page);
		
		// データの個数が0以下はスクロールバーを非表示にする
		mScrollInfoView.SetVisibleScrollBar((allNum > 0) ? true : false );
		
		// データがない状態はない旨をメッセージを表示してあげる
		bool isNone = (allNum <= 0);
		// The empty-list message object is found by a fixed path under the first GUI object.
		GameObject nonInfoObj = FindUIObject(mGUIObjectNames[0] + "/Anchor(center)/right_slide/Sprite(bg09)/Info");
		nonInfoObj.SetActive(isNone);
		
		// メッセージを表示
		if(isNone)
		{
			// Picks the tab-specific guide text key, which cText.get then resolves.
			string messageString = (TabType == eTabType.Accept) ?
				"guide_text.FriendAccept" : "guide_text.FriendApply";
			
			UILabel label = nonInfoObj.GetComponentInChildren<UILabel>();
			if(label != null)
			{
				label.text = cText.get(messageString);
			}
		}
	}

	/// <summary>
	/// フレンド申請取り下げ確認画面へ
	/// </summary>
	private void DisplayRequestWithdrawalConfirm()
	{
		Debug.Log("DisplayRequestWithdrawalConfirm");
		
		// 選択したユーザのデータを取得
		cUserInfoView view = cUserInfoView.GetView(UILongPressEvent.current);
		// The handlers read the pressed user from UILongPressEvent.current rather than from a
		// parameter, so they only work while that event is current.
		if(view == null) return ;

		// 確認用データを保存
		cFriendManager.SaveFriendConfirm(eFriendConfirmType.Withdrawal, view.UserInfo);
		
		// 申請中の確認シーンへ遷移
		cSceneLoader.GetMan().StartScene(cSceneGroup.Group.Friend, "FriendConfirm", "OnStartScene", "FriendRequest");
	}

	/// <summary>
	/// フレンド申請応諾選択確認画面へ
	/// </summary>
	private void DisplayRequestOKConfirm()
	{
		Debug.Log("DisplayRequestOKConfirm");
		
		// 選択したユーザのデータを取得
		cUserInfoView view = cUserInfoView.GetView(UILongPressEvent.current);
		// Stores ReplyAgreement before opening the same FriendConfirm scene that withdrawal uses.
		if(view == null) return ;
		
		// 確認用データを保存
		cFriendManager.SaveFriendConfirm(eFriendConfirmType.ReplyAgreement, view.UserInfo);
		
		// 受信の確認シーンへ遷移
		cSceneLoader.GetMan().StartScene(cSceneGroup.Group.Friend, "FriendConfirm", "OnStartScene", "FriendRequest");
	}

	/// <summary>
	/// フレンド申請拒絶選択確認画面へ
	/// </summary>
	private void DisplayRequestRejectConfirm()
	{
		// Same flow as the accept handler, but it stores ReplyReject.
		Debug.Log("DisplayRequestRejectConfirm");
		
		// 選択したユーザのデータを取得
		cUserInfoView view = cUserInfoView.GetView(UILongPressEvent.current);
		if(view == null) return ;
		
		// 確認用データを保存
		cFriendManager.SaveFriendConfirm(eFriendConfirmType.ReplyReject, view.UserInfo);
		
		// 受信の確認シーンへ遷移
		cSceneLoader.GetMan().StartScene(cSceneGroup.Group.Friend, "FriendConfirm", "OnStartScene", "FriendRequest");
	}

	/// <summary>
	/// ユーザの詳細画面へ
	/// </summary>
	private void DisplayUserDetail()
	{
		Debug.Log("DisplayUserDetail");
		
		// 選択したユーザのデータを取得
		cUserInfoView userInfoView = cUserInfoView.GetView(UILongPressEvent.current);
		// Only the GameUserId is stored for the profile scene.
		if(userInfoView == null) return ;
		
		// ユーザプロフィールへの情報格納
		cUserProfileUtl.Save(UserProfileKey.eType.Friend, userInfoView.UserInfo.GameUserId);
		// ユーザプロフィールシーンへ遷移
		cSceneLoader.GetMan().ChangeScene( cSceneGroup.Group.Common, "UserProfile", false, true);	
	}

	/// <summary>
	/// Empty list: (0-1)/10 is 0 in C# integer division, so maxPage is 0 and nothing happens. With
	/// 25 users, maxPage is 24/10 = 2.
	/// </summary>
	private void PageNext()
	{
		// 最大ページ数
		int maxPage = (mFriendRequestList.Count - 1) / PageLinkNum;
		
		// すでに一番後ろページの場合は何もしない
		if(Page >= maxPage) return ;
		
		// Page is incremented before drawing, so the stored page and the drawn page stay equal.
		SetScrollInfoView(++Page);
	}
	
	private void PageBack()
	{
		// すでに一番前ページの場合は何もしない
		if(Page <= 0) return ;
		
		// Page is decremented before drawing.
		SetScrollInfoView(--Page);
	}
	
	private void PageReset()
	{
		// Every tab change or data update lands on the first page.
		Page = 0;
		
		SetScrollInfoView(Page);
	}
	
	/// <summary>
	/// The label is found with GameObject.Find over the whole scene, not under this scene's GUI
	/// root.
	/// </summary>
	private void SetPageLabel(int current)
	{
		// ページ表示のGameObjectを取得
		GameObject pageObj = GameObject.Find("line01/cmn_font(page)");
		
		int currentPageNo = current + 1;
		
		// 25 users give 24/10+1 = 3 pages; an empty list gives 0+1 = 1, so the label reads " 1/
		// 1". Each number is right-aligned to width 2.
		int totalPageNo = (mFriendRequestList.Count -1) / PageLinkNum + 1;
		
		// Page表示文字
		string pageStr = string.Format( "{0,2}/{1,2}" , currentPageNo , totalPageNo );
		
		// 表示
		cNguiUtl.SetLabel( pageObj , pageStr );
	}

	/// <summary>
	/// While another scene is started over this one, BackOff is set on this scene's back button.
	/// </summary>
	protected override void OnStartScene(object parameter)
	{
		cScrBackButton backButton = GetComponent<cScrBackButton>();
		if (backButton != null)
		{
			backButton.BackOff = true;
		}
	}

	protected override void OnEndScene(object parameter)
	{
		// The parameter must be a string or null, otherwise the cast throws.
		string param = (string)parameter;

		cScrBackButton backButton = GetComponent<cScrBackButton>();
		// BackOff is cleared only for a null or empty parameter; a non-empty one leaves it set.
		if (backButton != null && string.IsNullOrEmpty(param))
		{
			backButton.BackOff = false;
		}
	}
}
