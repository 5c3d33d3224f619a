/*
 * Shop screen for buying stamina recovery, routing from RoundRecoverStamina to
 * RoundRecoverStaminaSuccess in BuyUserStaminaRecovery mode. BuyProduct rejects the purchase when
 * stamina is full or unavailable, or when gems are short; otherwise it shows a confirmation with
 * the gem balance. BuyProcess refills stamina through cStaminaInfo.RecoverStamina.
 */
using UnityEngine;

public class cScrRoundRecoverStamina : cShopBase
{
	/// <summary>
	/// Pairs the yes and no buttons with the Decide and Cancel handlers by method name.
	/// </summary>
	private cScene.cButtonEvent[] mRecoverStaminaButtonList =
	{
		new cScene.cButtonEvent("cmn_button07(yes)" ,"Decide"),
		new cScene.cButtonEvent("cmn_button07(no)"  ,"Cancel"),
	};

	protected override void Hint(Setting setting)
	{
		setting.CurrentGroup = cSceneGroup.Group.Mission;
		setting.CurrentScene = "RoundRecoverStamina";
		setting.NextGroup = cSceneGroup.Group.Mission;
		setting.NextScene = "RoundRecoverStaminaSuccess";
		setting.ShopMode = ShopConnect.eMode.BuyUserStaminaRecovery;
	}

	protected override int CheckEnoughJem()
	{
		return GetJemNum() - GetRecoverNeedJemNum();
	}

	protected override bool CheckBuy()
	{
		cStaminaInfo info = cUserDataManager.GetManager().GetStaminaInfo();
		if(info == null) return false;

		// For example, 40 of 50 allows the purchase, while 50 of 50 gives the no-recovery-needed
		// error.
		return info.Stamina < info.StaminaMax;
	}

	protected override void BuyProduct()
	{
		if(!this.CheckBuy())
		{
			this.ShowErrorDialog(ShopConnect.eMessageHandler.INotNeedDollRecovery);
		}
		//花夢発数がなければ弾く
		else if(this.CheckEnoughJem() < 0)
		{
			this.ShowErrorDialog(ShopConnect.eMessageHandler.INotEnoughTheVirtualcoin);
		}
		else
		{
			this.ShowProductDialog(
				"RoundRecoverStamina",
				GetJemNum(),
				GetJemNum() - GetRecoverNeedJemNum()
			);
		}
	}

	protected override void BuyProcess()
	{
		cStaminaInfo info = cUserDataManager.GetManager().GetStaminaInfo();
		// Without stamina info, nothing is recovered.
		if(info == null) return;
		info.RecoverStamina();
    }
}
