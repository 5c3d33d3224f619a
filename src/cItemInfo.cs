/*
 * Base item model. An item either wraps an inventory slot, in which case its ID, number, lock and
 * date come from that slot, or it carries only an item ID, in which case they come from mItemId or
 * from defaults. A packed uint holds panel button state, whose top four bits are toggled by the
 * set, or, clr and is helpers. Virtual properties give zero or empty defaults that subclasses can
 * override. Static helpers map an item type to text-table keys for units, cost names and cost
 * icons, and instance overloads pass in the item's own ItemType.
 */
using System;
using System.Text.RegularExpressions;

using GameSys.Data;
using GameSys.Data.IDB.Impl;

using EvviNix.Game.Const;

public class cItemInfo
{
	/// <summary>
	/// The state flags occupy bits 28 to 31 of mPanelState. Bits 0 to 27 carry whatever value
	/// setState or setButtonTypeState is given.
	/// </summary>
	private const uint	cStateSelected			= ( 0x00000001U << 28 );							// 見た目に、選択状態を作る
	private const uint	cStateDisabled			= ( 0x00000001U << 29 );							// 押せないようにする。
	private const uint	cStateNotSelected		= ( 0x00000001U << 30 );							// 見た目に、選択状態をなくす
	private const uint	cStateUndisp			= ( 0x00000001U << 31 );							// 押しても動かす。非表示に

	protected cInventoryInfo mInventoryInfo; // 在庫情報
    protected string mItemId;
    /// <summary>
    /// Starts at 1 so that a plain item counts as one unit; cItemInfoFactory multiplies it by a
    /// count.
    /// </summary>
    protected uint mItemNum = 1;
	/// <summary>
	/// Not copied by CopyFrom, so a copy starts with state 0.
	/// </summary>
	protected uint mPanelState; // ボタンを押して、この商品を使うときなどの、状態を表す

	// コンストラクタは、カンペキに各情報で分けます
	// というか、さけられませんでした
	public cItemInfo()
	{
		// Items without a slot keep an empty ID, so ItemId is empty and ItemNo is 0.
		mInventoryInfo = null;
        mItemId = string.Empty;
	}

    public cItemInfo( string itemId )
    {
        mInventoryInfo = null;
        mItemId = itemId;
    }

    public cItemInfo( InventorySlot inventorySlot )
    {
        // The wrapper is built even for a null slot, and its properties then return defaults.
        mInventoryInfo = new cInventoryInfo( inventorySlot );
        mItemId = string.Empty;
    }

    /// <summary>
    /// コピーコンストラクタ
    /// </summary>
    public cItemInfo( cItemInfo src0 )
    {
        CopyFrom( src0 );
    }

    /// <summary>
    /// パネルの状態7をセットする(高度な技術)
    /// </summary>
    /// <param name="state">State.</param>
    public void setState( uint state )
    {
        mPanelState = state;
    }

    /// <summary>
    /// パネルの状態７のうち、押しボタンで実行したときになる状態を、セットする（状態４つから一つ）
    /// </summary>
    /// <param name="state">State.</param>
    public void setButtonTypeState( uint state )
    {
        // The mask 0xE0000000 keeps bits 29-31 (Disabled, NotSelected, Undisp) and clears bits
        // 0-28, including Selected, before state is ORed in. Example: 0x60000000 with setSelected
        // becomes 0x70000000, while setNormal turns 0x90000005 into 0x80000000.
        mPanelState = (mPanelState & 0xE0000000) | state;
    }

	/// <summary>
	/// 押しても、なにもなってない
	/// </summary>
	public void setUndisp () { setButtonTypeState( cStateUndisp ); }
	/// <summary>
	/// The or and clr variants change only their own bit. The set variant also clears Selected and
	/// the low bits.
	/// </summary>
	public void orUndisp () { cUtl.orFlag(  ref mPanelState, cStateUndisp ); }
	public void clrUndisp () { cUtl.clrFlag(  ref mPanelState, cStateUndisp ); }
	public bool isUndisp () { return cUtl.isFlag(  mPanelState, cStateUndisp ); }
	/// <summary>
	/// 暗くして、押せないようにする
	/// </summary>
	public void setNotSelected () { setButtonTypeState( cStateNotSelected ); }
	public void orNotSelected () { cUtl.orFlag(  ref mPanelState, cStateNotSelected ); }
	public void clrNotSelected () { cUtl.clrFlag(  ref mPanelState, cStateNotSelected ); }
	public bool isNotSelected () { return cUtl.isFlag(  mPanelState, cStateNotSelected ); }
	/// <summary>
	/// 押しても何も感じない
	/// </summary>
	public void setDisabled () { setButtonTypeState( cStateDisabled ); }
	public void orDisabled () { cUtl.orFlag(  ref mPanelState, cStateDisabled ); }
	public void clrDisabled () { cUtl.clrFlag(  ref mPanelState, cStateDisabled ); }
	public bool isDisabled () { return cUtl.isFlag(  mPanelState, cStateDisabled ); }
	/// <summary>
	/// 押しても、デフォルトの動き
	/// </summary>
	public void setNormal () { setButtonTypeState( 0 ); }
	/// <summary>
	/// The mask 0x5FFFFFFF covers every bit except 29 (Disabled) and 31 (Undisp), so those two
	/// flags do not affect this test.
	/// </summary>
	public bool isNormal () { return ( !cUtl.isFlag(  mPanelState, 0x5FFFFFFF ) ); }

