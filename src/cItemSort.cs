/*
 * Orders inventory items (parts and materials) for list views in two ways: by building string keys
 * from item type, dress type and rarity, or by a comparison that reads the sort type and order
 * held in static fields. SetSortType and SetOrderType must be called before CompareByObject or
 * CompareByInfo, because the comparison reads those shared fields rather than taking them as
 * arguments, so one setting applies to every caller. CompareByObject finds the item info behind
 * each list GameObject and hands it to CompareByInfo. CompareByInfo ranks parts ahead of
 * materials, compares the chosen stat, and breaks ties by item ID and then slot number.
 */
using System;
using EvviNix.Game.Const;
using GameSys.Data.IDB.Impl;

/// <summary>
/// アイテムソート
/// </summary>
public class cItemSort
{
    /// <summary>
    /// ソートオーダー種類
    /// </summary>
    public enum eOrderType
    {
        Ascending,      // 昇順
        Descending,     // 降順
    }

    /// <summary>
    /// アイテムのソート種類
    /// </summary>
    public enum eSortType
    {
        Rarity,         // レアリティ
        Level,          // レベル
        Get,            // 入手順

        Power,          // パワー
        Speed,          // スピード
        Technique,      // テクニック
        Stamina,        // スタミナ
        Mental,         // メンタル
        Parameter,      // 属性 素材用
    }

    /// <summary>
    /// Shared by every caller. Until set, they hold the first enum members, Rarity and Ascending.
    /// </summary>
    private static eSortType mSortType;
    private static eOrderType mOrderType;

    public static void SetSortType(eSortType sortType)
    {
        mSortType = sortType;
    }
    public static eSortType GetSortType()
    {
        return mSortType;
    }
    public static void SetOrderType(eOrderType orderType)
    {
        mOrderType = orderType;
    }
    public static eOrderType GetOrderType()
    {
        return mOrderType;
    }

    /// <summary>
    /// LPOソートキー文字列
    /// </summary>
    public static string GetSortItemStr(cItemInfo info, bool bAscend = false)
    {
        // The key layout is itemType_dressType_rarity_item. Example, descending: a PART with dress
        // type Hair and rarity 5 gives 1_6_1_item, because descending mode swaps the raw values
        // for the fixed ranks the helpers below assign.
        System.Text.StringBuilder buf = new System.Text.StringBuilder();
        buf.Append(GetItemTypeStr(info.ItemType, bAscend));
        buf.Append("_");
        // Dress type follows the order the caller asked for, like item type and rarity.
        buf.Append(GetDressTypeStr(info, bAscend));
        buf.Append("_");
        buf.Append(GetRarityStr(info.Rarity, bAscend));
        buf.Append("_" + "item");
        return buf.ToString();
    }
    /// <summary>
    /// LPOソート用アイテム種別文字列
    /// </summary>
    public static string GetItemTypeStr(eItemType type, bool bAscend)
    {
        // Ascending uses the raw enum number. Descending collapses it to 1 for PART and 2 for
        // every other type, so parts come first when keys are sorted as strings.
        int num = (int)type;
        if(bAscend == false)
        { 
            num = (type == eItemType.PART) ? 1 : 2;
        }
        return ( num ).ToString();
    }
    /// <summary>
    /// レアリティ取得
    /// </summary>
    public static int GetRarity(uint rarity, bool bAscend)
    {
        // Descending reverses rarities 1 to 5 onto 5 to 1 (for example, rarity 4 becomes 2) and
        // sends anything outside that range to 0. Ascending returns the rarity unchanged.
        int num = (int)rarity;
        if(bAscend == false)
        {
            switch (rarity)
            {
                case 1: num = 5; break;
                case 2: num = 4; break;
                case 3: num = 3; break;
                case 4: num = 2; break;
                case 5: num = 1; break;
                default: num = 0; break;
            }
        }
        return num;
    }
    /// <summary>
    /// LPOソート用レアリティ文字列
    /// </summary>
    public static string GetRarityStr(uint rarity, bool bAscend)
    {
        return GetRarity(rarity, bAscend).ToString();
    }
    /// <summary>
    /// ドレス種別取得
    /// </summary>
    public static int GetDressType(cItemInfo info, bool bAscend)
    {
        // Items that are not parts, null included, always get 0. Descending gives parts fixed
        // ranks from Hair 6 down to Glasses 1, with other dress types 0. Ascending uses the enum's
        // own number.
        int num = 0;
        if (info is cPartsInfo)
        { 
            var partsInfo = info as cPartsInfo;
            if (bAscend == false)
            {
                switch (partsInfo.DressType)
                {
                    case cDressType.eDressType.Hair:    num = 6; break;           // 髪
                    case cDressType.eDressType.Body:    num = 5; break;           // 胴
                    case cDressType.eDressType.Arm:     num = 4; break;            // 腕
                    case cDressType.eDressType.Leg:     num = 3; break;            // 脚
                    case cDressType.eDressType.Ribbon:  num = 2; break;         // 頭飾り
                    case cDressType.eDressType.Glasses: num = 1; break;        // 眼鏡
                    default: num = 0; break;
                }
            }
            else
            { 
                num = (int)partsInfo.DressType;
            }
        }
        return num;
    }
    //      素材種別ソート用            
    public static string GetMaterialAbsorbedTypeStr(cItemInfo info, bool bAscend)
    {
        return GetMaterialAbsorbedType(info, bAscend).ToString();
    }
    public static int GetMaterialAbsorbedType(cItemInfo info, bool bAscend)
    {
        // Works like GetDressType but for materials: non-materials give 0. Descending ranks None
        // 4, DollExp 3, DollParam 2 and DressParam 1. Ascending returns the enum number, which
        // runs 0 to 3 in that same order.
        int num = 0;
        if (info is cMaterialInfo)
        { 
            var materialInfo = info as cMaterialInfo;
            if (bAscend == false)
            {
                switch (materialInfo.AbsorbedType)
                {
                    case cMaterialType.eAbsorbedType.None:          num = 4; break;         // 不明なアイテム
                    case cMaterialType.eAbsorbedType.DollExp:       num = 3; break;      // Dollの経験値を増やす素材
                    case cMaterialType.eAbsorbedType.DollParam:     num = 2; break;    // Dollのパラメータを増やす素材
                    case cMaterialType.eAbsorbedType.DressParam:    num = 1; break;   // システムドレスのパラメータを増やす素材
                    default: num = 0; break;
                }
            }
            else
            { 
                num = (int)materialInfo.AbsorbedType;
            }
        }
        return num;
    }


