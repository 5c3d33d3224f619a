/*
 * Shows one exchange-shop entry and handles buying it. SetExchangeItemInfo stores the info in
 * mInfo, fills the labels and icon, decides whether the mask covers the entry, and binds
 * OpenDialog to clicks. ResetExchangeItemInfo runs it again with the stored info. OpenDialog shows
 * a medal cost confirmation whose confirm action is BuyExchangeItemRequest. That method creates a
 * temporary request object; its callbacks show a success or error dialog, redraw the entry on
 * success, and destroy the object.
 */
using System;
using UnityEngine;

public class cExchangeItemInfoView : MonoBehaviour
{
	// モデル部
	private cExchangeItemInfo mInfo;
	// UI部
	public void ResetExchangeItemInfo()
	{
		if (this.mInfo != null) { SetExchangeItemInfo (this.mInfo); }
	}
	public void SetExchangeItemInfo(cExchangeItemInfo info)
	{
		mInfo = info;
		
		this.SetExchangeLimit (info.ExchangeCount, info.ExchangeLimit);
		this.SetIcon(info.ItemInfo);
		this.SetItemName(info.Name);
		this.SetItemNum(info.NumText);
		this.SetTimeLimit(info.TimeLimit);
		this.SetCost(info.Cost);

		// A limit of 0 hides the count badge and skips the count check, so no exchange cap
		// applies.
		bool mask = (info.ExchangeLimit == 0);
		this.SetCountActive (!mask);
		// Each check only runs if the previous one passed. For example, with enough medals, a
		// start time before now and an end time after now, a count of 2 against a limit of 3
		// leaves the entry unmasked. A count of 3 masks it.
		bool success = cUserDataManager.GetManager().CheckEnoughMedal((int)info.Cost);
		DateTime dt = nLibAccess.DateTime.AdjustUtcNow;
		if (success) { success = DateTime.Compare(info.TimeStart, dt) < 0; }
		if (success) { success = DateTime.Compare(info.TimeLimit, dt) > 0; }
		if (success && !mask) { success = info.ExchangeCount < info.ExchangeLimit; }
		this.SetMask(!success);

		cButtonUtl.AddButtonEvent(this.gameObject, this.OpenDialog);
	}
	private void SetExchangeLimit(uint count, uint limit)
	{
		GameObject limitObj = cGameObjectUtl.FindInChildren(this.gameObject, "cmn_font(ExchangeNum)");
		cNguiUtl.SetLabel(limitObj, string.Format("{0}/{1}", count, limit));
	}
	private void SetIcon(cItemInfo info)
	{
		this.SetIconTexture(info);
		
		// チケットの場合はアトラスから取得
		if (info is cEventTicketInfo)
		{
			// The order of steps is: texture icon first, then the atlas for tickets, then the
			// sprite name for every item that is not a part.
			this.SetIconAtlas(info.IconAtlas);
		}
		
		// パーツじゃない場合はスプライトをセット
		if( !( info is cPartsInfo ) )
		{
			this.SetIconSprite(info.IconName);
		}
	}
	private void SetIconAtlas(UIAtlas atlas)
	{
		GameObject iconObj = cGameObjectUtl.FindInChildren(this.gameObject, "Sprite (icon_Item)");
		cSpriteUtl.SetAtlas(iconObj, atlas);
	}
	private void SetIconSprite(string spriteName)
	{
		GameObject iconObj = cGameObjectUtl.FindInChildren(this.gameObject, "Sprite (icon_Item)");
		cSpriteUtl.SetSprite(iconObj, spriteName);
	}
	private void SetIconTexture(cItemInfo info)
	{
		GameObject iconObj = cGameObjectUtl.FindInChildren(this.gameObject, "ItemIcon");
		cIconUtl.SetIcon(iconObj, info);
	}
	private void SetItemName(string itemName)
	{
		GameObject textObj = cGameObjectUtl.FindInChildren(this.gameObject, "cmn_font(Tittle)");
		cNguiUtl.SetLabel(textObj, itemName);
	}
	private void SetItemNum(uint itemNum, string itemUnit)
	{
		GameObject textObj = cGameObjectUtl.FindInChildren(this.gameObject, "cmn_font(num)");
		cNguiUtl.SetLabel(textObj, string.Format("×{0}{1}", itemNum, itemUnit));
	}
	private void SetItemNum(string text)
	{
		GameObject textObj = cGameObjectUtl.FindInChildren(this.gameObject, "cmn_font(num)");
		cNguiUtl.SetLabel(textObj, text);
	}
	private void SetTimeLimit(DateTime dataTime)
	{
		GameObject textObj = cGameObjectUtl.FindInChildren(this.gameObject, "cmn_font(TimeLimitNum)");
		// The minute is padded to two digits and the hour is not, so 9 h 5 min shows as 9:05.
		cNguiUtl.SetLabel(textObj, string.Format("{0}月{1}日 {2}:{3:D2}", dataTime.Month, dataTime.Day, dataTime.Hour, dataTime.Minute));
	}
	private void SetCost(uint cost)
	{
		GameObject textObj = cGameObjectUtl.FindInChildren(this.gameObject, "cmn_font(MedalNum)");
		cNguiUtl.SetLabel(textObj, cost.ToString());
	}
	private void SetCountActive(bool bActive)
	{
		GameObject countObj = cGameObjectUtl.FindInChildren(this.gameObject, "Sprite(cmn_ico100)");
		countObj.SetActive(bActive);
	}
	private void SetMask(bool bActive)
	{
		GameObject maskObj = cGameObjectUtl.FindInChildren(this.gameObject, "Sprite(Mask)");
		maskObj.SetActive(bActive);
	}
	private void OpenDialog()
	{
		// Menu text entries 1 to 3 fill the dialog's three text fields. The item, medal unit key,
		// cost and current medal balance are passed to the dialog as well.
		string[] dialogTexts = cMenuTextManager.GetManager().GetMenuTexts("ExchangeItemConfirm");
		cScrDialogCostConfirm dialog = cScrCommon.ShowDialogCostConfirm(
			dialogTexts[1],
			dialogTexts[2],
			dialogTexts[3],
			this.mInfo.ItemInfo,
			"param_unit_text.Medal",
			(int)this.mInfo.Cost,
			cUserDataManager.GetManager().GetMedal(),
			BuyExchangeItemRequest,
			null
		);
		if (dialog != null)
		{
			// While the dialog is open, the shop group receives a back-key message with false and
			// the dialog name. Cancelling sends it again with true and an empty name.
			dialog.SetSceneEndCancelCallback(() => cSceneLoader.SendBackKeyMessage(cSceneGroup.Group.Shop, true, string.Empty));
			cSceneLoader.SendBackKeyMessage(cSceneGroup.Group.Shop, false, "DialogCostConfirm");
		}
	}
	private void BuyExchangeItemRequest()
	{
		// API通信用GameObject作成
		GameObject apiRequest = new GameObject("BuyExchangeItemRequest");
		
		// API通信用の処理をアタッチ
		cBuyExchangeItemRequest request = apiRequest.AddComponent<cBuyExchangeItemRequest>();
		// The request is built around this entry's Id.
		request.AttachComponent(this.mInfo.Id);
		
		// 通信成功した場合の処理代入
		request.SucceededCallback = () => {
			// Present items use a separate success text key.
			string[] dialogTexts = cMenuTextManager.GetManager().GetMenuTexts(!mInfo.IsPresent ? "ExchangeItemSuccess" : "ExchangeItemPresentSuccess");
			cScrCommon.ShowDialogOK(dialogTexts[1], dialogTexts[2], string.Empty, null,
				() => cSceneLoader.SendBackKeyMessage(cSceneGroup.Group.Shop, true, string.Empty));
			// The entry is redrawn from mInfo after a successful purchase, which recomputes the
			// mask from the new medal balance and counts.
			this.SetExchangeItemInfo(this.mInfo);
			uint itemCost = this.mInfo.Cost;
			// Each successful exchange is tracked with the item's name and its medal cost.
			TapjoyContentController.TrackEvent(
				TapjoyContentController.TrackCategory.ExchangeItem, "Exchange Item", this.mInfo.ItemInfo.Name, null, itemCost);
		};
		
		// 通信失敗した場合の処理代入
		request.ErrorCallback = () => {
			string[] dialogTexts =cMenuTextManager.GetManager().GetMenuTexts("ExchangeItemError");
			cScrCommon.ShowDialogOK(dialogTexts[1], dialogTexts[2], string.Empty, null,
				() => cSceneLoader.SendBackKeyMessage(cSceneGroup.Group.Shop, true, string.Empty));
		};
		
		// APIリクエストオブジェクト破棄用の処理代入
		request.DestroyCallback = () => GameObject.Destroy(apiRequest);
		
		// 通信開始
		request.ReqStart();
	}
}
