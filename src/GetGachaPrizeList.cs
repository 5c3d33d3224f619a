/*
 * Fetches the prize list for one gacha, hands it to a message handler and turns the server's raw
 * rarity weights into percentages for display. CoMain posts Req_GachaId as gacha_id with the
 * delegate installed, then waits until the delegate clears ResWait. A parsed success is stored,
 * and CoMain passes it on through IGetGachaPrizeListSucceeded. Retryable DB and transaction codes
 * go to IHasNeedContinueCode, user cancels go to IHasComCanceledByUser, and every other code goes
 * to IHasFatalErrorCode.
 */
using System.Collections;
using System.Collections.Generic;
using EvviNix.Game.Const;

public class GetGachaPrizeList : ApiModuleBase
{
	//================================================================//
	// struct
	//================================================================//
	/**
	 * ガチャ情報(通信)
	 */
	[System.Serializable]
	public class GachaDetailInfo
	{
		public PrizeInfo[] prizeInfo;           // ガチャ排出物情報
		public RarityInfo[] rarityInfo;  // レアリティ情報
		
		/**
		 * レアリティでソート
		 */
		public PrizeInfo[] GetPrizeInfo()
		{
			// レアリティの降順に並び変える
			System.Array.Sort<PrizeInfo>(this.prizeInfo, 
				delegate(PrizeInfo x, PrizeInfo y)
				{
					return (int)(y.rarity - x.rarity);
				}
			);

			return this.prizeInfo;
		}
		
		/**
		 * レアリティ情報取得
		 */
		public RarityDispInfo[] GetRarityDispInfo()
		{
			int length = this.rarityInfo.Length;
			uint totalRatio = 0;
			
			// レアリティの降順に並び変える
			System.Array.Sort<RarityInfo>(this.rarityInfo, 
				delegate(RarityInfo x, RarityInfo y)
				{
					return (int)(y.rarity - x.rarity);
				}
			);
			
			// 合計値を算出
			for(int i = 0; i < length; i++)
			{
				totalRatio += this.rarityInfo[i].ratio;
			}
			
			List<RarityDispInfo> list = new List<RarityDispInfo>();
			double sumRatio = 0;
			
			for(int i = 0; i < length; i++)
			{
				list.Add(new RarityDispInfo());
				
				list[i].rarity = this.rarityInfo[i].rarity;
				
				// 1/1000.0の表示にするため、100を掛け算して、totalで割る
				// 均等配分して、最後は合計から差分を求める。
				if(i < length - 1)
				{
					double calcRatio = (double)(this.rarityInfo[i].ratio * 100) / (float)totalRatio;
					list[i].ratio = System.Math.Round(calcRatio, 1, System.MidpointRounding.AwayFromZero);
					sumRatio += list[i].ratio;
				}
				else
				{
					list[i].ratio = System.Math.Round(100 - sumRatio, 1, System.MidpointRounding.AwayFromZero);
				}
			}
			
			// レアリティの降順に並び変える
			list.Sort(
				delegate(RarityDispInfo x, RarityDispInfo y)
				{
					return (int)(y.rarity - x.rarity);
				}
			);
			
			return list.ToArray();
		}
	}

	/**
	 * レアリティ情報
	 */
	[System.Serializable]
	public class RarityInfo
	{
		public uint rarity;       // レアリティ
		public uint ratio;        // 確率（内部計算用）
	}

	/**
	 * 排出物情報
	 */
	[System.Serializable]
	public class PrizeInfo
	{
		public uint rarity;       // レアリティ
		public RatioInfo[] ratioInfo;       // 確率情報
	}

	/**
	 * 確率情報
	 */
	[System.Serializable]
	public class RatioInfo
	{
		public eItemType itemType;              // ItemType
		public string prizeId;                  // 排出物ID
		public uint ratio;                      // 確率（内部計算用）
	}

	/**
	 * レアリティ情報(表示用)
	 */
	[System.Serializable]
	public class RarityDispInfo
	{
		public uint rarity;       // レアリティ
		public double ratio;      // 確率表示
	}

	//================================================================//
	// interface
	//================================================================//
	public interface IMessageHandler : ApiModuleBase.IMessageHandlerBase
	{
		void IGetGachaPrizeListSucceeded(GachaDetailInfo info);
	}

	private enum eMessageHandler
	{
		IGetGachaPrizeListSucceeded,
		IHasComCanceledByUser,
		IHasNeedContinueCode,
		IHasFatalErrorCode,
	}

	public enum eMode
	{
		GetGachaPrizeList,
	}

	//================================================================//
	// method
	//================================================================//
	private void _GetGachaPrizeList_DelegateWithData(eApiResultCode result_code, string result_data)
	{
		switch (result_code) {
		case eApiResultCode.DbReadFailed:
		case eApiResultCode.DbWriteFailed:
		case eApiResultCode.TsmTransactionResultUnknown:
			SendMessage(eMessageHandler.IHasNeedContinueCode.ToString(), (eMode)Mode);
			break;
		case eApiResultCode.Success:
			GachaDetailInfo gdi = null;
			
			try {
				gdi = LitJson.JsonMapper.ToObject<GachaDetailInfo>(result_data);
			} catch(System.Exception e) {
				Debug.LogException(e);
				Debug.LogError("Data parse error in GachaDetailInfo");
			}
			
			if (gdi == null) {
				// 通信に失敗
				APIPacket.currentResultDump();
				SendMessage(eMessageHandler.IHasFatalErrorCode.ToString(), eApiResultCode.CommResponseDecodeFailed);
				break;
			}
			
			// This runs only when parsing succeeded.
			Res_GachaDetailInfo = gdi;
			
			ResSuccess = true;
			break;
			
		case eApiResultCode.CommConnectionCanceledByUser:
			SendMessage(eMessageHandler.IHasComCanceledByUser.ToString(), result_code);
			break;
			
		default:
			APIPacket.currentResultDump();
			SendMessage(eMessageHandler.IHasFatalErrorCode.ToString(), result_code);
			break;
		}
		
		ResWait = false;		
	}

	//================================================================//
	// method
	//================================================================//
	override protected IEnumerator CoMain()
	{
		// モードから。
		switch((eMode)Mode)
		{
		case eMode.GetGachaPrizeList:
			ResWait = true;
			
			APIPacket.ClearPacket();
			APIPacket.InitPacket();
			APIPacket.Delegate = _GetGachaPrizeList_DelegateWithData;
			// Req_GachaId must be set before CoMain runs; cGetGachaPrizeListReqest sets it in
			// AttachComponent.
			APIPacket.SetParam("gacha_id", this.Req_GachaId);
			APIPacket.post<ServerAccess.Result>(eApiInfo.GetGachaPrizeList, false, false, null);
			
			while(ResWait)
			{
				// Checks ResWait again after each wait object the base class builds with 0.1.
				yield return genDefaultApiResponceWaitObject(0.1f);
			}
			
			// 失敗したら終わるで〜
			if(!ResSuccess)
				yield break;
			
			break;
		}		
		
		SendMessage(eMessageHandler.IGetGachaPrizeListSucceeded.ToString(), this.Res_GachaDetailInfo);
	}

	//================================================================//
	// property
	//================================================================//
	public uint Req_GachaId
	{
		set; get;
	}
	
	//================================================================//
	// property
	//================================================================//
	private GachaDetailInfo Res_GachaDetailInfo
	{
		set; get;
	}
	
}
