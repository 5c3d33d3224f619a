/*
 * Wraps one master exchange item and finds the user's matching exchange record. The record is
 * looked up in the user_exchange_item list by the master's unique key. The lookup runs in the
 * constructor and again on every ExchangeCount read, so the count follows the latest user data.
 * Most other getters tolerate a null master and return 0, empty, false or the current time. Name
 * and NumText treat scenario items differently from the other listed item types.
 */
using UnityEngine;
using System;

public class cExchangeItemInfo
{
	private GameSys.Data.IDB.Impl.MstExchangeItem		mMstItem	= null;
	private GameSys.Data.IDB.Impl.UserExchangeItem		mUserItem	= null;

	public cExchangeItemInfo( GameSys.Data.IDB.Impl.MstExchangeItem mstItem )
	{
		mMstItem			= mstItem;

		mUserItem = GetUserItem();
	}
	
	public uint Id{ get{ return(mMstItem == null) ? 0 : mMstItem.id; } }
	public cItemInfo ItemInfo{ get{ return(mMstItem == null) ? null : mMstItem.itemInfo; } }
	
	// 交換個数
	public uint ExchangeCount{  get{ mUserItem = GetUserItem(); return (mUserItem == null) ? 0 : mUserItem.exchangeCnt; } }

	private GameSys.Data.IDB.Impl.UserExchangeItem GetUserItem()
	{
		var userItemList = SingletonBehaviour<IDBManager>.Instance[GameSys.Data.IDB.eIDBD.user_exchange_item] as GameSys.Data.IDB.Impl.UserExchangeItemList;
		return userItemList[mMstItem.GetUniqueKey()];
	}
	// 交換上限数
	public uint ExchangeLimit{ get{ return (mMstItem == null) ? 0 : mMstItem.exchangeLimit; } }

	// 名前
	public string Name
	{
		get
		{
			string strRtn = string.Empty;
			// Scenario items show the "event_title.<ItemNum>" text. The listed item types show the
			// item's own name. Any other type returns an empty string.
			if( mMstItem != null && mMstItem.itemInfo != null )
			{
				switch( mMstItem.itemInfo.ItemType )
				{
				case EvviNix.Game.Const.eItemType.invalid:
				case EvviNix.Game.Const.eItemType.non:
				case EvviNix.Game.Const.eItemType.PART:
				case EvviNix.Game.Const.eItemType.MTRL:
				case EvviNix.Game.Const.eItemType.FCN:
				case EvviNix.Game.Const.eItemType.GCN:
				case EvviNix.Game.Const.eItemType.GPT:
				case EvviNix.Game.Const.eItemType.FMDL:
				case EvviNix.Game.Const.eItemType.GTIC:
				case EvviNix.Game.Const.eItemType.EVPT:
					strRtn = mMstItem.itemInfo.Name;
					break;
				case EvviNix.Game.Const.eItemType.SCEN:
					strRtn = cText.get( "event_title." + mMstItem.itemInfo.ItemNum );
					break;
				}
			}

			return strRtn;
		}
	}

	// 個数
	public uint Num
	{
		get
		{
			return (mMstItem == null || mMstItem.itemInfo == null) ? 0 : mMstItem.itemInfo.ItemNum;
		}
	}

	// 交換可能になる日時
	public DateTime TimeStart
	{
		get
		{
			// Without a master this falls back to the current local time, as TimeLimit does.
			return mMstItem == null ? DateTime.Now : mMstItem.expirationFrom.Parse();
		}
	}

	// 交換可能を終了する日時
	public DateTime TimeLimit
	{
		get
		{
			return mMstItem == null ? DateTime.Now : mMstItem.expirationTo.Parse();
		}
	}

	// 交換のためのコスト
	public uint Cost
	{
		get
		{
			// Only the cost item's count is returned. Its type is not checked here.
			return (mMstItem == null || mMstItem.costInfo == null) ? 0 : mMstItem.costInfo.ItemNum;
		}
	}

	// 表示順
	public uint Order
	{
		get
		{
			return (mMstItem == null) ? 0 : mMstItem.order;
		}
	}

	// プレゼント品扱い
	public bool IsPresent
	{
		get
		{
			return mMstItem != null && mMstItem.isPresent;
		}
	}

	// 個数(表示用)
	public string NumText
	{
		get
		{
			string strRtn = string.Empty;
			if (mMstItem != null && mMstItem.itemInfo != null)
			{
				switch( mMstItem.itemInfo.ItemType )
				{
				case EvviNix.Game.Const.eItemType.PART:
				case EvviNix.Game.Const.eItemType.invalid:
				case EvviNix.Game.Const.eItemType.non:
				case EvviNix.Game.Const.eItemType.MTRL:
				case EvviNix.Game.Const.eItemType.FCN:
				case EvviNix.Game.Const.eItemType.GCN:
				case EvviNix.Game.Const.eItemType.GPT:
				case EvviNix.Game.Const.eItemType.FMDL:
				case EvviNix.Game.Const.eItemType.GTIC:
				case EvviNix.Game.Const.eItemType.EVPT:
					// For example, Num 5 gives "×5" followed by the type's unit. Scenario items
					// and unlisted types give an empty string.
					strRtn = string.Format("×{0}{1}", Num, cGeneralPanelInfo.GetItemUnit( mMstItem.itemInfo.ItemType ) );
					break;
				case EvviNix.Game.Const.eItemType.SCEN:
					strRtn = string.Empty;
					break;
				}
			}

			return strRtn;
		}
	}
}
