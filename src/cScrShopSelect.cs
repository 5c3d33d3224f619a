/*
 * Scene with a shop tab of purchase buttons and an exchange tab that lists exchange items. During
 * boot it requests the exchange item list and holds the wait listener until the request finishes.
 * At start it builds the root UI, wires the tab taps, removes the NGUI toggle components from both
 * tabs and fills the shop buttons. Unless the exchange function switch hides the exchange tab or
 * puts it under maintenance, it also builds the exchange item buttons and the medal label. Wallet
 * and exchange-item change events create m_root if it is still missing, then reset every exchange
 * item view. m_type records the active tab, and ChangeTab swaps the tab sprites and the visible
 * content panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using GameSys.Data.IDB;
using GameSys.Data.IDB.Impl;


public class cScrShopSelect : cScene {
	/// <summary>
	/// Active tab. None lasts only until the first ChangeTab; while it holds, both tab tap handlers
	/// do nothing, because each handler switches only away from the other tab.
	/// </summary>
	private enum enmType {
		None			= -1,
		Shop			 =  0,
		Exchange		 =  1
	}

	/// <summary>
	/// Paths searched under m_root by FindInChildren; they must match the prefab hierarchy, or the
	/// lookups come back null.
	/// </summary>
	private const string CENTER_OBJ_PATH	 = "Anchor(center)";
	private const string RIGHT_SLIDE_PATH	 = "Anchor(center)/right_slide";
	private const string TAB_BTN_PATH		 = "Anchor(center)/right_slide/TabButton";
	private const string TAB_SHOP_PATH	  = "Anchor(center)/right_slide/TabButton/Sprite(cmn_tab01_Shop)";
	private const string TAB_EXCHANGE_PATH = "Anchor(center)/right_slide/TabButton/Sprite(cmn_tab01_Exchange)";
	private const string SHOP_TOP_PATH	  = "Anchor(center)/right_slide/Sprite(cmn_bg09)Shop";
	private const string EXCHANGE_TOP_PATH = "Anchor(center)/right_slide/Sprite(cmn_bg09)Exchange";

	/// <summary>
	/// Used as the gem button's callback name and also compared in SettingShopButton to single out
	/// that button for the BUY_GEM maintenance check.
	/// </summary>
	private readonly string METHOD_NAME_BUY_JEM = "BuyJem";

	private enmType m_type = enmType.None;


	// Use this for initialization
	void Awake(){
		// Both subscriptions are made before the boot phase, so the handlers can run before
		// SceneStartNortifyMessage; that is why each one builds m_root itself when it is still
		// null.
		InitUserItemData();
		InitUserWallet();
	}

	/// <summary>
	/// User_WalletのEventを登録する
	/// </summary>
	private void InitUserWallet(){
		var reg = IDBManager.Instance.GetDataChangedEventRegistry(eIDBD.user_wallet);
		// Removing before adding leaves one subscription even if this runs more than once, since
		// removing a delegate that is not attached does nothing.
		reg.inGlobal -= OnUserWalletUpdateDelegate;
		reg.inGlobal += OnUserWalletUpdateDelegate;
	}

	/// <summary>
	/// The event arguments are ignored; every wallet change refreshes the medal label and resets
	/// all exchange item views under the exchange Scroll View.
	/// </summary>
	private void OnUserWalletUpdateDelegate(eIDBD idbd, BaseIDBDate idbdata, string[] keys) {
		//新規作成だった場合画面を作る
		if(m_root == null){
			// mGUIObjectNames[0] is the same root that SceneStartNortifyMessage passes to
			// InitRoot.
			InitRoot(mGUIObjectNames[0]);
		}
		//medal書き換え処理
		SetUserMedal();
		//チケット交換数を見て交換取引ボタンのActive変更
		GameObject root_ = cGameObjectUtl.FindInChildren(m_root, EXCHANGE_TOP_PATH + "/Scroll View");
		if(root_ != null){
			// AddComponentOnce serves as the lookup for the scroll view component;
			// SetExchangeItemButton uses the same call when it fills the view.
			cScrollInfoView scrview_ = cGameObjectUtl.AddComponentOnce<cScrollInfoView>(root_);
			foreach(var i in scrview_.GetComponentsInChildren<cExchangeItemInfoView>()){
				i.ResetExchangeItemInfo();
			}
		}
	}

	/// <summary>
	/// User_Exchange_ItemのEventを登録する
	/// </summary>
	private void InitUserItemData(){
		IDBManager.OnIDBDataChangedEventRegistry reg = IDBManager.Instance.GetDataChangedEventRegistry(eIDBD.user_exchange_item);
		reg.inGlobal -= OnUserItemDataUpdateDelegate;
		reg.inGlobal += OnUserItemDataUpdateDelegate;
	}

	/// <summary>
	/// ユーザーアイテム変更イベント
	/// </summary>
	private void OnUserItemDataUpdateDelegate(eIDBD idbd, BaseIDBDate idbdata, string[] keys) {
		if(m_root == null){
			InitRoot(mGUIObjectNames[0]);
		}
		GameObject root_ = cGameObjectUtl.FindInChildren(m_root, EXCHANGE_TOP_PATH + "/Scroll View");
		if(root_ != null){
			cScrollInfoView scrview_ = cGameObjectUtl.AddComponentOnce<cScrollInfoView>(root_);
			foreach(var i in scrview_.GetComponentsInChildren<cExchangeItemInfoView>()){
				i.ResetExchangeItemInfo();
			}
		}
	}

	/// <summary>
	/// Starts the exchange item list request, which holds the boot listener until it stops waiting,
	/// and switches the menu textures to the GachaTop set that SceneEndNortifyMessage deletes.
	/// </summary>
	public override void ListenSceneBootPhaseWaitMessage(IWaitListener listener) {
		base.ListenSceneBootPhaseWaitMessage(listener);
		StartCoroutine(co_GetExchangeItemList(listener));
		cAtlasManager.GetManager().SetMenuTexture(cAtlasManager.eSceneType.GachaTop);
	}

	public override void ListenSceneStartingWaitMessage(IWaitListener listener) {
		base.ListenSceneStartingWaitMessage(listener);
	}

	public override void SceneStartNortifyMessage(IWaitListener listener) {
		base.SceneStartNortifyMessage(listener);
		
		// m_root must exist before any step below, because every lookup searches under it.
		InitRoot(mGUIObjectNames[0]);

		// Reset to None so that ChangeTab(Shop) below applies the shop layout whatever tab was
		// active before.
		m_type = enmType.None;

		// Tab taps are attached by path; tapping the tab that is already active changes nothing.
		cButtonUtl.AddButtonEvent(TAB_SHOP_PATH, this.ChangeTabShop);
		cButtonUtl.AddButtonEvent(TAB_EXCHANGE_PATH, this.ChangeTabExchange);
		ChangeTab(enmType.Shop);

		GameObject contents;
		
		/*
		 * ----- コンテンツの設定 -----
		 * ※Sprite名は変更前提で固定ではないので
		 * 　後方から各UIGridを探している処理が組まれています。
		 * 　そのため、最初の表示はTabShopになります。
		 */

		// レイアウトにボタンを設定
		contents = cGameObjectUtl.FindInChildren(m_root, SHOP_TOP_PATH);
		if (contents != null) {
			UIGrid grid = contents.GetComponentInChildren<UIGrid>();
			// The shop buttons are filled only when the shop panel is found; SettingShopButton
			// also does nothing when the grid is null.
			SettingShopButton(grid);
		}

		/*
		 * ----- タブの設定 -----
		 * ※Sprite名は変更前提で固定ではないので
		 * 　後方から各タブオブジェクトを探しています。
		 * 　UIImageButtonとUIToggleの両方を持っているため
		 * 　両方の機能を取り除き、押下処理は個別につけています。
		 */

		contents = cGameObjectUtl.FindInChildren(m_root, TAB_SHOP_PATH);
		if (contents != null) {
			UIImageButton imgBtn = contents.GetComponent<UIImageButton>();
			if (imgBtn != null) {
				Destroy(imgBtn);
			}

			UIToggle toggleBtn = contents.GetComponent<UIToggle>();
			if (toggleBtn != null) {
				Destroy(toggleBtn);
			}

			UIToggledObjects toggleObj = contents.GetComponent<UIToggledObjects>();
			if (toggleObj != null) {
				Destroy(toggleObj);
			}
		}

		contents = cGameObjectUtl.FindInChildren(m_root, TAB_EXCHANGE_PATH);
		if (contents != null) {
			UIImageButton imgBtn = contents.GetComponent<UIImageButton>();
			if (imgBtn != null) {
				Destroy(imgBtn);
			}

			UIToggle toggleBtn = contents.GetComponent<UIToggle>();
			if (toggleBtn != null) {
				Destroy(toggleBtn);
			}

			UIToggledObjects toggleObj = contents.GetComponent<UIToggledObjects>();
			if (toggleObj != null) {
				Destroy(toggleObj);
			}

			UIButton imgObj = contents.GetComponent<UIButton>();
			if(imgObj != null){
			}
		}

		// After the menu background is hidden, the exchange buttons and the medal label are built
		// only when CheckExchangeFunctionSwitch returns false, meaning the exchange tab is neither
		// hidden nor under maintenance.
		cMenuBg.Display(false);

		//チケット交換取引を非表示にできるかどうか
		if(!CheckExchangeFunctionSwitch()){
			//ボタンのセット
			SetExchangeItemButton();
			//medal書き換え処理
			SetUserMedal();
		}

		// Sets "Shop" as the tracking referrer through TapjoyContentController.
		TapjoyContentController.SetTrackRefferer("Shop");
	}

	public override void ListenSceneEndingWaitMessage(IWaitListener listener) {
		base.ListenSceneEndingWaitMessage(listener);
		// Empties the exchange scroll view as the scene ends; the same clear runs before
		// SetExchangeItemButton refills it.
		GameObject root_ = cGameObjectUtl.FindInChildren(m_root, EXCHANGE_TOP_PATH + "/Scroll View");
		var scrroll = cGameObjectUtl.AddComponentOnce<cScrollInfoView>(root_);
		scrroll.DeleteScrollObjectAll(false);
	}

	public override void SceneEndNortifyMessage(IWaitListener listener) {
		base.SceneEndNortifyMessage(listener);
		// Releases the GachaTop textures set up in ListenSceneBootPhaseWaitMessage.
		cAtlasManager.GetManager().DeleteTexture(cAtlasManager.eSceneType.GachaTop);
	}



	/// <summary>
	/// Binds the grid's children in order to a fixed button table: child i gets the method of
	/// btnInfos[i] as its tap callback. Children beyond the table, or whose entry has an empty
	/// method name, are hidden. For example, a grid of 6 children shows 4 buttons (gem, coin,
	/// closet, energy) and hides children 4 and 5.
	/// </summary>
	private void SettingShopButton(UIGrid uiGrid) {
		if (uiGrid != null) {
			ButtonInfo[] btnInfos = new ButtonInfo[] {
				new ButtonInfo(this.METHOD_NAME_BUY_JEM, "ジェムの購入"),
				new ButtonInfo("BuyCoin", "コインの購入"),
				new ButtonInfo("ExtendBox", "クローゼット拡張"),
				new ButtonInfo("RecoverStamina", "エネルギー回復")
			};

			int childCnt = uiGrid.transform.childCount;
			for (int i = 0; i < childCnt; i++) {
				Transform child = uiGrid.transform.GetChild(i);
				if (i >= btnInfos.Length) {	//登録数より多い場合は非表示
					child.gameObject.SetActive(false);
					continue;
				}

				ButtonInfo info = btnInfos[i];
				if (info.methodName == string.Empty) {	//メソッドがない場合は非表示
					child.gameObject.SetActive(false);
					continue;
				}
				if(info.methodName == METHOD_NAME_BUY_JEM){//ジェムボタンかどうか
					//Functionメンテナンス中で非表示設定
					if(SingletonFactory<FunctionSwitchInfo>.getInstance().isMaintenance("BUY_GEM")){
						//ボタンを変更する
						cButtonUtl.ChangeButtonActive(child.gameObject, false, false);
					}
				}
				// The child is activated even when the gem button was passed to ChangeButtonActive
				// with false for maintenance just above.
				child.gameObject.SetActive(true);

				// ボタン
				UIButton btn = child.GetComponentInChildren<UIButton>();
				// The method name is passed as a string with this scene as its target, so each
				// name in btnInfos must match a callback method below. Every shown child must also
				// contain a UIButton.
				cButtonUtl.AddButtonEvent(btn.gameObject, this, info.methodName);
			}
		}
	}

	/// <summary>
	/// Holds the boot listener between Enter and Exit while a temporary GameObject hosts the
	/// request, checking IsWaitingRequest once per frame. The success and error callbacks are
	/// empty, so boot goes on either way; the request's DestroyCallback removes the host object.
	/// </summary>
	private IEnumerator co_GetExchangeItemList(IWaitListener listener) {
		listener.Enter(this);

		GameObject apiRequest = new GameObject("GetExchangeItemList");
		cGetExchangeItemRequest script = apiRequest.AddComponent<cGetExchangeItemRequest>();
		script.AttachComponent();
		
		script.SucceededCallback = () => {};
		script.ErrorCallback = () => {};
		script.DestroyCallback = () => { Destroy(apiRequest); };
		script.ReqStart();

		while (script.IsWaitingRequest()) {
			yield return null;
		}

		listener.Exit(this);
	}

	/// <summary>
	///機能スイッチSwitchでチケット交換機能を制御する
	/// </summary>
	private bool CheckExchangeFunctionSwitch(){
		//非表示で交換ボタンを使用不可にしたかどうか
		bool flag = false;
		// Hidden takes precedence over maintenance. A hidden tab is deactivated; a tab under
		// maintenance stays visible but is passed to ChangeButtonActive with false; both cases
		// return true. Otherwise the tab is reactivated and enabled, and the method returns false.
		GameObject root_ = cGameObjectUtl.FindInChildren(m_root, TAB_EXCHANGE_PATH);
		if(SingletonFactory<FunctionSwitchInfo>.getInstance().isHidden("EXCHANGE")){
			root_.SetActive(false);
			flag = true;
		}
		else if(SingletonFactory<FunctionSwitchInfo>.getInstance().isMaintenance("EXCHANGE")){
			//ボタンを変更する
			cButtonUtl.ChangeButtonActive(root_, false, false);
			flag = true;
		}
		else{
			//関数が呼ばれているときに非表示になっているかもしれないので必ず表示する
			root_.SetActive(true);
			//ボタンを変更する
			cButtonUtl.ChangeButtonActive(root_, true, false);
		}

		return flag;
	}

	/// <summary>
	/// Builds the exchange scroll list from the master exchange items that IsStart reports as
	/// started, sorted by ascending Order. Items for which CreateButton returns null are skipped.
	/// </summary>
	private void SetExchangeItemButton(){
		//リスト作成
		List<cExchangeItemInfo> list = new List<cExchangeItemInfo>();
		MstExchangeItemList mstExchangeItemList = SingletonBehaviour<IDBManager>.Instance[eIDBD.m_exchange_item] as MstExchangeItemList;
		foreach(MstExchangeItem item in mstExchangeItemList){
			//開始しているかどうか判定
			if(!item.IsStart()){
				continue;
			}
			list.Add(new cExchangeItemInfo(item));
		}
		//オーダー昇順にソート
		list.Sort((item0, item1) => {
			// The Order difference cast to int gives the sign for Sort; for example, Orders 3 and
			// 5 give -2, so the item with Order 3 comes first.
			return (int)(item0.Order - item1.Order);
		});

		//ボタン生成
		cInfoViewButtonCreator creator = cInfoViewButtonCreator.GetCreator();
		GameObject root_ = cGameObjectUtl.FindInChildren(m_root, EXCHANGE_TOP_PATH + "/Scroll View");
		cScrollInfoView scrollInfo = cGameObjectUtl.AddComponentOnce<cScrollInfoView>(root_);
		// Clearing before adding keeps a repeat call from duplicating the buttons.
		scrollInfo.DeleteScrollObjectAll(false);
		GameObject go = null;
		for(int i = 0; i < list.Count; ++i){
			go = creator.CreateButton(list[i]);
			if(go == null){
				continue;
			}
			scrollInfo.AddScrollObject(go);
		}
	}

	//medal書き換え処理
	private void SetUserMedal(){
		//セット先取得
		GameObject root_ = cGameObjectUtl.FindInChildren(m_root, "cmn_font(ticket)");
		// Writes the current medal count from cUserDataManager as text into the label named
		// "cmn_font(ticket)" found anywhere under m_root.
		cNguiUtl.SetLabel(root_, cUserDataManager.GetManager().GetMedal().ToString());
	}