	/// <summary>
	/// パネルの状態。何が押されているかを返す（視覚的な効果）
	/// </summary>
	public void setSelected () { setButtonTypeState ( cStateSelected ); }
	public void orSelected () { cUtl.orFlag(  ref mPanelState, cStateSelected ); }
	public void clrSelected () { cUtl.clrFlag(  ref mPanelState, cStateSelected ); }
	public bool isSelected () { return cUtl.isFlag(  mPanelState, cStateSelected ); }

    /// <summary>
	/// コピー
    /// </summary>
    public void CopyFrom( cItemInfo src0 )
    {
        // Shares the cInventoryInfo reference rather than duplicating it, and leaves the panel
        // state as it is.
        mInventoryInfo = src0.mInventoryInfo;                       // 在庫情報
        mItemId = src0.mItemId;
        mItemNum = src0.mItemNum;
    }

    /// <summary>
    /// 同値判定
    /// </summary>
    public bool Equals( cItemInfo src0 )
    {
        bool res = true;
        
        // src0 must not be null, since its fields are read after this check.
        if( this == src0 ) { return( true ); }
   
        // Inventory info is compared by reference and the ID by string value; ItemNum and panel
        // state are ignored.
        if( mInventoryInfo != src0.mInventoryInfo ){ res = false; }
        if( mItemId != src0.mItemId ){ res = false; }
       
        return( res );
    }
	
    /********************************************************/
	/*                       取得                           */
	/********************************************************/
    // アイテム種別
    public virtual eItemType ItemType { get { return eItemType.non; } }
    // スロット番号
    public uint SlotNo { get { return (mInventoryInfo == null) ? 0 : mInventoryInfo.SlotNo; } }
    // 商品番号
    public string ItemId { get { return ( mInventoryInfo == null ) ? mItemId : mInventoryInfo.ItemId; } }
    // アイテム番号
    public virtual uint ItemNo
    {
        get
        {
            uint res;
            // With a slot, the number comes from cInventoryInfo.ItemNo. Otherwise mItemId is
            // stripped to its digits in the same way, giving 0 when no digits remain or the value
            // overflows.
            if( mInventoryInfo != null )
            {
                res = mInventoryInfo.ItemNo;
            }
            else
            {
                string itemCode = Regex.Replace( mItemId, @"[^0-9]", "" );
                if( !uint.TryParse( itemCode, out res ) ){ res = 0; }
            }

            return res;
        }
    }
    // 個数
    public virtual uint ItemNum { get { return mItemNum; } set { mItemNum = value; } }
    // 希少度
    public virtual uint Rarity { get { return 0; } }
    // 販売価格
    public virtual uint SalesPrice { get { return 0; } }
    // 合成ドール経験値
    public virtual uint CompositeExp { get { return 0; } }
    // ロック
    public bool Locked { get { return (mInventoryInfo != null && mInventoryInfo.Locked); } }
    // アイテム更新日
    public System.DateTime DataTime { get { return (mInventoryInfo == null) ? System.DateTime.Now : mInventoryInfo.DataTime; } }
	// 名称
	public virtual string Name { get { return string.Empty; } }
	// 色名
	public virtual string ColorName { get { return string.Empty; } }
    // アイコン名
    public virtual string IconName
    {
        get
        {
            // Event tickets get a per-ticket icon code made of the type name, an underscore and
            // the ticket ID from cGachaTicketUtl. Every other type uses the bare type name.
            if( ItemType == eItemType.EVPT )
            {   // イベント用チケットはIDで画像が違います
                string generalIconCode = ItemType.ToString() + "_" + cGachaTicketUtl.GetTicketId( ItemId );
                return ( cIconUtl.GetGeneralIconName( generalIconCode ) );
            }

            return ( cIconUtl.GetGeneralIconName( ItemType.ToString() ) );
        }
    }
    public virtual UIAtlas IconAtlas { get { return null; } }

    /// <summary>
    /// 商品情報文字列の作成
    /// </summary>
    /// <returns></returns>
	public virtual string MakeItemInfoText()
	{
        // The base text is the name alone, which stays empty unless Name is overridden.
        string infoText = this.Name;
		return infoText;
	}

