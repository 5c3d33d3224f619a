/*
 * Multi-select scene built on the base scene, allowing up to mSelectLimit items with the current
 * count and the limit shown in two labels. The selection carries over between visits through the
 * temporary storage key "SelectItemList". InitSelectedButton re-marks items whose SlotNo matches a
 * stored entry, Decide saves the view's current selection under that key, and IsSelectedButton
 * reads it back when drawing buttons. Each select, deselect or cancel goes through
 * UpdateSelectText, which refreshes the count and calls CheckSelectLimit. CheckSelectLimit masks
 * unselected buttons when the limit is reached and re-enables them once the count drops below it.
 */
using System.Collections.Generic;
using UnityEngine;

/*
	アイテム選択（複数選択）
*/
public class cScrItemSelectMulti : cScrItemSelectBase {

	public string mRootObjectName;
	public string mSelectNumObjectName;
	public string mSelectNumMaxObjectName;
	public string mDecideButtonObjectName;
	public string mCancelButtonObjectName;

	/// <summary>
	/// The limit is reached when count &gt;= mSelectLimit. For example, with a limit of 10, the
	/// tenth selection masks the remaining buttons and CanSelectItem returns false.
	/// </summary>
	public int mSelectLimit = 10;
	/// <summary>
	/// True while the limit mask is applied, so EnableButton runs only on the transition back below
	/// the limit and not on every update.
	/// </summary>
	private bool mbSelectLimit = false;

	// シーンを実際に起動するフェーズで呼ばれる
	// シーン移行を許可するにはnullを格納する
	public override
	void
		ListenSceneBootPhaseWaitMessage(
			IWaitListener listener
		)
	{
		base.ListenSceneBootPhaseWaitMessage(listener);

		// Shows 0 and the limit before the list exists; the real count arrives through
		// callbackFinishedMakeList.
		SetSelectNumText(0);
	}

	// シーンがスタートし、スタートアニメーションも完了した時の処理
	public override
	void
		SceneStartNortifyMessage(
			IWaitListener listener
		)
	{
		base.SceneStartNortifyMessage(listener);

		// _Init is invoked by name with Invoke, so renaming it silently breaks the deferred setup.
		this.Invoke("_Init", 0.0f);

		// The limit flag starts cleared on each scene start.
		mbSelectLimit = false;
	}

	// リソースの破棄が終了して、シーンのエンドアニメーションが完了した時
	public override
	void
		SceneEndNortifyMessage(
			IWaitListener listener
		)
	{
		// This End is empty; the base scene's cleanup still runs because
		// base.SceneEndNortifyMessage calls the base's own private End.
		End();
		base.SceneEndNortifyMessage(listener);
	}

	private
	void
		_Init()
	{
		// The handlers are bound by method name, so Decide and Cancel must keep these names.
		cButtonUtl.AddButtonEvent(mDecideButtonObjectName, this, "Decide");
		cButtonUtl.AddButtonEvent(mCancelButtonObjectName, this, "Cancel");
		SetActiveUIButton(true);

		SetOverLimitDressButton();
	}


	private
	void
		End()
	{
	}

	/*
		すでに選択済みになっているボタンの検索と登録
	*/
	protected
	override
	void
		InitSelectedButton()
	{
		base.InitSelectedButton();

		// Anything stored under this key that is not a List<cItemInfo> is treated as having no
		// prior selection.
		object obj = SingletonFactory<cTemporaryStorage>.getInstance().Load("SelectItemList");
		List<cItemInfo> selectingItemList = obj as List<cItemInfo>;
		if(selectingItemList == null) {
			return;
		}

		// Works on a copy, so removing matched entries leaves the stored list unchanged.
		List<cItemInfo> list = new List<cItemInfo>(selectingItemList);
		
		cInvItem manager = cInvItem.GetManager();
		// The manager is tested through Unity's object-to-bool conversion; a missing manager gives
		// an empty list and nothing is re-marked.
		List<cItemInfo> itemList = (!manager ? new List<cItemInfo>() : manager.GetItemInfoList());
		foreach(cItemInfo itemInfo in itemList)
		{
			if(itemInfo == null)
			{
				continue;
			}
			foreach(cItemInfo selectItemInfo in list)
			{
				if(selectItemInfo == null)
				{
					continue;
				}
				// Entries are matched by SlotNo rather than by reference, so stored info objects
				// still match the manager's current ones.
				if(selectItemInfo.SlotNo != itemInfo.SlotNo)
				{
					continue;
				}
				// 選択済みにして終了
				itemInfo.orSelected();
				// 見つかったやつはリストから削除
				list.Remove(selectItemInfo);
				// Removing while enumerating is fine only because the loop breaks right away;
				// removing the entry also means each stored entry marks at most one item.
				break;
			}
			// Stops scanning once every stored entry is matched. For example, if 3 stored entries
			// are all found by the 5th item, the remaining items are skipped.
			if(list.Count <= 0) {
				break;
			}
		}
	}

