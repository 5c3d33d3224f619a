/*
 * Sells a merchandise item read from temporary storage under BUY_MERCHANDISE, paid in whichever
 * currency its cost names. Hint fixes this scene, the BuyMerchandiseSuccess scene and the BuyCoin
 * shop mode. BuyProduct reads the stored item, records its id and shop type as query parameters
 * and checks the balance. If the balance is enough, OpenDialog fills the shared cost and item
 * fields and shows a cost dialog whose confirm button calls Decide.
 */
using UnityEngine;

public class cScrBuyMerchandise : cShopBase 
{
	public cScrBuyMerchandise()
	{
	}
	
	/// <summary>
	/// セッティングを受け取る
	/// </summary>
    /// <param name="setting">セッティング用構造体</param>
	protected override void Hint( cShopBase.Setting setting )
	{
		setting.CurrentGroup = cSceneGroup.Group.Shop;
		setting.CurrentScene = "BuyMerchandise";
		
		setting.NextGroup = cSceneGroup.Group.Shop;
		setting.NextScene = "BuyMerchandiseSuccess";
		
		setting.ShopMode = ShopConnect.eMode.BuyCoin;
	}
	/// <summary>
	/// Returns the holding of the cost's currency minus the price, and a negative result means too
	/// little. For example, 30 crystals against a cost of 50 gives -20.
	/// </summary>
	protected override int CheckEnoughJem()
	{
		MerchandiseItem merchandise = SingletonFactory<cTemporaryStorage>.getInstance().Load(
				Common.Game.Const.eTemporaryStorage.BUY_MERCHANDISE) as MerchandiseItem;
		return GetItemPossession(merchandise.Cost) - (int)merchandise.Cost.ItemNum;
	}
	protected override bool CheckBuy()
	{
		return true;
	}
	
	/// <summary>購入処理</summary>
	protected override void BuyProduct()
	{
		// 購入ダイアログ表示
		MerchandiseItem merchandise = SingletonFactory<cTemporaryStorage>.getInstance().Load(
				Common.Game.Const.eTemporaryStorage.BUY_MERCHANDISE) as MerchandiseItem;
		
		Debug.Log( "cScrBuyMerchandise.Hint()" );
		merchandise.Dump();
		
		// The query parameters are added before the checks, so they are set even when the purchase
		// stops at an error.
		AddQueryParameter("item_id"  , merchandise.Id      );
		AddQueryParameter("shop_type", merchandise.ShopType);
		
		// CheckBuy here always returns true, so only the balance check can stop the purchase.
		if (CheckBuy() == false) { return; }
		if (CheckEnoughJem() < 0) { ShowErrorDialog(ShopConnect.eMessageHandler.INotEnoughTheVirtualcoin); return; }
		
		OpenDialog( merchandise );
	}
	
	/// <summary>購入処理</summary>
	protected override void BuyProcess()
	{
		// 購入ダイアログの後に処理
	}
	
	/// <summary>
	/// Maps an item's type to the player's current jem, crystal or game point count; any other type
	/// counts as 0.
	/// </summary>
	private int GetItemPossession(cItemInfo item)
	{
		switch(item.ItemType)
		{
		case EvviNix.Game.Const.eItemType.FCN:	// ジェム
				return cUserDataManager.GetManager().GetJem();
			
		case EvviNix.Game.Const.eItemType.GCN:	// クリスタル
				return cUserDataManager.GetManager().GetCrystal();
			
		case EvviNix.Game.Const.eItemType.GPT:	// ゲームポイント
				return cUserDataManager.GetManager().GetGamePoint();
		}
		return 0;
	}
	
	// ダイアログを開く
	private void OpenDialog(MerchandiseItem Merchandise)
	{
		cItemInfo cost = Merchandise.Cost;
		cItemInfo commerce = Merchandise.Item;
		
		// The shared cost and item fields are filled before either menu text goes through
		// ReplaceKeyword.
		m_strCostName  = cost.Name;
		m_strCostUnit  = cost.GetUnit();
		m_nCostNum     = (int)cost.ItemNum;
		
		m_strItemName  = commerce.Name;
		m_nItemNum     = (int)commerce.ItemNum;
		m_strItemVerb  = commerce.GetVerbAtBuy();
		
		
		cMenuTextManager textMan = cMenuTextManager.GetManager();
		// Without the text manager no dialog opens and the purchase goes no further here.
		if (textMan == null) { return; }
		
		string[] messages = textMan.GetMenuTexts("BuyMerchandise");
		
		string strMessage2 = messages[2];
		m_strTitle = ReplaceKeyword(strMessage2);
		
		string strMessage1 = messages[1];
		m_strMessage = ReplaceKeyword(strMessage1);
		
		cCostDialogInfo info = new cCostDialogInfo(m_strMessage, m_strTitle, null);

		string itemName = "所持" + m_strCostName;
		string iconName = cost.GetCostIconName();
		int itemNum = GetItemPossession(cost);
		// The first row shows held currency before and after paying, e.g. 120 held with a cost of
		// 50 shows 120 and 70.
		int costNum = itemNum - m_nCostNum;
		info.SetItem1(itemName, iconName, itemNum, costNum);
		
		itemName = m_strItemName;
		iconName = commerce.GetCostIconName();
		itemNum = GetItemPossession(commerce);
		// The second row shows the held amount of the bought item before and after, e.g. 10 held
		// plus 100 bought shows 10 and 110.
		costNum = itemNum + m_nItemNum;
		info.SetItem2(itemName, iconName, itemNum, costNum);
		
		cScrShopCostDialog.Show(info, null, Decide);
	}
}
