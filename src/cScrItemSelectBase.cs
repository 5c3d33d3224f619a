/*
 * Base scene for item-selection screens. When the scene starts, it finds or attaches a
 * cInvScrollInfoView under the first GUI object and resets every dress to state 0. It then runs
 * the virtual hooks that mark unselectable and already-selected items, registers the touch and
 * page-change events, and fills the list using mItemFilterType. GetScrollInfoView caches the view
 * in mScrollInfoView, and only when it has to add the component does it copy the cfg flags,
 * BaseDress and the two callbacks into it. When the scene ends, the view's objects and lists are
 * cleared and the component is destroyed. The protected wrappers forward filter, sort, mask and
 * enable calls to the view, and do nothing when no view can be found.
 */
using System.Collections.Generic;
using UnityEngine;

/*
	アイテム選択系のシーンベースクラス
*/
public class cScrItemSelectBase : cScene {

	/// <summary>
	/// Passed to AddButtonAll when the list is first filled; ItemFilter changes the view's filter
	/// without updating this field.
	/// </summary>
	public cItemFilter.eFilterType mItemFilterType;

	/// <summary>
	/// Cached by GetScrollInfoView and nulled by End, so a later lookup searches the hierarchy
	/// again.
	/// </summary>
	private cInvScrollInfoView mScrollInfoView;

	/// <summary>
	/// These flags reach the view only when GetScrollInfoView adds the component itself, so set
	/// them before the first lookup; later changes are not copied.
	/// </summary>
	protected bool cfgEquippedPartsCannotPush { get; set; }
	protected bool cfgSelectedPartsCannotPush { get; set; }
	protected bool cfgUsedPartsCannotPush { get; set; }

	protected bool cfgCheckBaseDressBreakLimit { get; set; }
	protected bool cfgCheckBaseDressSkillLevelUp { get; set; }

	protected bool cfgForcedCannotSelect { get; set; }

	/// <summary>
	/// Copied into the view together with the cfg flags, under the same condition.
	/// </summary>
	protected cPartsInfo BaseDress { get; set; }

	// シーンを実際に起動するフェーズで呼ばれる
	// シーン移行を許可するにはnullを格納する
	public override
	void
		ListenSceneBootPhaseWaitMessage(
			IWaitListener listener
		)
	{
		base.ListenSceneBootPhaseWaitMessage(listener);
	}

	// シーンのスタート処理の直前で呼ばれる
	// スタートの許可を得るにはnullを格納する
	public override
	void
		ListenSceneStartingWaitMessage(
			IWaitListener listener
		)
	{
		base.ListenSceneStartingWaitMessage(listener);
	}

	// シーンがスタートし、スタートアニメーションも完了した時
	public override
	void
		SceneStartNortifyMessage(
			IWaitListener listener
		)
	{
		base.SceneStartNortifyMessage(listener);
		// Init runs after the base notification, so the list is built only once the start
		// animation has finished.
		Init();
	}

	// シーンの最後の更新が終了して、終了処理の直前
	public override
	void
		ListenSceneEndingWaitMessage(
			IWaitListener listener
		)
	{
		base.ListenSceneEndingWaitMessage(listener);
	}

	// シーンが終了してスクリーン上から消えるフェーズで呼び出される
	// 終了後も残る要素はなにかを登録しリストで返すと、シーンチェンジャーがそれを管理してくれる
	public override
	void
		ListenSceneShutdownWaitMessage(
			IWaitListener listener
		)
	{
		base.ListenSceneShutdownWaitMessage(listener);
	}

	// リソースの破棄が終了して、シーンのエンドアニメーションが完了した時
	public override
	void
		SceneEndNortifyMessage(
			IWaitListener listener
		)
	{
		// The view is torn down before the base end notification runs.
		End();
		base.SceneEndNortifyMessage(listener);
	}

	/*
		初期化
	*/
	private
	void
		Init()
	{
		InitScrollView();
	}

	/*
		終了処理
	*/
	private
	void
		End()
	{
		// A missing view makes End do nothing, and a second call also does nothing because the
		// field is nulled after Destroy.
		if(mScrollInfoView != null)
		{
			mScrollInfoView.DeleteScrollObjectAll();
			mScrollInfoView.InitScrollViewPosion();
			mScrollInfoView.ClearNotSelectedButtonList();
			// Destroys only the cInvScrollInfoView component, not the scroll view's GameObject.
			GameObject.Destroy(mScrollInfoView);
			mScrollInfoView = null;
		}
	}

