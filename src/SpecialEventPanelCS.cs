/*
 * Turns a present packet into display data: cGiftMailInfo formats the receive date, builds the
 * message through cPresentManager, and converts each present entry into a cGiftGetInfo with an
 * item made by cItemInfoFactory. cGiftGetInfo holds one gift's type, quantity, name and expiry
 * text, and builds its quantity label in NumText. cGiftAllGetInfo is a separate mutable holder for
 * the totals of a bulk receipt and its success flag.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// プレゼント情報
/// </summary>
public class cGiftMailInfo {
	private string mDateTime;       // 配布日時
	private string mMessage;        // 本文
	private cItemInfo mItemInfo;    // アイテム情報

	/// <summary>
	/// The raw packet is kept and exposed through Present alongside the strings derived from it.
	/// </summary>
	private GameSys.Data.IDB.Impl.PresentPacket mPresent;

	// ギフトリスト
	private List<cGiftGetInfo> mGiftList;

	/// <summary>
	/// ギフト情報リスト
	/// </summary>
	/// <param name="packet"></param>
	public cGiftMailInfo(GameSys.Data.IDB.Impl.PresentPacket packet )
	{
		mPresent = packet;

		// The parsed receive date is converted to local time and formatted as month and day
		// without leading zeros, followed by 24-hour hours and minutes.
		mDateTime = packet.receiveDate.Parse().ToLocalTime().ToString("M月d日 HH:mm");
		mMessage = cPresentManager.MakePresentMessage(packet.presentCategory, packet.type, packet.param);		
		mGiftList = new List<cGiftGetInfo>();	
				
		// Each item is created with a count of 1, so the real quantity comes from the entry count,
		// scaled below for bundle items; skipped entries mean GiftList can be shorter than
		// packet.present.
		foreach (GameSys.Data.IDB.Impl.PresentData present in packet.present)
		{
			// アイテム数
			int itemNum  = (int)present.count;
			
			// アイテム情報生成
			cItemInfo itemInfo = cItemInfoFactory.Create(	present.itemType, 
															present.itemId, 
															1);
				
			// ない奴はスキップ
			if (itemInfo == null)	{	continue; 							}
	
			// 単位が複数入ってるものはかけ算で求める
			// 各アイテムのNum(数値)×プレゼントで送られてきたNum
			if( itemInfo as cGeneralPanelInfo != null )
			{
				// For a general item the shown quantity is the entry count times the item's own
				// unit count, so a count of 3 of an item with Num 100 shows 300.
				itemNum *= ((cGeneralPanelInfo)itemInfo).Num;
			}
			
			// Every gift gets an empty title and the same expiry text, taken from the packet's
			// receiveLimitDate rather than from the entry.
			cGiftGetInfo get = new cGiftGetInfo( String.Empty, 
					 											present.itemType, 
					 											itemNum, 
					 											itemInfo.Name, 
					 											packet.receiveLimitDate.Parse().ToLocalTime().ToString("M月d日 HH:mm"));
			
			// The item object is attached after construction because the constructor does not take
			// one.
			get.mItemInfo = itemInfo;
			
			// リストに追加
			mGiftList.Add(get);
		}	// end of foreach
	}

	/// <summary>
	/// メールの日時を取得
	/// </summary>
	public string DateTime {
		get {
			return this.mDateTime;
		}
	}

	/// <summary>
	/// メールのメッセージを取得
	/// </summary>
	public string Message {
		get {
			return this.mMessage;
		}
	}
	
	/// <summary>
	/// ギフトデータを取得
	/// </summary>
	public GameSys.Data.IDB.Impl.PresentPacket Present {
		get {
			return this.mPresent;
		}
	}	

	/// <summary>
	/// ギフトリストを取得
	/// </summary>
	public List<cGiftGetInfo> GiftList {
		get { return this.mGiftList; }
	}

}


/// <summary>
/// ギフト個別情報
/// </summary>
public class cGiftGetInfo {
	private string mGiftTitle;                  // ギフトのタイトル
	private EvviNix.Game.Const.eItemType mItemType;    // アイテム種別
	private int mItemNum;                       //アイテム数
	private string mItemName;                   //アイテムの名称
	private string mLimitedDateTime;            // 有効期限

	/// <summary>
	/// ギフトの個別情報
	/// </summary>
	/// <param name="giftTitle">ギフトのタイトル</param>
	/// <param name="itemType">アイテムタイプ</param>
	/// <param name="itemNum">アイテム数</param>
	/// <param name="itemName">アイテムの名称</param>
	/// <param name="limitedTime">有効期限</param>
	public cGiftGetInfo( 	string giftTitle,
			                EvviNix.Game.Const.eItemType itemType,
			                int itemNum,
			                string itemName,
			                string limitedTime
	)
	{
		mGiftTitle = giftTitle;
		mItemType = itemType;
		mItemNum = itemNum;
		mItemName = itemName;
		mLimitedDateTime = limitedTime;
	}
	
	public cItemInfo mItemInfo{ get; set; }
	
	/// <summary>
	/// ギフトタイトル取得
	/// </summary>
	public string GiftTitle
	{
		get { return this.mGiftTitle; }
	}

	/// <summary>
	/// ギフトの品物タイプ取得
	/// </summary>
	public EvviNix.Game.Const.eItemType ItemType
	{
		get { return this.mItemType; }
	}

	/// <summary>
	/// アイテムの数量を取得
	/// </summary>
	public int ItemNum
	{
		get { return this.mItemNum; }
	}

	/// <summary>
	/// アイテムの名称を取得
	/// </summary>
	public string ItemName
	{
		get { return this.mItemName; }
	}

	/// <summary>
	/// 有効期限を取得
	/// </summary>
	public string LimitedDateTime
	{
		get { return this.mLimitedDateTime; }
	}
	
	public void GetRequest( )
	{
	}
	
	// 通常ギフトの状態を返す
	public bool IsGetState( )
	{
		return true;
	}
	
	public bool IsGetSuccess()
	{
		return true;
	}
	
	/// <summary>
	/// 何かを数えた時に出る個数に対応する接頭辞と、数える対象となるシーン名を取り扱う
	/// </summary>
	public string NumText
	{
		get {
			// Count types produce a multiplication sign, the quantity and the unit from
			// cGeneralPanelInfo.GetItemUnit, so 300 gives ×300 followed by that unit. SCEN uses
			// ItemNum as part of the text key event_title.<ItemNum>. Any other type returns an
			// empty string.
			string num = String.Empty;
			switch( ItemType )
			{
				case EvviNix.Game.Const.eItemType.MTRL:
				case EvviNix.Game.Const.eItemType.FCN:
				case EvviNix.Game.Const.eItemType.GCN:
				case EvviNix.Game.Const.eItemType.GPT:
				case EvviNix.Game.Const.eItemType.FMDL:
				case EvviNix.Game.Const.eItemType.GTIC:
				case EvviNix.Game.Const.eItemType.EVPT:
				case EvviNix.Game.Const.eItemType.invalid:
				case EvviNix.Game.Const.eItemType.non:
					num = string.Format("×{0}{1}",ItemNum,cGeneralPanelInfo.GetItemUnit(ItemType));
					break;
				
				case EvviNix.Game.Const.eItemType.SCEN:
					num = cText.get(String.Concat("event_title.", ItemNum));
					break;
			}
			
			return num;
		}
	}
}

/// <summary>
/// 一括受け取り用ギフト情報
/// </summary>
public class cGiftAllGetInfo {
	private int mCrystalNum; //プレゼントボックスに入っている。クリスタルの数。
	private int mJemNum; //プレゼントボックスに入っている。ジェムの数
	private int mDressNum;
	private int mMaterialNum;
	private bool mbGetSuccess; //受け取りに成功したかどうか

	/// <summary>
	/// ギフト情報群
	/// </summary>
	/// <param name="crystalNum">クリスタルの数</param>
	/// <param name="jemNum">ジェムの数</param>
	/// <param name="dressNum">ドレスの数</param>
	/// <param name="materialNum">素材の数</param>
	/// <param name="bGetSuccess">正常の終了できたかどうかのフラグ</param>
	public cGiftAllGetInfo( 
				int crystalNum, 
				int jemNum, 
				int dressNum, 
				int materialNum,
		        bool bGetSuccess
		)
	{
		// The four counts and the success flag can still be changed after construction through the
		// settable properties.
		mCrystalNum = crystalNum;
		mJemNum = jemNum;
		mDressNum = dressNum;
		mMaterialNum = materialNum;
		
		mbGetSuccess = bGetSuccess;
	}

	/// <summary>
	/// クリスタルの数を取得
	/// </summary>
	public int CrystalNum {
		get { return this.mCrystalNum; }
		set { this.mCrystalNum = value; }
	}

	/// <summary>
	/// ジェムの数を取得
	/// </summary>
	public int JemNum
	{
		get { return this.mJemNum; }
		set { this.mJemNum = value; }
	}
	
	/// <summary>
	/// ドレス数取得
	/// </summary>
	public int DressNum
	{
		get { return this.mDressNum; }
		set { this.mDressNum = value; }
	}
	
	/// <summary>
	/// 素材数取得
	/// </summary>
	public int MaterialNum
	{
		get { return this.mMaterialNum; }
		set { this.mMaterialNum = value; }
	}
		
	public bool IsGetSuccess
	{
		get { return this.mbGetSuccess; }
		set { this.mbGetSuccess = value; }
	}
}
