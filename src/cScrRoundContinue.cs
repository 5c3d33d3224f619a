/*
 * Shop screen for buying a continue of the current round. Hint routes from RoundContinue to
 * RoundContinueSuccess in BuyGameContinue mode. BuyProduct shows an error when gems are short, or
 * else a confirmation with the balance before and after. BuyProcess adds one to the mission
 * cache's ContinueCount and saves it.
 */
using UnityEngine;
using System.Collections;
public class cScrRoundContinue : cShopBase
{
	private cContinueRoundRequest mContinueRoundAPI;

	protected override void Hint(Setting setting)
	{
		setting.CurrentGroup = cSceneGroup.Group.Mission;
		setting.CurrentScene = "RoundContinue";
		setting.NextGroup = cSceneGroup.Group.Mission;
		setting.NextScene = "RoundContinueSuccess";
		setting.ShopMode = ShopConnect.eMode.BuyGameContinue;
	}

	protected override int CheckEnoughJem()
	{
		// A negative result means gems are short; for example, 5 held with 8 needed gives -3 and
		// the not-enough error.
		return GetJemNum() - GetContinueNeedJemNum();
	}

	protected override bool CheckBuy()
	{
		// Always true, so BuyProduct's first error branch is never taken for continues.
		return true;
	}

	protected override void BuyProcess()
	{
		// 成功 (リザルトシーンのみ)
		SucceededContinueRound();
	}

	private void SucceededContinueRound()
	{
		// With no mission cache, the continue count is left as it is.
		cMissionInfoCache cache = cMissionManager.LoadMissionCache();
		if(cache != null)
		{
			// ContinueCount + 1
			cache.ContinueCount += 1;

			cMissionManager.SaveMissionCache(cache);
		}
	}

	private IEnumerator co_ContinueRoundRequest()
	{
		// The request lives on its own temporary GameObject. DestroyCallback destroys that object
		// and clears the field, and success runs the same count update as BuyProcess.
		GameObject obj = new GameObject("cContinueRoundRequest");
		mContinueRoundAPI = cGameObjectUtl.AddComponentOnce<cContinueRoundRequest>(obj);
		mContinueRoundAPI.SucceededCallback = SucceededContinueRound;
		mContinueRoundAPI.DestroyCallback = delegate
		{
			Destroy(obj);
			mContinueRoundAPI = null;
		};
		mContinueRoundAPI.AttachComponent();
		
		mContinueRoundAPI.ReqStart ();
		yield return null;
	}
	
	protected override void BuyProduct()
	{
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
			this.ShowProductDialog(
				"ContinueConfirm",
				GetJemNum(),
				GetJemNum() - GetContinueNeedJemNum()
			);
		}
	}


}
