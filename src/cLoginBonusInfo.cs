/*
 * Carries the result of a login stamp: the stamp count, the bonus item received for this stamp,
 * the item due at the next stamp, and a boolean Type flag. cBonusItemInfo describes one such item
 * by stamp number, item type, name and count. Both classes take every value in the constructor and
 * expose it through getters only.
 */
using System;
using EvviNix.Game.Const;

/// <summary>
/// ログインスタンプ情報
/// </summary>
public class cLoginBonusInfo
{
	// スタンプ回数
	private int mStamp;
    // 現在のスタンプで獲得したボーナスアイテム情報
    private cBonusItemInfo mGetItem;
    // 次のスタンプで獲得予定のボーナスアイテム情報
    private cBonusItemInfo mNextItem;

    /// <summary>
    /// 情報生成
    /// </summary>
    public cLoginBonusInfo(bool type, int stamp, cBonusItemInfo getItem, cBonusItemInfo nextItem)
    {
        // The bool parameter comes first and is stored as Type, separate from the stamp count.
        mbType = type;
        mStamp = stamp;
        mGetItem = getItem;
        mNextItem = nextItem;
    }

    public int Stamp
    {
        get { return mStamp; }
    }
    // 現在のスタンプで獲得したボーナスアイテム情報
    public cBonusItemInfo BonusItem
    {
        get { return mGetItem; }
    }
    // 次のスタンプで獲得予定のボーナスアイテム情報
    public cBonusItemInfo NextBonusItem
    {
        get { return mNextItem; }
    }

    // 塔ログボ用
    private bool mbType;
    public bool Type
    {
        get { return mbType; }
    }
}

/// <summary>
/// ボーナスアイテム情報
/// </summary>
public class cBonusItemInfo
{
    // スタンプ回数
    private int mStampNo;
    // アイテム種別
    private eItemType mItemType;
    // アイテム名称
    private string mItemName;
    // アイテム数
    private int mItemNum;
    
    /// <summary>
    /// 生成
    /// </summary>
    public cBonusItemInfo(int stampNo, eItemType itemType, string itemName, int itemNum)
    {
        // StampNo is the stamp this item belongs to, kept apart from the stamp count that
        // cLoginBonusInfo holds.
        mStampNo = stampNo;
        mItemType = itemType;
        mItemName = itemName;
        mItemNum = itemNum;
    }

    public int StampNo
    {
        get { return mStampNo; }
    }
    public eItemType ItemType
    {
        get { return mItemType; }
    }
    public string ItemName
    {
        get { return mItemName; }
    }
    public int ItemNum
    {
        get { return mItemNum; }
    }
}
