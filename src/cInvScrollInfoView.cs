/*
 * A paged, filterable scroll list of the player's inventory items (materials and parts) that
 * builds one button per item on the current page and tracks selection, equipped and limit state on
 * the item infos. The full item list comes from the inventory manager in Awake, and ItemFilter or
 * AddButtonAll narrows it into the filtered list that paging works over, 20 items per page.
 * SetScrollViewObject is the single entry for rebuilding: it stops any running fill, clears old
 * buttons, and starts a coroutine that creates the page's buttons a few per frame. Deleting an
 * item removes it from both lists and sets a flag, so the next Update clamps the page and rebuilds
 * once.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class cInvScrollInfoView : cScrollInfoView {
	//------------------------------------------------------
	// Config
	//------------------------------------------------------
	// 使用できなくする
	public bool cfgEquippedPartsCannotPush { get; set; }
	/// <summary>
	/// When true, a selected part gets an unpushable button instead of the "select" icon, and
	/// ItemFilter keeps existing selections rather than clearing them.
	/// </summary>
	public bool cfgSelectedPartsCannotPush { get; set; }
	public bool cfgUsedPartsCannotPush { get; set; }
	// 突破判定を見る
	public bool cfgCheckBaseDressBreakLimit { get; set; }
	// スキルレベルアップ判定を見る
	public bool cfgCheckBaseDressSkillLevelUp { get; set; }
	// 大元の装備する衣装情報
	public cPartsInfo BaseDress { get; set; }
	// アイテム選択
	public bool cfgForcedCannotSelect { get; set; }
	//------------------------------------------------------
	// callback
	//------------------------------------------------------
	/// <summary>
	/// アイテム選択
	/// </summary>
	/// <returns>selected => false use all item</returns>
	public delegate bool CanSelectItemDelegate();
	/// <summary>
	/// アイテム選択
	/// </summary>
	public CanSelectItemDelegate CanSelectItem { get; set; }
	/// <summary>
	/// 終了時のコールバック
	/// </summary>
	public System.Action Callback1 { get; set; }
	//------------------------------------------------------
	/// <summary>
	/// １ページに表示するアイテム数
	/// </summary>
	private int mPageItemMax = 20;
	/// <summary>
	/// 表示アイテムリスト
	/// </summary>
	private List<cItemInfo> mAllItemInfoList = new List<cItemInfo>();
	/// <summary>
	/// 表示中アイテムリスト
	/// </summary>
	private List<cItemInfo> mPageItemInfoList = new List<cItemInfo>();
	/// <summary>
	/// リストタイプ
	/// </summary>
	public enum eItemListType { All = 0, Materials, Parts }
	/// <summary>
	/// Read only by SetActiveUIButton, where Materials forces every dress button to be masked.
	/// </summary>
	public eItemListType mSelectItemType;
	/// <summary>
	/// Zero-based page index into the filtered list; it is moved by PageBack, PageNext and
	/// PageReset and clamped in Update after deletions.
	/// </summary>
	private int mPage;
	/// <summary>
	/// Cached lazily by GetPageLabel, so the label is searched for only until it is first found.
	/// </summary>
	private UILabel mPageLabel;
	// 何かしらの処理をして、データに変更が発生したか...
	private bool mbResetObject;
	//------------------------------------------------------
	/// <summary>
	/// 選択肢のイベント設定
	/// </summary>
	/// <param name="evnet">Evnet.</param>
	public void SetButtonEvent(System.Action evnet) {
		// Stored for use when buttons are built, so it must be set before SetScrollViewObject;
		// buttons that already exist keep whatever handler they were given.
		mButtonTouchEvent = evnet;
	}
	/// <summary>
	/// One shared handler that AddDressButtonObject wires to the normal, equip, try-on and select
	/// events, and AddMaterialButtonObject wires to the normal and select events.
	/// </summary>
	private System.Action mButtonTouchEvent;
	//------------------------------------------------------
	/// <summary>
	/// ページ設定後のイベント設定
	/// </summary>
	/// <param name="evnet">Evnet.</param>
	public void SetPageAfterEvent(System.Action evnet) {
		// Invoked at the end of every SetScrollViewObject call, which is before the fill coroutine
		// has created any buttons.
		mSetPageAfterEvent = evnet;
	}
	private System.Action mSetPageAfterEvent;
	//------------------------------------------------------
	/// <summary>
	/// 初期化
	/// </summary>
	protected override void Awake() {
		// 親クラスの初期化
		base.Awake();
		// Only the full list is loaded here; the filtered list stays empty until ItemFilter or
		// AddButtonAll fills it.
		cInvItem mng = cInvItem.GetManager();
		mAllItemInfoList = mng.GetItemInfoList();
	}
	//------------------------------------------------------
	/// <summary>
	/// Update this instance.
	/// </summary>
	protected override void Update() {
		// 親クラスの初期化
		base.Update();
		// Handling the rebuild here, rather than inside each delete call, means several deletions
		// in one frame lead to a single rebuild.
		if( mbResetObject ) {
			mbResetObject = false;
			// 表示アイテム取得処理
			mPage = this.SetPageLabel(mPage);
			// 今のページ情報でオブジェクト生成
			SetScrollViewObject(mPageItemInfoList);
		}
	}
	//------------------------------------------------------
	/// <summary>
	/// １ページ目に戻す
	/// </summary>
	private void PageReset() {
		// Unlike PageBack and PageNext this rebuilds even when already on the first page.
		mPage = 0;
		// 今のページ情報でオブジェクト生成
		SetScrollViewObject(mPageItemInfoList);
	}
	//------------------------------------------------------
	/// <summary>
	/// 前ページに移動
	/// </summary>
	private void PageBack() {
		// 最大値確認
		if( mPage <= 0 ) return;
		// The guard above keeps the index from going below zero.
		mPage--;
		// 今のページ情報でオブジェクト生成
		SetScrollViewObject(mPageItemInfoList);
	}
	//------------------------------------------------------
	/// <summary>
	/// 次ページに移動
	/// </summary>
	private void PageNext() {
		// 最大値確認
		int MaxPage = (mPageItemInfoList.Count - 1) / mPageItemMax;
		// Example: 45 filtered items give (45 - 1) / 20 = 2, so the last index is 2; with 0 items
		// (-1) / 20 truncates to 0 and paging stays on page 0.
		if( mPage >= MaxPage ) return;
		// The page window itself is applied inside co_SetScrollViewObject, which reads mPage when
		// it runs.
		mPage++;
		// 今のページ情報でオブジェクト生成
		SetScrollViewObject(mPageItemInfoList);
	}
	//------------------------------------------------------
	/// <summary>
	/// Enables the button
	/// </summary>
	private void OnEnable() {
		// 初期位置
		mPage = 0;
		// ポジション初期化
		InitScrollViewPosion();
		// ボタン
		cButtonUtl.AddButtonEvent("line01/Sprite (cmn_button12)", this, "PageBack");
		// The handlers are found by method name, so renaming PageBack or PageNext breaks these
		// buttons without any compile error.
		cButtonUtl.AddButtonEvent("line01/Sprite (cmn_button13)", this, "PageNext");
	}
	//------------------------------------------------------
	/// <summary>
	/// ページ表示ラベル更新
	/// </summary>
	private int SetPageLabel(int page) {
		// With no label found the page is returned unchanged, so Update does not clamp it.
		UILabel label = this.GetPageLabel();
		// Returns the 0-based page clamped to the last page and writes a 1-based "current/total"
		// label.
		if( label == null ) return page;
		// 最大値確認
		int min = page + 1;
		// Same total as PageNext but counted from 1; an empty list still shows one page.
		int max = (mPageItemInfoList.Count - 1) / mPageItemMax + 1;
		// Example: on page index 5 with 45 items, min 6 exceeds max 3, so the label reads " 3/ 3"
		// and index 2 is returned.
		if( min > max ) min = max;
		// The width-2 format pads each number to two characters, so single digits get a leading
		// space.
		label.text = string.Format("{0,2}/{1,2}", min, max);
		return min - 1;
	}
	//------------------------------------------------------
	/// <summary>
	/// ページ表示ﾗﾍﾞﾙ取得
	/// </summary>
	/// <returns></returns>
	private UILabel GetPageLabel() {
		if( mPageLabel != null ) return mPageLabel;
		// The label is searched for under the parent object, so this view must sit inside a
		// hierarchy that also contains the page label.
		GameObject Page = cGameObjectUtl.FindInChildren(transform.parent.gameObject, "cmn_font(page)");
		if( Page == null ) return null;
		mPageLabel = Page.GetComponent<UILabel>();
		return mPageLabel;
	}
	//------------------------------------------------------
	//------------------------------------------------------
	/// <summary>
	/// 表示リストを取得
	/// </summary>
	/// <returns></returns>
	public List<cItemInfo> GetPageItemList() {
		// Returns the whole filtered list, not just the slice shown on the current page.
		return mPageItemInfoList;
	}
	//------------------------------------------------------
	/// <summary>
	/// 表示リストを取得
	/// </summary>
	/// <returns></returns>
	public List<cItemInfo> GetAllItemList() {
		return mAllItemInfoList;
	}
	//------------------------------------------------------
	/// <summary>
	/// 選択しているアイテム情報を取得
	/// </summary>
	/// <returns></returns>
	public cItemInfo[] GetSelectItems() {
		// The selection state lives on the items themselves, so items on other pages or hidden by
		// the filter are counted too.
		return mAllItemInfoList.Where(c => c.isSelected()).ToArray();
	}
	//------------------------------------------------------
	/// <summary>
	/// 選択しているアイテム情報を取得
	/// </summary>
	/// <returns></returns>
	public List<cItemInfo> GetSelectItemList() {
		// Same query as GetSelectItems, returned as a List.
		return mAllItemInfoList.Where(c => c.isSelected()).ToList();
	}
	//------------------------------------------------------
	/// <summary>
	/// 選択しているアイテムの数を取得
	/// </summary>
	/// <returns></returns>
	public int GetSelectItemCount() {
		// Same query as GetSelectItems; the count includes items on other pages.
		return mAllItemInfoList.Where(c => c.isSelected()).ToArray().Length;
	}
	//------------------------------------------------------
	/// <summary>
	/// 選択していないアイテムを取得
	/// </summary>
	/// <returns></returns>
	public List<cItemInfo> GetNotSelectItemList() {
		// Uses the separate not-selected flag set by AddNotSelectedButton, not the absence of the
		// selected flag.
		return mAllItemInfoList.Where(c => c.isNotSelected()).ToList();
	}
	//------------------------------------------------------
	/// <summary>
	/// アイテムフィルター
	/// </summary>
	/// <param name="filterType">ﾌｨﾙﾀｰ種類</param>
	public void ItemFilter(cItemFilter.eFilterType filterType = cItemFilter.eFilterType.All) {
		// 現在設定されている衣装を削除
		DeleteScrollObjectAll(false);
		// 衣装をフィルタリング
		mPageItemInfoList = cItemFilter.GetFilterItemList(mAllItemInfoList, filterType);
		// 今のページ情報でオブジェクト生成
		SetScrollViewObject(mPageItemInfoList);
		// すでに選択しているパーツを全て解除の場合は解除
		if( !cfgSelectedPartsCannotPush ) {
			// The first rebuild started above has not created any buttons yet, and PageReset below
			// replaces it, so the rebuilt buttons see the cleared selection.
			List<cItemInfo> SelectedList = this.GetSelectItemList();
			foreach(cItemInfo info in SelectedList) {
				// The list is collected before the loop, so clearing flags does not disturb the
				// enumeration.
				info.clrSelected();
			}
		}
		// 初めのページ
		this.PageReset();
		// ポジション初期化
		InitScrollViewPosion();
	}
	//------------------------------------------------------
	/// <summary>
	/// アイテムソート
	/// </summary>
	public void ItemSort(cItemSort.eSortType sortType = cItemSort.eSortType.Rarity) {
		// The sortType argument is not read; the order always comes from cItemSort.CompareByInfo.
		mPageItemInfoList.Sort(cItemSort.CompareByInfo);
		// 今のページ情報でオブジェクト生成
		SetScrollViewObject(mPageItemInfoList, false);
		// ポジション初期化
		InitScrollViewPosion();
	}
	//------------------------------------------------------
	/// <summary>
	/// 全部ボタンを表示する
	/// </summary>
	public void AddButtonAll(cItemFilter.eFilterType filterType = cItemFilter.eFilterType.All) {
		// アイテムソート
		mAllItemInfoList.Sort(cItemSort.CompareByInfo);
		// 衣装をフィルタリング
		mPageItemInfoList = cItemFilter.GetFilterItemList(mAllItemInfoList, filterType);
		// 今のページ情報でオブジェクト生成
		SetScrollViewObject(mPageItemInfoList);
	}
	//------------------------------------------------------
	/// <summary>
	/// スクロールビューにオブジェクトを登録
	/// </summary>
	public void SetScrollViewObject(List<cItemInfo> infoList, bool deleteFlag = true) {
		cMenuDollManager Mng = cMenuDollManager.GetManager();
		// Only one fill may run at a time; a half-finished fill would otherwise keep adding
		// buttons from an old page after the new ones.
		if( mPlayingCoroutine != null ) {
			StopCoroutine(mPlayingCoroutine);
			mPlayingCoroutine = null;
		}
		// Called on every rebuild, before the old buttons are deleted.
		Mng.CollectUsedSlot();
		if( deleteFlag ) DeleteScrollObjectAll(false);
		// The coroutine runs up to its first yield right away, so on the reorder path the sort
		// finishes before this call returns, while on the build path no buttons exist yet.
		mPlayingCoroutine = StartCoroutine(this.co_SetScrollViewObject(infoList, !deleteFlag));
		// ポジション初期化
		InitScrollViewPosion();
		// ページ情報
		this.SetPageLabel(mPage);
		// イベント通知
		if( mSetPageAfterEvent != null ) mSetPageAfterEvent();
	}
	//------------------------------------------------------
	/// <summary>
	/// スクロールビューにオブジェクトを登録
	/// </summary>
	private IEnumerator co_SetScrollViewObject(List<cItemInfo> infoList, bool sortFlag = false) {
		// This path only reorders existing button objects and ends without building or raising
		// Callback1.
		if( sortFlag ) {
			List<GameObject> objList = GetScrollObjectAll();
			if( objList != null ) {
				objList.Sort(cItemSort.CompareByObject);
				SortScrollObject();
				yield break;
			}
		}
		cMenuDollManager Mng = cMenuDollManager.GetManager();
		// Sorts the caller's list in place before the page window is taken, so page contents
		// follow CompareByInfo order.
		infoList.Sort(cItemSort.CompareByInfo);
		cItemInfo info = null;
		int cnt = infoList.Count;
		// 今表示するアイテムの範囲
		int min = mPage * mPageItemMax;
		// Example: page 1 covers indexes 20 to 39; the check inside the loop stops early on a
		// short last page.
		int max = (mPage + 1) * mPageItemMax - 1;
		// Waits one frame before the first button, so deletions made by the caller take effect
		// first.
		yield return null;
		for( int i = min; i <= max; i++ ) {
			if( i >= cnt ) break;
			info = infoList[i];
			// マテリアル
			if( info.ItemType == EvviNix.Game.Const.eItemType.MTRL ) {
				if( info is cMaterialInfo ) {
					cMaterialInfo materialInfo = (cMaterialInfo)info;
					this.AddMaterialButtonObject(materialInfo, false);
				}
			}
			// パーツ
			else if( info.ItemType == EvviNix.Game.Const.eItemType.PART ) {
				if( info is cPartsInfo ) {
					cPartsInfo dressInfo = (cPartsInfo)info;
					// A non-empty character id from EquippedChr marks the part as equipped on that
					// button.
					this.AddDressButtonObject(dressInfo, Mng.EquippedChr(info.SlotNo), false);
				}
			}
			// Page starts are multiples of 20, so this pauses for a frame after every fourth
			// button, spreading creation across frames.
			if( i % 4 == 3 ) yield return null;
		}
		// Cleared only when the build finishes normally, so a stopped fill never raises Callback1.
		mPlayingCoroutine = null;
		// イベント通知
		if( Callback1 != null ) Callback1();
	}
	private UnityEngine.Coroutine mPlayingCoroutine;
	//------------------------------------------------------
	/// <summary>
	/// スクロールビューにオブジェクトを登録
	/// </summary>
	private void AddDressButtonObject(cPartsInfo info, string strChrId = "", bool bReposition = true) {
		// A null info or a failed button creation adds nothing and shows no error.
		if( info == null ) return;
		// ボタンオブジェクト作成(共通)
		cInfoViewButtonCreator creator = cInfoViewButtonCreator.GetCreator();
		GameObject btnObj = creator.CreateButtonSimple(info);
		if( btnObj == null ) return;
		// 登録
		AddScrollObject(btnObj, bReposition);
		//---------------------------
		cDressInfoButtonView infoView = btnObj.GetComponentInChildren<cDressInfoButtonView>();
		if( infoView == null ) return;
		// All four events go to the same handler, so the handler has to find out for itself which
		// button was pressed.
		infoView.SetButtonNormalEvent(mButtonTouchEvent);
		infoView.SetButtonEquipEvent(mButtonTouchEvent);
		infoView.SetButtonTryOnEvent(mButtonTouchEvent);
		infoView.SetButtonSelectEvent(mButtonTouchEvent);
		// 選択中
		bool selected = info.isSelected();
		// The select icon set here can be replaced by the character icon below when the part is
		// also equipped.
		if( cfgSelectedPartsCannotPush ) {
			if( selected ) infoView.SetPushable(false);
		} else if( selected ) infoView.SetEquipIcon("select");
		// 装備中
		info.Who = strChrId;
		if( strChrId != string.Empty ) {
			info.orEquipped();
			infoView.SetEquipIcon(strChrId);
			// Runs after the selected check, so for a part that is both selected and equipped this
			// setting decides pushability.
			infoView.SetPushable(!cfgEquippedPartsCannotPush);
		}
		// 上限の確認処理
		bool bBadgeBreakLimit = cfgCheckBaseDressBreakLimit && cPartsUtl.CheckBreakLimit(BaseDress, info);
		bool bBadgeSkillLevelUp = cfgCheckBaseDressSkillLevelUp && cPartsUtl.CheckSkillLevelUp(BaseDress, info);
		infoView.SetBadgeBreakLimit(bBadgeBreakLimit);
		infoView.SetBadgeSkillLevelUp(bBadgeSkillLevelUp);

		// アイテム選択処理
		bool bCanSelect = true;
		// The callback is queried again for each button, so its answer can differ between buttons
		// built in the same fill.
		if( CanSelectItem != null ) bCanSelect = CanSelectItem();
		if( this.cfgForcedCannotSelect || !bCanSelect ) {
			// When selection is blocked, only unselected items are masked; already selected ones
			// stay unmasked.
			if( !info.isSelected() ) infoView.SetMask(true);
		}
	}

	//------------------------------------------------------
	/// <summary>
	/// スクロールビューにオブジェクトを登録
	/// </summary>
	private void AddMaterialButtonObject(cMaterialInfo info, bool bReposition = true) {
		if( info == null ) return;
		// ボタンオブジェクト作成(シンプル)
		cInfoViewButtonCreator creator = cInfoViewButtonCreator.GetCreator();
		GameObject btnObj = creator.CreateButtonSimple(info);
		if( btnObj == null ) return;
		// 登録
		AddScrollObject(btnObj, bReposition);
		//---------------------------
		cMaterialInfoViewSimple infoView = btnObj.GetComponentInChildren<cMaterialInfoViewSimple>();
		if( infoView == null ) return;
		infoView.SetButtonNormalEvent(mButtonTouchEvent);
		// Material buttons get only the normal and select events; they have no equip or try-on
		// events.
		infoView.SetButtonSelectEvent(mButtonTouchEvent);
	}
	//------------------------------------------------------
	/// <summary>
	/// スクロールオブジェクトを一つ追加
	/// </summary>
	/// <param name="obj"></param>
	public override void AddScrollObject(GameObject obj, bool bReposition = true) {
		base.AddScrollObject(obj, bReposition);
	}
	//------------------------------------------------------
	/// <summary>
	/// スクロールビューのオブジェクトを一つ削除
	/// </summary>
	/// <param name="num">Number.</param>
	public override void DeleteScrollObject(int num) {
		// The item is looked up from the object before deletion, because the base delete removes
		// the object.
		cItemInfo info = this.GetItemInfo( GetScrollObject(num) );
		mAllItemInfoList.Remove(info);
		mPageItemInfoList.Remove(info);
		// The list entries are removed first, so the base deletion and the later rebuild both work
		// on the reduced lists.
		base.DeleteScrollObject(num);
		// 何かしらの処理をして、データに変更が発生した
		mbResetObject = true;
	}
	//------------------------------------------------------
	/// <summary>
	/// スクロールビューのオブジェクトを一つ削除
	/// </summary>
	/// <param name="obj">Object.</param>
	public override void DeleteScrollObject(GameObject obj) {
		cItemInfo info = this.GetItemInfo(obj);
		mAllItemInfoList.Remove(info);
		mPageItemInfoList.Remove(info);
		// Same order as the index overload: remove from both lists, delete the object, then flag a
		// rebuild.
		base.DeleteScrollObject(obj);
		// 何かしらの処理をして、データに変更が発生した
		mbResetObject = true;
	}
	//------------------------------------------------------
	/// <summary>
	/// スクロールビューのオブジェクトを一つ削除
	/// </summary>
	/// <param name="info">Info.</param>
	public override void DeleteScrollObject(cItemInfo info) {
		mAllItemInfoList.Remove(info);
		mPageItemInfoList.Remove(info);
		// Lets a caller delete by item without knowing which button shows it.
		base.DeleteScrollObject(info);
		// 何かしらの処理をして、データに変更が発生した
		mbResetObject = true;
	}
	//------------------------------------------------------出来れば使用しない方が良い
	/// <summary>
	/// アイテム情報を取得
	/// 出来るなら使用しない方法がいい
	/// 遅くなる
	/// </summary>
	/// <returns></returns>
	private cItemInfo GetItemInfo(GameObject obj) {
		// Checks components on the object itself, not its children, trying the dress view before
		// the material view; null comes back when neither is present.
		if( obj == null ) return null;
		// 衣装情報
		cDressInfoViewSimple infoView1 = obj.GetComponent<cDressInfoViewSimple>();
		if( infoView1 != null ) return infoView1.GetInfo();
		// マテリアル情報
		cMaterialInfoViewSimple infoView2 = obj.GetComponent<cMaterialInfoViewSimple>();
		if( infoView2 != null ) return infoView2.GetInfo();
		return null;
	}
	//------------------------------------------------------設定しているモノによって変更
	/// <summary>
	/// ボタンのタイプ設定
	/// </summary>
	private void SetButtonType(cDressInfoViewSimple infoView) {
		// もし選択しているものに含まれていたら？
		if( IsSelectedButton(infoView.GetInfo()) ) {
			// Chooses the button style from the item's selected flag; a view with no info gets the
			// normal style.
			infoView.SetButtonSelect();
		} else {
			infoView.SetButtonNormal();
		}
	}
	//------------------------------------------------------設定しているモノによって変更
	/// <summary>
	/// ボタンのタイプ設定
	/// </summary>
	private void SetButtonType(cMaterialInfoViewSimple infoView) {
		// もし選択しているものに含まれていたら？
		if( IsSelectedButton(infoView.GetInfo()) ) {
			infoView.SetButtonSelect();
		} else {
			infoView.SetButtonNormal();
		}
	}
	//------------------------------------------------------
	/// <summary>
	/// 同じスロットのアイテムを選択対象外にする
	/// </summary>
	/// <param name="itemInfo">Item info.</param>
	public void AddNotSelectedButton(cItemInfo itemInfo) {
		foreach(cItemInfo info in mAllItemInfoList) {
			if( info.SlotNo == itemInfo.SlotNo ) {
				// Only the first item with a matching SlotNo is flagged, because the loop stops
				// after it.
				info.orNotSelected();
				break;
			}
		}
	}
	//------------------------------------------------------
	/// <summary>
	/// 〜以外をクリア
	/// </summary>
	public void ClearNotSelectedButtonList() {
		foreach(cItemInfo info in mAllItemInfoList) {
			// Resets the not-selected flag on every item in the full list, whether shown or not.
			info.clrNotSelected();
		}
	}
	//------------------------------------------------------
	/// <summary>
	/// 装備できない衣装にマスクをかける
	/// 
	/// そのスロットに一つも存在しない場合　同じアイテムが選択済みの場合
	/// </summary>
	public void SetOverLimitDressButton() {
		// Covers only dress views that currently exist as children, meaning the current page.
		cDressInfoViewSimple[] infoViewList = GetComponentsInChildren<cDressInfoViewSimple>();
		foreach(cDressInfoViewSimple infoView in infoViewList) {
			bool bOverLimit = IsOverLimit(infoView.GetInfo());
			infoView.SetOverLimit(bOverLimit);
		}
	}
	//------------------------------------------------------
	/// <summary>
	/// 上限値か判定
	/// </summary>
	/// <returns><c>true</c> if this instance is over limit the specified info; otherwise, <c>false</c>.</returns>
	/// <param name="itemInfo">Info.</param>
	private bool IsOverLimit(cItemInfo itemInfo) {
		// A view with no info is never marked over the limit.
		if( itemInfo == null ) return false;
		// 所持しているアイテムが選択アイテム以下の場合
		foreach(cItemInfo allItemInfo in GetNotSelectItemList()) {
			if( allItemInfo == null ) continue;
			// An unselected item sharing the slot means it is still available, so the item is not
			// over the limit.
			if( allItemInfo.SlotNo == itemInfo.SlotNo ) return false;
		}

		// 所持数以下か確認
		foreach(cItemInfo slotItemInfo in GetSelectItemList()) {
			if( slotItemInfo == null ) continue;
			// The first selected entry that matches either slot or item id decides; example: the
			// item is slot 5 id 100 and the selected list holds slot 7 id 100 before slot 5, so
			// the result is true.
			if( slotItemInfo.SlotNo == itemInfo.SlotNo ) return false;
			// 同じアイテムか確認
			if( slotItemInfo.ItemId == itemInfo.ItemId ) return true;
		}
		return false;
	}
	//------------------------------------------------------
	/// <summary>
	/// ボタン有効設定
	/// </summary>
	/// <param name="bActive">If set to <c>true</c> b active.</param>
	public void SetActiveUIButton(bool bActive) {
		bool Url;
		// For a Materials list every dress button is masked whatever bActive is.
		bool bMatrial = (mSelectItemType == eItemListType.Materials ? false : bActive);
		// 衣装
		cDressInfoButtonView[] btnList1 = GetComponentsInChildren<cDressInfoButtonView>();
		foreach(cDressInfoButtonView infoView in btnList1) {
			cPartsInfo info = infoView.GetInfo();
			bool Selected = IsNotSelectedButton(info);
			// A button stays usable only when buttons are active and the item is not flagged
			// not-selected.
			Url = (bMatrial && !Selected);

			infoView.SetMask(!Url);
		}
	}
	//------------------------------------------------------
	/// <summary>
	/// 選んでいるボタンか判定
	/// </summary>
	/// <returns><c>true</c> if this instance is selected button the specified info; otherwise, <c>false</c>.</returns>
	/// <param name="info">Info.</param>
	private bool IsSelectedButton(cItemInfo info) {
		// A null info counts as not selected.
		if( info == null ) return false;
		return info.isSelected();
	}
	//------------------------------------------------------
	/// <summary>
	/// 選んでいないボタンか判定
	/// </summary>
	/// <returns><c>true</c> if this instance is selected button the specified info; otherwise, <c>false</c>.</returns>
	/// <param name="info">Info.</param>
	private bool IsNotSelectedButton(cItemInfo info) {
		if( info == null ) return false;
		// A null info counts as not flagged.
		return info.isNotSelected();
	}
}