    // ドレス種別ソート用
    public static string GetDressTypeStr(cItemInfo info, bool bAscend)
    {
        return GetDressType(info, bAscend).ToString();
    }

    //==============================
    /// 比較
    //==============================
    public static int CompareByObject(UnityEngine.GameObject obj0, UnityEngine.GameObject obj1)
    {
        var info0 = GetItemInfo(obj0);
        var info1 = GetItemInfo(obj1);

        return CompareByInfo(info0, info1);
    }
    private static cItemInfo GetItemInfo(UnityEngine.GameObject obj)
    {
        // Searches the object and its children for a material view first, and looks for a dress
        // view only when none is found. Returns null when neither exists.
        cMaterialInfoViewSimple matView = obj.GetComponentInChildren<cMaterialInfoViewSimple>();
        cDressInfoViewSimple dressView = null;
        if (matView != null)
        {
            return matView.GetInfo();
        }

        dressView = obj.GetComponentInChildren<cDressInfoViewSimple>();
        if (dressView != null)
        {
            return dressView.GetInfo();
        }
        return null;
    }

    //==============================
    /// 比較
    //==============================
    public static int CompareByInfo(cItemInfo info0, cItemInfo info1)
    {
        // Copied to a local so that material comparisons can override it without changing the
        // shared setting.
        eSortType sortType = mSortType;
        // Stats default to 0, so any stat a branch does not fill compares equal and falls through
        // to the ID tie-break.
        uint rarity0 = 0;
        uint rarity1 = 0;
        uint level0 = 0;
        uint level1 = 0;
        long dataTime0 = 0;
        long dataTime1 = 0;
        uint pow0 = 0;
        uint pow1 = 0;
        uint spd0 = 0;
        uint spd1 = 0;
        uint tec0 = 0;
        uint tec1 = 0;
        uint sta0 = 0;
        uint sta1 = 0;
        uint men0 = 0;
        uint men1 = 0;
        ulong partsParam0 = 0;
        ulong partsParam1 = 0;

        // 各項目ごとの比較用ステータス取得
        if ( info0 is cPartsInfo )
        {// パーツ
            
            // 比較先がパーツ以外
            if ( info1 is cMaterialInfo )
            {
                // A part always sorts before a material. This is returned before the order flip,
                // so it holds in both ascending and descending order.
                return -1;
            }

            var partsInfo0 = info0 as cPartsInfo;
            var partsInfo1 = info1 as cPartsInfo;

            //--- パーツの場合の比較用ステータス
            rarity0 = partsInfo0.Rarity;
            rarity1 = partsInfo1.Rarity;
            level0  = partsInfo0.Level;
            level1  = partsInfo1.Level;
            dataTime0  = partsInfo0.DataTime.Ticks;
            dataTime1  = partsInfo1.DataTime.Ticks;
            pow0    = partsInfo0.POW;
            pow1    = partsInfo1.POW;
            spd0    = partsInfo0.SPD;
            spd1    = partsInfo1.SPD;
            tec0    = partsInfo0.TEC;
            tec1    = partsInfo1.TEC;
            sta0    = partsInfo0.STA;
            sta1    = partsInfo1.STA;
            men0    = partsInfo0.MEN;
            men1    = partsInfo1.MEN;
            // Parameter sorting compares the parts' DressTypeSortValue as a ulong.
            partsParam0 = partsInfo0.DressTypeSortValue;
            partsParam1 = partsInfo1.DressTypeSortValue;
        }
        else if ( info0 is cMaterialInfo )
        {// 素材
            if ( info1 is cPartsInfo )
            {
                // Mirrors the part case: a material sorts after a part in either order.
                return 1;
            }
            var matInfo0 = info0 as cMaterialInfo;
            var matInfo1 = info1 as cMaterialInfo;
            
            //--- 素材の場合の比較用ステータス
            rarity0 = matInfo0.Rarity;
            rarity1 = matInfo1.Rarity;
            dataTime0 = matInfo0.DataTime.Ticks;
            dataTime1 = matInfo1.DataTime.Ticks;

            // Materials supply only rarity and acquisition time here, so any sort other than Get
            // falls back to Rarity. For example, a Power sort still orders materials by rarity.
            if (sortType != eSortType.Get)
            {
                sortType = eSortType.Rarity;
            }
        }

        // The switch yields the CompareTo result of info0 against info1 for the chosen stat.
        bool bAscend = (mOrderType == eOrderType.Ascending);
        int num = 0;
        switch (sortType)
        {
            case eSortType.Rarity:      num = CheckSortVal(rarity0, rarity1);       break; // レアリティ
            case eSortType.Level:       num = CheckSortVal(level0, level1);         break; // レベル
            case eSortType.Get:         num = CheckSortVal(dataTime0, dataTime1);   break; // 入手順

            case eSortType.Power:       num = CheckSortVal(pow0, pow1);             break; // パワー
            case eSortType.Speed:       num = CheckSortVal(spd0, spd1);             break; // スピード
            case eSortType.Technique:   num = CheckSortVal(tec0, tec1);             break; // テクニック
            case eSortType.Stamina:     num = CheckSortVal(sta0, sta1);             break; // スタミナ
            case eSortType.Mental:      num = CheckSortVal(men0, men1);             break; // メンタル
            case eSortType.Parameter:   num = CheckSortVal(partsParam0, partsParam1); break; // 属性
        }

        // そのほかカット
        if (num != 0)
        {
            // Descending flips the sign. Example: with a Level sort and levels 10 and 20, the
            // result is -1 ascending (info0 first) and 1 descending (info1 first).
            return (bAscend == false)?-num:num;
        }

        // 最後に比較用ＩＤで比較
        int n = string.Compare(info0.ItemId, info1.ItemId);
        return (n != 0) ? n : (int)((int)info0.SlotNo - info1.SlotNo);
    }

    private static int CheckSortVal<T>(T check0, T check1) where T : IComparable
    {
        // Only the sign of the result matters, since callers test it against zero and negate it.
        return check0.CompareTo(check1);
    }

    /// <summary>
    /// ソート名取得
    /// </summary>
    public static string GetSortName(eSortType sortType)
    {
        // Returns the label for each sort type; Parameter shows as タイプ. A value outside the enum
        // gives an empty string.
        var sortStr = string.Empty;
        switch (sortType)
        {
            case eSortType.Rarity:
                sortStr = "レアリティ";
                break;
            case eSortType.Level:
                sortStr = "レベル";
                break;
            case eSortType.Get:
                sortStr = "入手";
                break;
            case eSortType.Power:
                sortStr = "パワー";
                break;
            case eSortType.Speed:
                sortStr = "スピード";
                break;
            case eSortType.Technique:
                sortStr = "テクニック";
                break;
            case eSortType.Stamina:
                sortStr = "スタミナ";
                break;
            case eSortType.Mental:
                sortStr = "メンタル";
                break;
            case eSortType.Parameter:
                sortStr = "タイプ";
                break;
        }
        return sortStr;
    }
}
