/// <summary>
/// Shows the result dialog after a merchandise purchase, reading the bought item and its cost from
/// temporary storage. Holdings already reflect the purchase, so the before values are rebuilt. An
/// item held at 110 after buying 100 shows 10 to 110, and a cost currency at 70 after paying 50
/// shows 120 to 70. This class's GetItemPossession handles only jem and crystal, so other types
/// count as 0. The spent cost amount is passed to two event-reporting calls, and OK ends this scene
/// in the Shop group, passing OnEndScene.
/// </summary>
public class cScrBuyMerchandiseSuccess : cScene 
{
		public cScrBuyMerchandiseSuccess()
		{
		}

		public void Awake()
		{
			mGUIObjectNames = new string[0];
		}
		
		public override void SceneStartNortifyMessage( IWaitListener listener )	
		{
			base.SceneStartNortifyMessage(listener);
			
			MerchandiseItem merchandise = SingletonFactory<cTemporaryStorage>.getInstance().Load(
													Common.Game.Const.eTemporaryStorage.BUY_MERCHANDISE) as MerchandiseItem;
			
			cItemInfo item = merchandise.Item;
			cItemInfo cost = merchandise.Cost;
			int item_CurrentNum = GetItemPossession(item);
			int cost_CurrentNum = GetItemPossession(cost);
			
			string[] msgs = cMenuTextManager.GetManager().GetMenuTexts("BuyMerchandiseSuccess");
			string message1 = string.Format(msgs[1], "商品");
			string message2 = string.Format(msgs[2], 
				item.Name, item.ItemNum, cGeneralPanelInfo.GetItemUnit(item.ItemType), 
				item_CurrentNum-(int)item.ItemNum, item_CurrentNum,
				cost.Name, cost.ItemNum, cGeneralPanelInfo.GetItemUnit(cost.ItemType),
				cost_CurrentNum+(int)cost.ItemNum, cost_CurrentNum);
			cScrCommon.ShowDialogOK(message1, message2, string.Empty, null, Decide);
		uint num = merchandise.Cost.ItemNum;
		TapjoyContentController.TrackEvent(TapjoyContentController.TrackCategory.SpendDiamont,
		                                    "Spend Diamond",
		                                    "Buy Coin",
		                                    TapjoyContentController.TrackRefferer,
		                                   num);
		AdtechInterface.AdtechExt(num);
		}
		
		private void Decide()
		{
			cSceneLoader.GetMan().EndScene(cSceneGroup.Group.Shop, "BuyMerchandiseSuccess", "OnEndScene", string.Empty, false);
		}
		
		private int GetItemPossession(cItemInfo item)
		{
			switch(item.ItemType)
			{
			case EvviNix.Game.Const.eItemType.FCN:	// ジェム
					return cUserDataManager.GetManager().GetJem();
				
			case EvviNix.Game.Const.eItemType.GCN:	// クリスタル
					return cUserDataManager.GetManager().GetCrystal();
			}
			return 0;
		}
}