	/*
		選択不可になるドレスの登録
	*/
	protected
	override
	void
		InitNotSelectedButton()
	{
		base.InitNotSelectedButton();

		// 現在保持中のドレスを選択不可にする
		List<cPartsInfo> itemList = cMenuDollManager.GetManager().GetPartsInfoList();
		foreach(cPartsInfo itemInfo in itemList)
		{
			if(itemInfo == null) {
				continue;
			}
			AddNotSelectedButton(itemInfo);
		}
	}

	/*
		選択数表示の更新
	*/
	protected
	void
		SetSelectNumText(
			int		num
		)
	{
		// The label path is a plain concatenation, so mRootObjectName must carry any separator it
		// needs.
		UILabel textComp = FindUILabel(mRootObjectName + mSelectNumObjectName);
		if(textComp != null) {
			textComp.text = num.ToString();
		}
		textComp = FindUILabel(mRootObjectName + mSelectNumMaxObjectName);
		if(textComp != null) {
			textComp.text = mSelectLimit.ToString();
		}
	}

	/*
		選択したアイテムの一時保存
	*/
	private
	void
		SaveSelectItem()
	{
		cInvScrollInfoView scrollInfoView = GetScrollInfoView();
		if(scrollInfoView == null) {
			return;
		}
		// 選択中のアイテムを一時保存
		SingletonFactory<cTemporaryStorage>.getInstance().Save("SelectItemList", scrollInfoView.GetSelectItemList());
	}

	/*
		決定ボタンが押された
	*/
	protected
	virtual
	void
		Decide()
	{
		// Only saves the current selection; subclasses override this to add navigation.
		SaveSelectItem();
	}

	/*
		キャンセルボタンが押された
	*/
	protected
	virtual
	void
		Cancel()
	{
		cInvScrollInfoView scrollInfoView = GetScrollInfoView();
		if(scrollInfoView == null) {
			return;
		}

		cDressInfoButtonView[] itemList = scrollInfoView.GetComponentsInChildren<cDressInfoButtonView>();
		foreach(cDressInfoButtonView itemInfo in itemList)
		{
			// Equipped dress buttons keep their look, although their selected flag is still
			// cleared below.
			if(itemInfo.IsEquip()) {
				continue;
			}
			itemInfo.SetButtonNormal();
		}

		cMaterialInfoViewSimple[] materialItemList = scrollInfoView.GetComponentsInChildren<cMaterialInfoViewSimple>();
		foreach(cMaterialInfoViewSimple itemInfo in materialItemList)
		{
			itemInfo.SetButtonNormal();
		}

		// ボタン情報からselect情報をクリア
		List<cItemInfo> itemInfoList = scrollInfoView.GetAllItemList();
		foreach(cItemInfo itemInfo in itemInfoList)
		{
			itemInfo.clrSelected();
		}
		// Recounting after the clear also lifts the limit mask if it had been applied.
		UpdateSelectText();
	}

	/*
		ボタンが押された処理
	*/
	protected
	override
	void
		ButtonTouch()
	{
		bool bSelected = false;

		UILongPressEvent button = UILongPressEvent.current;

		cItemInfo itemInfo = button.GetComponent<cItemButtonInfoView>().GetInfo();

		bSelected = itemInfo.isSelected();
		// When cfgUsedPartsCannotPush is set, touches on used parts are ignored for both selecting
		// and deselecting.
		if(cfgUsedPartsCannotPush && ((cPartsInfo)itemInfo).isUsed())
			return;

		// 選択不可状態
		if(itemInfo.isNotSelected()) {
			return;
		}

		// 選択状態
		if(bSelected)
		{
			DressDeselect(button);
		}
		// 未選択状態
		else
		{
			// cfgForcedCannotSelect blocks new selections while deselection still works.
			if( !cfgForcedCannotSelect )
			{
				DressSelect(button);
			}
		}
	}

	/*
		選択状態に設定
	*/
	private
	void
		DressSelect(
			UILongPressEvent	uiButton
		)
	{
		// Only buttons with a cDressInfoButtonView react here; any other button type does nothing.
		cDressInfoButtonView buttonInfo = uiButton.GetComponent<cDressInfoButtonView>();
		if(buttonInfo != null) {
			buttonInfo.SetButtonSelect();
			UpdateSelectText();
			return;
		}
	}

	/*
		非選択状態に設定
	*/
	private
	void
		DressDeselect(
			UILongPressEvent	uiButton
		)
	{
		cDressInfoButtonView buttonInfo = uiButton.GetComponent<cDressInfoButtonView>();
		if(buttonInfo != null) {
			buttonInfo.SetButtonNormal();
			UpdateSelectText();
			return;
		}
	}

	/*
		選択状態に対応したボタンの描画
	*/
	protected
	override
	void
		SetButtonType(
			cDressInfoViewSimple	infoView
		)
	{
		// The look comes from the stored "SelectItemList", not from the item's live selected flag.
		if(IsSelectedButton(infoView.GetInfo()))
		{
			infoView.SetButtonSelect();
		}
		else
		{
			infoView.SetButtonNormal();
		}
	}