    /// <summary>
    /// 商品概要文字列の作成
    /// </summary>
    /// <returns></returns>
    public string MakeItemDescText()
    {
        string descText = string.Empty;

        // Keys are built from the type alone, from the type and ItemId, or from the type and
        // ItemNum. A type with no case returns an empty string without any text lookup.
        switch( ItemType )
        {
            case eItemType.invalid:
            case eItemType.non:
            case eItemType.FCN:
            case eItemType.GCN:
            case eItemType.GPT:
            case eItemType.FMDL:
            case eItemType.GTIC:
                descText = cText.get( string.Format("item_description.Description_{0}", ItemType.ToString() ) );
                break;
            case eItemType.PART:
            case eItemType.MTRL:
            case eItemType.EVPT:
                descText = cText.get( string.Format("item_description.Description_{0}_{1}", ItemType.ToString(), ItemId ) );
                break;
            case eItemType.SCEN:
                descText = cText.get( string.Format("item_description.Description_{0}_{1}", ItemType.ToString(), ItemNum ) );
                break;
        }

        return descText;
    }


    /// <summary>
    /// アイテムの単位文字列を返す.
    /// </summary>
    /// <returns>単位文字列</returns>
    public static string GetItemUnit(eItemType type0)
    {
        string res = string.Empty;

        // PART, MTRL and every type without its own case share the generic item unit.
        switch (type0)
        {
            case eItemType.PART:
            case eItemType.MTRL:
            default:
                res = cText.get("param_unit_text.Item");
                break;
            case eItemType.FCN:
                res = cText.get("param_unit_text.Jem");
                break;
            case eItemType.GCN:
                res = cText.get("param_unit_text.Coin");
                break;
            case eItemType.GPT:
                res = cText.get("param_unit_text.Point");
                break;
        }

        return res;
    }
    public string GetItemUnit()
    {
        // Instance overloads pass the item's own ItemType, so a subclass that overrides ItemType
        // changes the text it gets.
        return ( GetItemUnit( ItemType ) );
    }

    /// <summary>
    /// アイテム購入時の◯◯◯を◯◯。
	/// デフォルトは、購入。
    /// </summary>
    /// <returns>購入時の動詞文字列</returns>
    public string GetVerbAtBuy()
    {
		// Fixed text, and not virtual, so it is the same for every item type.
		return "購入します";
    }

    /// <summary>
    /// 購入アイテムの名前を返す
    /// </summary>
	/// <param name="type0">Type0.</param>
    public static string GetCostItemName( eItemType type0)
    {
        string res = string.Empty;

        switch (type0)
        {
            case eItemType.PART:
            case eItemType.MTRL:
            default:
                res = cText.get("param_unit_text.ItemName");
                break;
            case eItemType.FCN:
                res = cText.get("param_unit_text.JemName");
                break;
            case eItemType.GCN:
                res = cText.get("param_unit_text.CoinName");
                break;
            case eItemType.GPT:
                res = cText.get("param_unit_text.PointName");
                break;
        }

        return res;
    }
    public string GetCostItemName()
    {
        return( GetCostItemName( ItemType ) );
    }


    /// <summary>
    /// ガチャのコスト項目名を返す
    /// </summary>
	/// <param name="type0">Type0.</param>
    public static string GetCostIconName( eItemType type0)
    {
        string itemCode = "I";

        switch (type0)
        {
            case eItemType.PART:
                itemCode = "I";
                break;
            case eItemType.FCN:
                itemCode = "G";
                break;
            case eItemType.GCN:
                itemCode = "F";
                break;
            case eItemType.GPT:
                itemCode = "P";
                break;
        }

        // The key is the prefix plus the one-letter code; for example, GPT looks up
        // gacha_unit_text.CostIcon_P.
        return( cText.get("gacha_unit_text.CostIcon_" + itemCode) );
    }
    public string GetCostIconName()
    {
        return( GetCostIconName( ItemType ) );
    }
        

  	/// <summary>
    /// 単位文字列
    /// </summary>
	public static string GetUnit(eItemType type0)
	{
		string res = string.Empty;

        // PART, MTRL, DOLL, EVPT and any unlisted type share CostUnit_Item, while the other seven
        // listed types each get their own key.
        switch (type0)
        {
			case eItemType.PART:					res = cText.get("common_unit_text.CostUnit_Item");		break;
			case eItemType.MTRL:					res = cText.get("common_unit_text.CostUnit_Item");		break;
			case eItemType.FCN:						res = cText.get("common_unit_text.CostUnit_Jem");		break;
			case eItemType.GCN:						res = cText.get("common_unit_text.CostUnit_Coin");		break;
			case eItemType.GPT:						res = cText.get("common_unit_text.CostUnit_Point");		break;
			case eItemType.DOLL:					res = cText.get("common_unit_text.CostUnit_Item");		break;
			case eItemType.FMDL:					res = cText.get("common_unit_text.CostUnit_Medal");		break;
			case eItemType.GTIC:					res = cText.get("common_unit_text.CostUnit_Ticket");	break;
			case eItemType.SCEN:					res = cText.get("common_unit_text.CostUnit_DateItem");	break;
			case eItemType.EVPT:					res = cText.get("common_unit_text.CostUnit_Item");		break;
			case eItemType.XLOT:					res = cText.get("common_unit_text.CostUnit_RoundDrop");	break;
			default:								res = cText.get("common_unit_text.CostUnit_Item");		break;
        }

        return( res );
    }
	public string GetUnit()
    {
        return( GetUnit( ItemType ) );
    }



}
