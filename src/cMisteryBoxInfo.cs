/*
 * Describes one mission drop box: its slot, rarity string, whether it was obtained, and the item
 * inside. The rarity is matched against the names of eRoundDropRank A, B, C and R to pick a box
 * type, which then selects the icon sprite. The first constructor takes a ready-made item info and
 * leaves ItemType and ItemId at their defaults. The second builds the item info from a type and id
 * and leaves SlotNo at 0. Both start with DropType set to RoundDrop; it stays settable afterwards.
 */
using EvviNix.Game.Const;

/// <summary>
/// ミッション完了ボックスの表示管理情報
/// </summary>
public class cMisteryBoxInfo
{
    /// <summary>
    /// Bronze through Random are 0 to 3 and double as indexes into the icon names in
    /// SetMisteryBoxIcon, so their order and values must stay in step.
    /// </summary>
    public enum BoxType
    {
        None = -1,
        Bronze = 0,
        Silver = 1,
        Gold = 2,
        Random = 3,
    }

    public cMisteryBoxInfo(int slotNo, string rarity, bool getflg, cItemInfo itemInfo)
    {
        this.SlotNo = slotNo;
        this.Rarity = rarity;
        this.GetFlg = getflg;
        this.ItemInfo = itemInfo;
        this.DropType = eRoundDropType.RoundDrop;
    }

    public cMisteryBoxInfo(string rarity, bool getflg, EvviNix.Game.Const.eItemType itemType, string itemId)
    {
        this.Rarity = rarity;
        this.GetFlg = getflg;
        this.ItemType = itemType;
        this.ItemId = itemId;
        this.ItemInfo = MakeItemInfo(itemType, itemId);
        this.DropType = eRoundDropType.RoundDrop;
    }

    /// <summary>
    /// スロットNo
    /// </summary>
    public int SlotNo { get; private set; }

    /// <summary>
    /// 取得判定
    /// </summary>
    public bool GetFlg { get; private set; }

    /// <summary>
    /// ドロップレアリティ
    /// </summary>
    public string Rarity { get; private set; }

    /// <summary>
    /// ドロップタイプ
    /// </summary>
    public eRoundDropType DropType { get; set; }

    /// <summary>
    /// ドロップアイテム情報
    /// </summary>
    public cItemInfo ItemInfo { get; private set; }

    /// <summary>
    /// 報酬アイテムID
    /// </summary>
    public string ItemId { get; private set; }

    /// <summary>
    /// 報酬アイテムのタイプ
    /// </summary>
    public EvviNix.Game.Const.eItemType ItemType { get; private set; }

    /// <summary>
    /// 報酬タイプに合わせたItemInfoを返す
    /// </summary>
    /// <param name="itemType"></param>
    /// <param name="itemId"></param>
    /// <returns></returns>
    public cItemInfo MakeItemInfo(EvviNix.Game.Const.eItemType itemType, string itemId)
    {
        // invalid and non give a null item info; parts, materials and event tickets get their own
        // types, and every other item type becomes a general panel.
        cItemInfo itemInfo = null;
        switch (itemType)
        {
            case EvviNix.Game.Const.eItemType.invalid:
            case EvviNix.Game.Const.eItemType.non:
                break;
            case EvviNix.Game.Const.eItemType.PART:
                itemInfo = new cPartsInfo(itemId);
                break;
            case EvviNix.Game.Const.eItemType.MTRL:
                itemInfo = new cMaterialInfo(itemId);
                break;
            case EvviNix.Game.Const.eItemType.EVPT:
                itemInfo = new cEventTicketInfo(itemId);
                break;
            default:
                itemInfo = new cGeneralPanelInfo(itemType, itemId);
                break;
        }
        return itemInfo;
    }

    /// <summary>
    /// 卵の種類を取得
    /// <summary>
    public cMisteryBoxInfo.BoxType GetBoxType()
    {
        return GetBoxType(Rarity);
    }

    /// <summary>
    /// レアリティ情報から卵の種類を取得
    /// </summary>
    public static cMisteryBoxInfo.BoxType GetBoxType(string rarity)
    {
        if (rarity == null) { return BoxType.None; }
        // The comparison is exact and case-sensitive, so "a" or any unknown string gives None.
        if (Equals(rarity, EvviNix.Game.Const.eRoundDropRank.A.ToString())) { return BoxType.Gold; }
        if (Equals(rarity, EvviNix.Game.Const.eRoundDropRank.B.ToString())) { return BoxType.Silver; }
        if (Equals(rarity, EvviNix.Game.Const.eRoundDropRank.C.ToString())) { return BoxType.Bronze; }
        if (Equals(rarity, EvviNix.Game.Const.eRoundDropRank.R.ToString())) { return BoxType.Random; }
        return cMisteryBoxInfo.BoxType.None;
    }

    /// <summary>
    /// グラフィック設定
    /// </summary>
    public void SetMisteryBoxIcon(UnityEngine.GameObject target)
    {
        // 卵データを取る（完全なオブジェクト参照によるものではないので『仮に』ってことで）
        string emptyBox = "empty_box";
        // Indexed by box type: Bronze picks cmn_ico28, Silver cmn_ico29, Gold cmn_ico30 and Random
        // cmn_ico27.
        string[] routeString = new string[] { "cmn_ico28", "cmn_ico29", "cmn_ico30", "cmn_ico27" };
        string setString = emptyBox;
        // A box not yet obtained, or one whose rarity maps to None, shows empty_box.
        if (GetFlg)
        {
            BoxType boxType = this.GetBoxType();
            if (!Equals(boxType, BoxType.None)) { setString = routeString[(int)boxType]; }
        }
        cSpriteUtl.SetSprite(target, setString);
    }
}