	/*
		選択状態に対応したボタンの描画
	*/
	protected
	override
	void
		SetButtonType(
			cMaterialInfoViewSimple	infoView
		)
	{
		if(IsSelectedButton(infoView.GetInfo()))
		{
			infoView.SetButtonSelect();
		}
		else
		{
			infoView.SetButtonNormal();
		}
	}

	/*
		引数のアイテムが選択済みかどうか
	*/
	private
	bool
		IsSelectedButton(
			cItemInfo	info
		)
	{
		cInvItem itemManager = cInvItem.GetManager();
		if(itemManager == null) {
			return false;
		}

		object obj = SingletonFactory<cTemporaryStorage>.getInstance().Load("SelectItemList");
		if(obj == null) {
			return false;
		}

		List<cItemInfo> itemList = (obj as List<cItemInfo>);
		foreach(cItemInfo itemInfo in itemList)
		{
			if(itemInfo.SlotNo == info.SlotNo)
			{
				return true;
			}
		}

		return false;
	}

	/*
		選択数表示の更新
	*/
	protected
	void
		UpdateSelectText()
	{
		cInvScrollInfoView scrollInfoView = GetScrollInfoView();
		// The count comes from the view, so it reflects whatever the view treats as selected after
		// the button change above.
		int cnt = scrollInfoView.GetSelectItemCount();
		SetSelectNumText(cnt);

		CheckSelectLimit(cnt);
	}

	/*
		選択数が上限に達したかどうかの確認
	*/
	private
	void
		CheckSelectLimit(
			int		cnt
		)
	{
		// With a limit of 10: a count of 10 disables buttons and sets the flag; a later count of 9
		// with the flag set re-enables them; a count of 9 without the flag changes nothing.
		if(cnt >= mSelectLimit)
		{
			mbSelectLimit = true;
			DisableButton();
		}
		else if(mbSelectLimit)
		{
			mbSelectLimit = false;
			EnableButton();
		}
	}

	/*
		全ボタンの有効化
	*/
	private
	void
		EnableButton()
	{
		cInvScrollInfoView scrollInfoView = GetScrollInfoView();
		if(scrollInfoView == null) {
			return;
		}

		List<cItemInfo> itemList = scrollInfoView.GetAllItemList();
		foreach(cItemInfo itemInfo in itemList)
		{
			// Selected items are skipped, and the others have their disabled flag cleared before
			// the UI buttons are reactivated.
			if(itemInfo.isSelected()) {
				continue;
			}

			itemInfo.clrDisabled();
		}
		SetActiveUIButton(true);
	}

	/*
		全ボタンの無効化
	*/
	private
	void
		DisableButton()
	{
		cInvScrollInfoView scrollInfoView = GetScrollInfoView();
		if(scrollInfoView == null) {
			return;
		}

		cItemButtonInfoView[] infoViewList = scrollInfoView.GetComponentsInChildren<cItemButtonInfoView>();
		foreach(cItemButtonInfoView infoView in infoViewList)
		{
			// Selected buttons stay unmasked, so they can still be deselected while the limit is
			// reached.
			if(infoView.GetInfo().isSelected()) {
				continue;
			}

			infoView.SetMask(true);
		}
	}

	/*
		選択アイテム数の取得
	 */
	protected
	int
		GetSelectItemNum()
	{
		cInvScrollInfoView scrollInfoView = GetScrollInfoView();
		return scrollInfoView.GetSelectItemCount();
	}

	/*
		選択アイテムリストの取得
	 */
	protected
	List<cItemInfo>
		GetSelectItemInfo()
	{
		cInvScrollInfoView scrollInfoView = GetScrollInfoView();
		return scrollInfoView.GetSelectItemList();
	}

	/*
		選択アイテムのリストから削除
	 */
	protected
	void
		DeleteSelectItem()
	{
		cInvScrollInfoView scrollInfoView = GetScrollInfoView();
		if(scrollInfoView == null) {
			return;
		}

		// Iterates an array snapshot taken before any deletion, so the loop does not enumerate the
		// list being deleted from.
		cItemInfo[] itemList = scrollInfoView.GetAllItemList().ToArray();
		foreach(cItemInfo itemInfo in itemList)
		{
			if(itemInfo.isSelected()) {
				scrollInfoView.DeleteScrollObject(itemInfo);
			}
		}
	}

	private
	void
		OpenDressDetail()
	{
		cSceneLoader.GetMan().StartScene(cSceneGroup.Group.Doll, "DressDetail");
	}

	protected
	override
	void
		callbackFinishedMakeList()
	{
		// Shows the current count once the view has finished building its button list, which also
		// applies the limit mask if needed.
		base.callbackFinishedMakeList();

		// 現在選択しているアイテム数を表示
		UpdateSelectText();
	}

	protected
	override
	bool
		CanSelectItem()
	{
		bool bSelect = true;

		cInvScrollInfoView scrollInfoView = GetScrollInfoView();
		int cnt = scrollInfoView.GetSelectItemCount();
		// Uses the same >= rule as CheckSelectLimit; the view consults this through its
		// CanSelectItem delegate.
		if(cnt >= mSelectLimit)
		{
			bSelect = false;
		}

		return bSelect;
	}
}
