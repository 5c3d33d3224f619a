/// <summary>
/// Sells a closet extension for jem. Hint fixes this scene, the ExtendBoxSuccess scene and the
/// BuyExpandInventory shop mode. BuyProduct first rejects the purchase when the extension limit is
/// reached, then when jem runs short. Otherwise OpenDialog fills the shared cost and item fields
/// and shows a cost dialog whose confirm button calls Decide.
/// </summary>
public class cScrExtendBox : cShopBase 
{
	public cScrExtendBox()
	{
	}
	
	/// <summary>
	/// セッティングを受け取る
	/// </summary>
    /// <param name="setting">セッティング用構造体</param>
	protected override void Hint( cShopBase.Setting setting )
	{
		setting.CurrentGroup = cSceneGroup.Group.Shop;
		setting.CurrentScene = "ExtendBox";
		
		setting.NextGroup = cSceneGroup.Group.Shop;
		setting.NextScene = "ExtendBoxSuccess";
		
		setting.ShopMode = ShopConnect.eMode.BuyExpandInventory;
	}
	
	protected override int CheckEnoughJem()
	{
		// A negative result means too little jem, e.g. 40 jem against a cost of 50 gives -10.
		return cShopBase.GetJemNum() - cShopBase.GetExtendNeedJemNum();
	}
	
	protected override bool CheckBuy()
	{
		return !cShopBase.IsExtendLimitOver();
	}
	
	/// <summary>購入処理</summary>
	protected override void BuyProduct()
	{
		// The limit check runs first, so a player at the limit sees the limit error even without
		// enough jem.
		if (CheckBuy() == false) { ShowErrorDialog(ShopConnect.eMessageHandler.IExpandInventoryLimitOver); return; }
		if (CheckEnoughJem() < 0) { ShowErrorDialog(ShopConnect.eMessageHandler.INotEnoughTheVirtualcoin); return; }
		OpenDialog();
	}
	
	/// <summary>購入処理</summary>
	protected override void BuyProcess()
	{
		// 購入ダイアログの後に処理
	}
	
	// ダイアログを開く
	private void OpenDialog()
	{
		// The cost is always jem (FCN), priced by the extension cost from cShopBase.
		m_strCostName  = cItemInfo.GetCostItemName(EvviNix.Game.Const.eItemType.FCN);
		m_strCostUnit  = cItemInfo.GetUnit(EvviNix.Game.Const.eItemType.FCN);
		m_nCostNum     = cShopBase.GetExtendNeedJemNum();
		
		m_strItemName  = "クローゼット";
		m_nItemNum     = cShopBase.GetExtendAddNum();
		m_strItemVerb  = "拡張します";
		
		cMenuTextManager textMan = cMenuTextManager.GetManager();
		if (textMan == null) { return; }
		
		string[] messages = textMan.GetMenuTexts("ExtendBox");
		string strMessage2 = messages[2];
		m_strTitle = ReplaceKeyword(strMessage2);
		
		string strMessage1 = messages[1];
		m_strMessage = ReplaceKeyword(strMessage1);
		
		cCostDialogInfo info = new cCostDialogInfo(m_strMessage, m_strTitle, null);

		string itemName = "所持" + m_strCostName;
		string iconName = cItemInfo.GetCostIconName(EvviNix.Game.Const.eItemType.FCN);
		int itemNum = cUserDataManager.GetManager().GetJem();
		int costNum = itemNum - m_nCostNum;
		info.SetItem1(itemName, iconName, itemNum, costNum);
		
		itemName = m_strItemName;
		iconName = string.Empty;
		itemNum = cShopBase.GetExtendNum();
		// The second row shows capacity before and after, e.g. 50 plus 10 gives 60, and it has no
		// icon.
		costNum = itemNum + m_nItemNum;
		info.SetItem2(itemName, iconName, itemNum, costNum);
		
		cScrShopCostDialog.Show(info, null, Decide);
	}
}
