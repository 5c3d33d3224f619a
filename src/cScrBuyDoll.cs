
/// <summary>
/// Base doll shop page. Hint names this scene, its success scene and the shop mode. BuyProduct
/// checks the holder count before the gem balance, then shows gems and doll counts before and
/// after; for example, 40 gems and a 30-gem doll leave 10.
/// </summary>
public class cScrBuyDoll : cShopBase
{
	protected override void Hint( cShopBase.Setting setting )
	{
		setting.CurrentGroup = cSceneGroup.Group.Shop;
		setting.CurrentScene = "BuyDoll";
		setting.NextGroup = cSceneGroup.Group.Shop;
		setting.NextScene = "BuyDollSuccess";
		setting.ShopMode = ShopConnect.eMode.BuyBaseDoll;
	}
	
	protected override int CheckEnoughJem()
	{
		return cShopBase.GetJemNum() - cShopBase.GetBaseDollNeedJemNum();
	}
	
	protected override bool CheckBuy()
	{
		// Allows at most 12 base dolls; at 12, the holder limit error is shown.
		return cShopBase.GetBaseDollNum() < 12;
	}
	
	protected override void BuyProduct()
	{
		if( !CheckBuy() ) {
			ShowErrorDialog( ShopConnect.eMessageHandler.IUserDollHolderLimitError );
		} else if( CheckEnoughJem() < 0 ) {
			ShowErrorDialog( ShopConnect.eMessageHandler.INotEnoughTheVirtualcoin );
		} else {
			ShowProductDialog( "BuyDoll", cShopBase.GetBaseDollNum(), cShopBase.GetBaseDollNum() + cShopBase.GetBaseDollAddNum(), cShopBase.GetJemNum(), cShopBase.GetJemNum() - cShopBase.GetBaseDollNeedJemNum(), cShopBase.GetBaseDollNeedJemNum() );
		}
	}
	
	protected override void BuyProcess()
	{
	}
}
