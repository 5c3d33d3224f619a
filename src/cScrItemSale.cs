/*
 * Lets the player pick several inventory items and sell them for the sum of their sale prices. On
 * scene start it clears earlier selections, binds the filter and sort buttons by method name, and
 * resets the price and count labels. Each touch recomputes the price into mSalePrice and enables
 * decide only while something is selected. Decide opens a yes/no confirmation. Yes starts a
 * coroutine that sends the selected slot numbers in a sell request and, on success, removes the
 * items and resets the labels.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A c scr item sale.
/// </summary>
public class cScrItemSale : cScrItemSelectMulti
{
	/// <summary>
	/// Cached sale total; GetSelePrice(false) returns it without recounting.
	/// </summary>
	private int mSalePrice;
	
	// Method names.
	private cScene.cButtonEvent[] mButtonList = new cScene.cButtonEvent[]{
															// 絞込みBOX
															new cScene.cButtonEvent("Anchor(topright)/right_slide/Sprite(cmn_bg_Head_R2)/Sprite(cmn_button10)", "OpenDialogFilter"),
															// ソートBOX 
															new cScene.cButtonEvent("Sprite(cmn_button_sort)", "OpenDialogSort"),
																// 昇順
															new cScene.cButtonEvent("Sprite(cmn_button_sort_up)", "OpenDialogSortUp"),
																// 降順
															new cScene.cButtonEvent("Sprite(cmn_button_sort_dn)", "OpenDialogSortDown"),
														};
	
	private string mItemNumObjectName  = "pos_jem02/GameObject02/cmn_font(min)";
	private string mItemNumMaxObjectName  = "pos_jem02/GameObject02/cmn_font(max)";
	private string mSalePriceObjectName   = "pos_jem02/GameObject03/cmn_font(price)";
	private string mItemSortObjectName = "/Anchor(center)/right_slide/Sprite(cmn_button_sort)/Label";
	
	/// <summary>
	/// Shown as the maximum in the count label; Init replaces this default with the user's
	/// inventory limit.
	/// </summary>
	private int mInventoryLimit = 100;
	/// <summary>制御が渡った直後に呼び出されます.</summary>
	public override void ListenSceneBootPhaseWaitMessage( IWaitListener listener )
	{
		base.ListenSceneBootPhaseWaitMessage(listener);
	}
	
	/// <summary>戻っている最中に呼ばれます。</summary>
	public override void SceneStartNortifyMessage( IWaitListener listener )	
	{
		// These steps run before the base start call: the filter cursor goes to sale mode, earlier
		// selection marks are removed from the inventory list and cfgEquippedPartsCannotPush is
		// set.
		cScrDialogItemFilter.InitCursor(cScrDialogItemFilter.enmMode.Sale);
		mItemFilterType = cItemFilter.GetFilterType();
		
		cInvItem inv = cInvItem.GetManager();
		List<cItemInfo> inventory = (inv != null) ? inv.GetItemInfoList() : null;
		cPartsUtl.RemoveSelect(inventory);
		
		cfgEquippedPartsCannotPush = true;
		
		base.SceneStartNortifyMessage(listener);
		
		foreach(cScene.cButtonEvent ev in mButtonList)
		{
			// Buttons are bound by method name, so renaming OpenDialogFilter, OpenDialogSort,
			// OpenDialogSortUp or OpenDialogSortDown without changing mButtonList breaks the
			// binding.
			cButtonUtl.AddButtonEvent(ev.buttonName, this, ev.methodName);
		}
		
		Init();
	}
	
	/// <summary>シーンリーダーにより終了処理が通知された時に呼び出されます.</summary>
	public override void ListenSceneEndingWaitMessage( IWaitListener listener )
	{
		base.ListenSceneEndingWaitMessage(listener);
	}
	
	// Instance methods.
	private void Init()
	{
		mInventoryLimit = cUserDataManager.GetManager().GetInventoryLimit();
		
		SetSalePriceText(GetSelePrice());
		
		SetSelectNumText(GetItemNum());
		
		// The decide button starts disabled because the selections were just removed.
		cButtonUtl.ChangeButtonActive(mDecideButtonObjectName, false);
		
		mItemFilterType = cItemFilter.GetFilterType();
	}
	
	private void SetSelectNumText(int itemNum)
	{
		UILabel labelNum = FindUILabel(mRootObjectName + mItemNumObjectName);
		
		if (labelNum != null)
		{
			labelNum.text = itemNum.ToString();
		}
		
		labelNum = FindUILabel(mRootObjectName + mItemNumMaxObjectName);
		if (labelNum != null)
		{
			labelNum.text = mInventoryLimit.ToString();
		}
	}
	private void SetSalePriceText(int price)
	{
		UILabel labelPrice = FindUILabel(mRootObjectName + mSalePriceObjectName);
		
		if (labelPrice != null)
		{
			labelPrice.text = cStringUtl.Price(price);
		}
	}
	
	private void SaleItem()
	{
		DeleteSelectItem();
	}
	
	/// <summary>
	/// Gets the sele price.
	/// </summary>
	/// <returns>The sele price.</returns>
	private int GetSelePrice(bool bRenew = true)
	{
		// With bRenew the total is recounted from the current selection, e.g. sale prices 100 and
		// 250 give 350. The sum is kept as uint and stored as int.
		if (bRenew)
		{
			List<cItemInfo> Selects = GetSelectItemInfo();
			uint TotalPrice = 0;
			foreach (cItemInfo item in Selects)
			{
				TotalPrice += item.SalesPrice;
			}
			mSalePrice = (int)TotalPrice;
		}
		return mSalePrice;
	}
	
	private int GetCrystal(){
		return cUserDataManager.GetManager().GetCrystal();
	}
	
	/// <summary>
	/// Gets the slots.
	/// </summary>
	/// <returns>The slots.</returns>
	private uint[] GetSlots()
	{
		List<cItemInfo> nums = GetSelectItemInfo();
		List<uint> slots = new List<uint>();
		foreach (cItemInfo item in nums)
		{
			slots.Add(item.SlotNo);
		}
		return slots.ToArray();
	}
	
	// Override methods.
	protected override void ButtonTouch()
	{
		base.ButtonTouch();
		
		SetSalePriceText(GetSelePrice());
		cButtonUtl.ChangeButtonActive(mDecideButtonObjectName, (GetSelectItemNum() > 0));
	}
	
	protected override void Decide()
	{
		SetConfirmScene();
	}
	
	// Override methods.
	protected override void Cancel()
	{
		cInvScrollInfoView scroll = GetScrollInfoView();
		if (scroll == null) { return; }
		
		// Only the button views under the scroll view are reset here, and equipped items keep
		// their state.
		cDressInfoButtonView[] items = scroll.GetComponentsInChildren<cDressInfoButtonView>();
		foreach (cDressInfoButtonView view in items)
		{
			cPartsInfo info = view.GetInfo();
			if (info.isEquipped()) { continue; }
			view.SetButtonNormal();
			info.clrSelected();
		}
		
		// Next the selected flag is cleared on every item of the scroll list, then the labels and
		// decide button are refreshed.
		List<cItemInfo> setItems = scroll.GetAllItemList();
		foreach (cItemInfo item in setItems)
		{
			item.clrSelected();
		}
		
		UpdateSelectConsole();
	}
	
	/// <summary>
	/// 確認シーン
	/// </summary>
	private void SetConfirmScene()
	{
		cMenuTextManager textMan = cMenuTextManager.GetManager();
		if (textMan == null) { return; }
		
		string[] text = textMan.GetMenuTexts("ItemSaleConfirm");
		
		string message1 = text[1];
		
		// Uses the cached total from the last update rather than recounting. text[2] receives the
		// item count, the sale total, the current crystal count and their sum, e.g. 3, 350, 1000
		// and 1350.
		int FC = GetSelePrice(false);
		int GC = GetCrystal();
		string message2 = string.Format(text[2], GetSelectItemNum(), FC.ToString(), GC.ToString(), (FC + GC).ToString());
		
		cScrDialogYesNo dialogYesNo = cScrCommon.ShowDialogYesNo(message1, message2, 
						string.Empty, null, __ConfirmCallback, 13);
		// When the dialog opens, a Doll group back key message is sent with false and DialogYesNo.
		// Cancelling sends it again with true, as does a successful sale.
		if (dialogYesNo != null)
		{
			dialogYesNo.SetSceneEndCancelCallback( ()=>cSceneLoader.SendBackKeyMessage(cSceneGroup.Group.Doll  , true , string.Empty) );
			cSceneLoader.SendBackKeyMessage(cSceneGroup.Group.Doll  , false, "DialogYesNo");
		}
	}
	
	private void __ConfirmCallback()
	{
        // The coroutine is started by name, so its method name must stay co_CheckSellItem.
        StartCoroutine("co_CheckSellItem");
	}
	
	private IEnumerator co_CheckSellItem()
	{
		// A temporary GameObject carries the request. The loop polls once per frame until it is no
		// longer waiting, then destroys the object whether or not the sale succeeded.
		GameObject apiRequest =  new GameObject("SellItem");
		cSellItemRequest script = apiRequest.AddComponent<cSellItemRequest>();
		script.AttachComponent(GetSlots());
		script.SucceededCallback = ()=>{SellResult(); cSceneLoader.SendBackKeyMessage(cSceneGroup.Group.Doll, true, string.Empty);};
		script.ReqStart();	
        
		while(script.IsWaitingRequest())
		{
			yield return null;
		}
		
		GameObject.Destroy(apiRequest);
		apiRequest = null;
	}
		
	private void SellResult()
	{
		cMenuTextManager textMan = cMenuTextManager.GetManager();
		if (textMan == null) { return; }

		// サウンドを鳴らす
		SoundController.Instance.PlaySfx(
			SoundController.SfxSituation.ItemSale, 0, false
		);
		
		// GUI再度設定
		SaleItem();
		// After the items are deleted the price reads 0, the count shows the new item number and
		// decide is disabled.
		SetSalePriceText(0);
		SetSelectNumText(GetItemNum());
		cButtonUtl.ChangeButtonActive(mDecideButtonObjectName, false);

		// This calls base.Cancel, not this class's Cancel, so the view-resetting loop above is
		// skipped here.
		base.Cancel();
	}
	
	private void OpenDialogFilter()
	{
		cScrCommon.ShowDialogItemFilter(cScrDialogItemFilter.enmMode.Sale, ItemFilterExe, false);
	}
	
	private void OpenDialogSort()
	{
		cScrCommon.ShowDialogItemSort(null);
	}
	
	private void OpenDialogSortUp()
	{
		cItemSort.SetOrderType(cItemSort.eOrderType.Ascending);
		ItemSortExe();
	}
	
	private void OpenDialogSortDown()
	{
		cItemSort.SetOrderType(cItemSort.eOrderType.Descending);
		ItemSortExe();
	}
	
	private void ItemFilterExe()
	{
		// Applies the filter type currently stored in cItemFilter, then refreshes counts and
		// price.
		cItemFilter.eFilterType Type = cItemFilter.GetFilterType();
		
		// 絞込み
		ItemFilter(Type);
		
		UpdateSelectConsole();
	}
	
	private void ItemSortExe()
	{
        cItemSort.eSortType Type = cItemSort.GetSortType();
		ItemSort(Type);
		
		SetSortText( cItemSort.GetSortName(Type) );
	}
	
	private void SetSortText(string text)
	{
		Debug.Log( mGUIObjectNames[0] + mItemSortObjectName );
		UILabel label = FindUILabel(mGUIObjectNames[0] + mItemSortObjectName);
		if (label == null) { return; }
		label.text = text;
	}
	
	private void UpdateSelectConsole()
	{
		int tmpNum = GetSelectItemNum();
		
		UpdateSelectText();
		int price = GetSelePrice();
		SetSalePriceText(price);
		SetSelectNumText(GetItemNum());
		cButtonUtl.ChangeButtonActive(mDecideButtonObjectName, (tmpNum > 0));
	}
}
