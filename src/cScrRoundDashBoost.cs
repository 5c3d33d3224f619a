/*
 * Shop screen for buying dash boosts, routing from RoundDashBoost to RoundDashBoostSuccess in
 * BuyDashEffect mode. BuyProduct rejects the purchase at the boost limit or when gems are short.
 * Otherwise it shows a confirmation with the boost count before and after, the maximum, and the
 * gem balance before and after.
 */
using UnityEngine;

public class cScrRoundDashBoost : cShopBase
{
	protected override void Hint(Setting setting)
	{
		setting.CurrentGroup = cSceneGroup.Group.Mission;
		setting.CurrentScene = "RoundDashBoost";
		setting.NextGroup = cSceneGroup.Group.Mission;
		setting.NextScene = "RoundDashBoostSuccess";
		setting.ShopMode = ShopConnect.eMode.BuyDashEffect;
	}

	protected override int CheckEnoughJem()
	{
		return GetJemNum() - GetBoostNeedJemNum();
	}

	protected override bool CheckBuy()
	{
		// At the limit this is false; for example, 3 of 3 gives the limit-over error.
		return GetBoostNum() < GetBoostMaxNum();
	}

	protected override void BuyProduct()
	{
		//ダッシュ上限値以上なら弾く
		if(!this.CheckBuy())
		{
			this.ShowErrorDialog(ShopConnect.eMessageHandler.IExtendsDashEffectLimitOver);
		}
		//花夢発数がなければ弾く
		else if(this.CheckEnoughJem() < 0)
		{
			this.ShowErrorDialog(ShopConnect.eMessageHandler.INotEnoughTheVirtualcoin);
		}
		else
		{
			// With 1 boost held, 1 added and a maximum of 3, the dialog shows 1, 2 and 3, followed
			// by the current and remaining gems.
			this.ShowProductDialog(
				"RoundDashBoost",
				GetBoostNum(),
				GetBoostNum() + GetBoostAddNum(),
				GetBoostMaxNum (),
				GetJemNum(),
				GetJemNum() - GetBoostNeedJemNum()
			);
		}

	}

	protected override void BuyProcess()
	{
		UnityEngine.GameObject roundview = FindUIObject(cSceneGroup.Group.Mission.ToString() + "/roundbefore01");
		if(roundview == null)
		{
			return;
		}
	}
}