	/*
		選択不可になるドレスの登録
	*/
	protected
	virtual
	void
		InitNotSelectedButton()
	{
		// Overrides call this first and then add their own entries, so entries from an earlier run
		// are dropped.
		mScrollInfoView.ClearNotSelectedButtonList();
	}

	/*
		選択不可になるドレスを追加
	*/
	protected
	void
		AddNotSelectedButton(
			cItemInfo	itemInfo
	)
	{
		mScrollInfoView.AddNotSelectedButton(itemInfo);
	}

	/*
		すでに選択済みになっているボタンの検索と登録
	*/
	protected
	virtual
	void
		InitSelectedButton()
	{
		// Clears the selected flag on every item the view holds; subclass overrides call this and
		// then re-mark items from their own source.
		foreach(cItemInfo itemInfo in mScrollInfoView.GetAllItemList())
		{
			itemInfo.clrSelected();
		}
	}

	/*
		スクロールビューの初期化
	*/
	private
	void
		InitScrollView()
	{
		cInvScrollInfoView scrollInfoView = GetScrollInfoView();
		// With no view, the whole setup is skipped and no button or page events are registered.
		if(scrollInfoView == null) {
			return;
		}

		// ドレスリストの更新
		List<cPartsInfo> itemList = cInvItem.GetManager().GetDressInfoSimpleList();
		// Every dress is reset to state 0 before the not-selected and selected hooks run, so the
		// hooks start from a uniform state.
		foreach(cPartsInfo itemInfo in itemList) {
			itemInfo.setState(0);
		}

		// 選択不可ドレスの登録
		InitNotSelectedButton();
		// 選択済みドレスの登録
		InitSelectedButton();

		// スクロールビューの初期化
		scrollInfoView.DeleteScrollObjectAll();

		// ボタンが押された時の処理を登録
		scrollInfoView.SetButtonEvent(new System.Action(ButtonTouch));
		// ページが切り替わった後の処理を登録
		scrollInfoView.SetPageAfterEvent(
			new System.Action(
				() =>
				{
					// The Info panel shows only when the current page is empty. For example, a
					// filter leaving 0 items shows it with the guide text, and one leaving 5 items
					// hides it.
					bool isActive = (scrollInfoView.GetPageItemList().Count <= 0);
					GameObject infoObj = FindUIObject(mGUIObjectNames[0] + "/Anchor(center)/Info");
					infoObj.SetActive(isActive);
					// テキスト表示
					if(isActive) {
						UILabel infoText = infoObj.GetComponentInChildren<UILabel>();
						if(infoText != null) {
							infoText.text = cText.get("guide_text.InventoryList");
						}
					}
				}
			)
		);

		// Buttons are added only after both events are registered.
		AddButtonAll();
	}

	/*
		スクロールビューへのドレスの登録
	*/
	private
	void
		AddButtonAll()
	{
		cInvScrollInfoView scrollInfoView = GetScrollInfoView();
		if(scrollInfoView == null) {
			return;
		}
		scrollInfoView.AddButtonAll(mItemFilterType);
	}

	/*
		スクロールビューの取得
	*/
	protected
	cInvScrollInfoView
		GetScrollInfoView()
	{
		if(mScrollInfoView != null) {
			// Returns the cached view without copying the cfg values again.
			return mScrollInfoView;
		}

		GameObject parentObj = FindUIObject(mGUIObjectNames[0]);
		if(parentObj == null) {
			return null;
		}
		// A view already present in the hierarchy is reused as it is; the cfg values below are not
		// copied into it.
		mScrollInfoView = parentObj.GetComponentInChildren<cInvScrollInfoView>();
		if(mScrollInfoView != null) {
			return mScrollInfoView;
		}

		// Fallback: adds the view component onto the GameObject of the first UIScrollView under
		// the parent.
		UIScrollView scrollView = parentObj.GetComponentInChildren<UIScrollView>();
		if(scrollView == null) {
			return null;
		}
		mScrollInfoView = scrollView.gameObject.AddComponent<cInvScrollInfoView>();

		// 関連するプロパティ設定しとかないといけない
		mScrollInfoView.cfgEquippedPartsCannotPush = cfgEquippedPartsCannotPush;
		mScrollInfoView.cfgSelectedPartsCannotPush = cfgSelectedPartsCannotPush;
		mScrollInfoView.cfgUsedPartsCannotPush = cfgUsedPartsCannotPush;

		mScrollInfoView.cfgCheckBaseDressBreakLimit = cfgCheckBaseDressBreakLimit;
		mScrollInfoView.cfgCheckBaseDressSkillLevelUp = cfgCheckBaseDressSkillLevelUp;

		mScrollInfoView.cfgForcedCannotSelect = cfgForcedCannotSelect;

		mScrollInfoView.BaseDress = BaseDress;

		// Delegates bound to virtual methods dispatch to the subclass overrides, so the view ends
		// up calling the overrides of callbackFinishedMakeList and CanSelectItem.
		mScrollInfoView.Callback1 = callbackFinishedMakeList;

		mScrollInfoView.CanSelectItem = CanSelectItem;

		return mScrollInfoView;
	}