#region Callback method

	//ジェム購入
	private void BuyJem() {
		// Gem purchase opens the AgeVerification scene in the Shop group first.
		cSceneLoader.GetMan().StartScene(cSceneGroup.Group.Shop, "AgeVerification", "OnStartScene", "AgeVerification", false);
	}

	//コイン購入
	private void BuyCoin() {
		// Unlike the other shop callbacks, coin purchase does not change scene; it calls
		// cShopUtl.ViewMerchandise with 1.
		cShopUtl.ViewMerchandise(1);
	}

	//ドール購入
	private void BuyDoll() {
		cSceneLoader.GetMan().StartScene(cSceneGroup.Group.Shop, "BuyDoll", "OnStartScene", "BuyDoll", false);
	}

	//ベッド追加
	private void ExtendBox() {
		// Opens the ExtendBox scene in the Shop group for the closet expansion button.
		cSceneLoader.GetMan().StartScene(cSceneGroup.Group.Shop, "ExtendBox", "OnStartScene", "ExtendBox", false);
	}

	//ドール増設
	private void ExtendDoll() {
	}

	//エネルギ回復
	private void RecoverStamina(){
		// Opens the ShopRecoverStamina scene in the Shop group for the energy recovery button.
		cSceneLoader.GetMan().StartScene(cSceneGroup.Group.Shop, "ShopRecoverStamina", "OnStartScene", "ShopRecoverStamina", false);
	}

	/// <summary>
	/// ショップタブのタップ時
	/// </summary>
	private void ChangeTabShop() {
		// Only switches when the exchange tab is active, so taps on the current tab, or before the
		// first ChangeTab, do nothing.
		if (m_type == enmType.Exchange) {
			ChangeTab(enmType.Shop);
		}
	}

	/// <summary>
	/// 交換取引所タブのタップ時
	/// </summary>
	private void ChangeTabExchange() {
		if (m_type == enmType.Shop) {
			ChangeTab(enmType.Exchange);
		}
	}

	/// <summary>
	/// ボタン色とコンテンツの変更
	/// </summary>
	/// <param name="type"></param>
	private void ChangeTab(enmType type) {
		// The inactive tab gets "Off" appended to its sprite name, and its content panel is
		// hidden. For example, Exchange gives the shop tab cmn_tab01_ShopOff and shows only the
		// exchange panel. None leaves both sprite names plain and both panels shown.
		string shopSprName = "cmn_tab01_Shop";
		string exchangeSprName = "cmn_tab01_Exchange";
		bool shopFlg = true;
		bool exchangeFlg = true;
		if (type == enmType.Shop) {
			exchangeSprName += "Off";
			exchangeFlg = false;
		} else if (type == enmType.Exchange) {
			shopSprName += "Off";
			shopFlg = false;
		}

		// タブ色変更
		GameObject contents = cGameObjectUtl.FindInChildren(m_root, TAB_SHOP_PATH);
		// Both tab objects must exist under m_root here; only the content panels below are
		// null-checked.
		cButtonUtl.SetNormalSprite(contents, shopSprName);

		contents = cGameObjectUtl.FindInChildren(m_root, TAB_EXCHANGE_PATH);
		cButtonUtl.SetNormalSprite(contents, exchangeSprName);

		// 保存
		m_type = type;

		// コンテンツ変更
		contents = cGameObjectUtl.FindInChildren(m_root, SHOP_TOP_PATH);
		if (contents != null) {
			contents.SetActive(shopFlg);
		}
		contents = cGameObjectUtl.FindInChildren(m_root, EXCHANGE_TOP_PATH);
		if (contents != null) {
			contents.SetActive(exchangeFlg);
		}
	}

	#endregion

#region ISceneTransition methods

	protected override void OnStartScene(object parameter) {
		// Sets BackOff on this object's back button, if it has one, when the scene starts.
		cScrBackButton backButton = GetComponent<cScrBackButton>();
		if (backButton != null) {
			backButton.BackOff = true;
		}
	}

	protected override void OnEndScene(object parameter) {
		// parameter is cast straight to string, so it must be a string or null. A null or empty
		// name clears BackOff; any other name leaves it set.
		string nextSceneName = (string)parameter;

		cScrBackButton backButton = GetComponent<cScrBackButton>();
		if ((backButton != null) && string.IsNullOrEmpty(nextSceneName)) {
			backButton.BackOff = false;
		}
	}

#endregion
}
