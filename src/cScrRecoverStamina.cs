/// <summary>
/// Sells a stamina recovery for jem. Hint takes the scene group from the parent GameObject's name
/// and the scene names from its own, so a GameObject named RecoverStamina leads to
/// RecoverStaminaSuccess. BuyProduct refuses when stamina is full or unknown, and otherwise shows
/// the product dialog with current and remaining jem. BuyProcess refills stamina locally.
/// </summary>
public class cScrRecoverStamina : cShopBase
{
	public cScrRecoverStamina()
	{
	}
	
	/// <summary>
	/// セッティングを受け取る
	/// </summary>
    /// <param name="setting">セッティング用構造体</param>
	protected override void Hint( cShopBase.Setting setting )
	{
		// thisに付けている場合は、親の名前取得して対応させる
		cSceneGroup.Group SG = cSceneGroup.GetGroup(transform.parent.name);
		setting.CurrentGroup = SG;
		setting.CurrentScene = this.gameObject.name;
		
		setting.NextGroup = SG;
		setting.NextScene = this.gameObject.name + "Success";
		
		setting.ShopMode = ShopConnect.eMode.BuyUserStaminaRecovery;
	}
	
	protected override int CheckEnoughJem()
	{
		return cShopBase.GetJemNum() - cShopBase.GetRecoverNeedJemNum();
	}
	protected override bool CheckBuy()
	{
		cStaminaInfo stamina = cUserDataManager.GetManager().GetStaminaInfo();
		if (stamina == null) { return false; }
		
		return stamina.Stamina < stamina.StaminaMax;
	}
	
	/// <summary>購入処理</summary>
	protected override void BuyProduct()
	{
		if (CheckBuy() == false) { ShowErrorDialog(ShopConnect.eMessageHandler.INotNeedDollRecovery); return; }
		int ret = cShopBase.GetJemNum() - cShopBase.GetRecoverNeedJemNum();
		// A shortfall still opens the dialog, with only the current jem and blanks for the
		// remaining amount and arrow. For example, 30 held against a cost of 50 shows 30 and two
		// blanks.
		if (ret >= 0)
		{
			ShowProductDialog(this.gameObject.name, new object[]{cShopBase.GetJemNum(), ret, "→"});
		}
		else
		{
			ShowProductDialog(this.gameObject.name, new object[]{cShopBase.GetJemNum(), string.Empty, string.Empty});
		}
	}
	
	/// <summary>購入処理</summary>
	protected override void BuyProcess()
	{
		cStaminaInfo info = cUserDataManager.GetManager().GetStaminaInfo();
		if (info == null) { return; }
		
		info.RecoverStamina();
	}
}