	/*
		スクロールビューのアイテムフィルターを変更する
	*/
	protected
	void
		ItemFilter(
			cItemFilter.eFilterType	filterType
		)
	{
		cInvScrollInfoView scrollInfoView = GetScrollInfoView();
		if(scrollInfoView == null) {
			return;
		}
		scrollInfoView.ItemFilter(filterType);
	}

	/*
		スクロールビューのアイテムソートを変更する
	*/
	protected
	void
		ItemSort(
			cItemSort.eSortType	sortType
		)
	{
		cInvScrollInfoView scrollInfoView = GetScrollInfoView();
		if(scrollInfoView == null) {
			return;
		}
		scrollInfoView.ItemSort(sortType);
	}

	/*
		アイテム数の取得
	*/
	protected
	int
		GetItemNum()
	{
		cInvScrollInfoView scrollInfoView = GetScrollInfoView();
		if(scrollInfoView == null) {
			return 0;
		}
		// Counts only the items on the current page, not the whole list; returns 0 when no view
		// exists.
		return scrollInfoView.GetPageItemList().Count;
	}

	/*
		選択状態に対応したボタンの描画
	*/
	protected
	virtual
	void
		SetButtonType(
			cDressInfoViewSimple	infoView
		)
	{
		// By default every dress button is drawn normal; the multi-select scene overrides this to
		// reflect the stored selection.
		infoView.SetButtonNormal();
	}

	/*
		選択状態に対応したボタンの描画
	*/
	protected
	virtual
	void
		SetButtonType(
			cMaterialInfoViewSimple	infoView
		)
	{
		infoView.SetButtonNormal();
	}

	/*
		ボタンが押された処理
	*/
	protected
	virtual
	void
		ButtonTouch()
	{
		// By default this only logs; the subclasses override it with their own selection
		// behaviour.
		Debug.Log("ButtonTouch");
	}

	/*
		オーバーリミット状態のボタンを押せないように
	*/
	protected
	void
		SetOverLimitDressButton()
	{
		cInvScrollInfoView scrollInfoView = GetScrollInfoView();
		if(scrollInfoView == null) {
			return;
		}
		scrollInfoView.SetOverLimitDressButton();
	}

	/*
		選択可能ボタンの有効・無効化
	*/
	protected
	void
		SetActiveUIButton(
			bool	bActive
		)
	{
		cInvScrollInfoView scrollInfoView = GetScrollInfoView();
		if(scrollInfoView == null) {
			return;
		}
		scrollInfoView.SetActiveUIButton(bActive);
	}

	/*
		ボタンリストの作成が完了した
	*/
	protected
	virtual
	void
		callbackFinishedMakeList()
	{
	}

	/*
		選択可能状態？
	*/
	protected
	virtual
	bool
		CanSelectItem()
	{
		// By default any item may be selected; the multi-select scene returns false at its limit.
		return true;
	}

	/*
		シーン開始
	*/
	protected
	override
	void
		OnStartScene(
			object	parameter
		)
	{
		cScrBackButton backButton = GetComponent<cScrBackButton>();
		if(backButton != null) {
			// Disables the back button for as long as this scene runs.
			backButton.BackOff = true;
		}
	}

	/*
		シーン終了
	*/
	protected
	override
	void
		OnEndScene(
			object	parameter
		)
	{
		// parameter must be a string or null; any other type makes this cast throw
		// InvalidCastException.
		string returnScene = (string)parameter;

		cScrBackButton backButton = GetComponent<cScrBackButton>();
		// The back button is re-enabled only when no return scene is given, meaning null or an
		// empty string.
		if(backButton != null && string.IsNullOrEmpty(returnScene)) {
			backButton.BackOff = false;
		}
	}
}
