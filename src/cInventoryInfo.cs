/*
 * Wraps one InventorySlot and exposes its fields as read-only properties. Each property returns a
 * zero, empty or default value when no slot is held. Copies share the same slot object, and
 * equality is decided by slot reference rather than by slot contents.
 */
using System.Text.RegularExpressions;
using GameSys.Data.IDB.Impl;
using EvviNix.Game.Const;

/*
 * 在庫情報クラス
 */
public class cInventoryInfo
{
    // 在庫情報
    protected InventorySlot mInventorySlot; // 在庫情報

    // コンストラクタ
    public cInventoryInfo(InventorySlot inventorySlot)
    {
        mInventorySlot = inventorySlot;
    }

    /// <summary>
    /// コピーコンストラクタ
    /// </summary>
    public cInventoryInfo( cInventoryInfo src0 )
    {
        CopyFrom( src0 );
    }

    /// <summary>
    /// コピー
    /// </summary>
    public void CopyFrom( cInventoryInfo src0 )
    {
        // Assigns the reference only, so both wrappers see the same InventorySlot.
        mInventorySlot = src0.mInventorySlot;                       // 在庫情報
    }


    /// <summary>
    /// 同値判定
    /// </summary>
    public bool Equals( cInventoryInfo src0 )
    {
        bool res = true;

        // Comparing an instance with itself returns true at once.
        if( this == src0 ) { return( true ); }

        // Compares slot references only. src0 must not be null, since its field is read directly.
        if( mInventorySlot != src0.mInventorySlot ){ res = false; }

        return( res );
    }


    /********************************************************/
    /*                       取得                           */
    /********************************************************/
    // アイテム種別
    public eItemType ItemType { get { return (mInventorySlot == null) ? eItemType.non : mInventorySlot.ItemType; } }
    // スロット番号
    public uint SlotNo { get { return (mInventorySlot == null) ? 0 : mInventorySlot.slotNo; } }
    // 商品番号
    public string ItemId { get { return (mInventorySlot == null) ? string.Empty : mInventorySlot.itemId; } }
    // アイテム番号
    public uint ItemNo
    {
        get
        {
            uint res;
            if( mInventorySlot != null )
            {
                // Strips every non-digit, so an ID like "ab012" parses as 12. An ID with no
                // digits, or one too large for uint, gives 0.
                string itemCode = Regex.Replace( mInventorySlot.itemId, @"[^0-9]", "" );
                if( !uint.TryParse( itemCode, out res ) ){ res = 0; }
            }
            else
            {
                res = 0;
            }

            return res;
        }
    }
    // アイテム関連番号
    public uint EntityNo { get { return (mInventorySlot == null) ? 0 : mInventorySlot.itemEntityNo; } }
    // 経験値
    public uint Exp { get { return (mInventorySlot == null) ? 0 : mInventorySlot.expGauge - mInventorySlot.expLeft; } }
    // 次のレベルまで
    public uint NextNeedExp { get { return (mInventorySlot == null) ? 0 : mInventorySlot.expLeft; } }
    // 次のレベルまでの経験値
    public uint NextExp { get { return (mInventorySlot == null) ? 0 : mInventorySlot.expGauge; } }
    // ロック
    public bool Locked { get { return (mInventorySlot != null && mInventorySlot.locked); } }
    // アイテム更新日
    public System.DateTime DataTime
    {
        get
        {
            // Falls back to the current local time when there is no slot or no update date.
            System.DateTime res = System.DateTime.Now;
            if (mInventorySlot != null && mInventorySlot.itemUpdateDate != null)
            {
                res = mInventorySlot.itemUpdateDate.Parse();
            }
            return res;
        }
    }
}
