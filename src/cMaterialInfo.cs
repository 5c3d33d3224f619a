/*
 * Describes one material item. Its fixed values come from the material master table, and its name,
 * colour and description ID come from a separately loaded resource record; both are found by the
 * item number padded to four digits. Each constructor runs both lookups immediately, whether built
 * from an item number string, a numeric material number or an inventory slot. Every property falls
 * back to a neutral value (0, empty string, DKEY, None or Max) when a lookup returned null.
 * Helpers derive an enhancement cost, the largest of some bonuses, and whether the material is a
 * dress-parameter type.
 */
using EvviNix.Game.Const;
using GameSys.Data.IDB;
using GameSys.Data.IDB.Impl;

// 素材アイテムクラス
/// <summary>
/// 素材アイテム情報クラス
/// </summary>
public class cMaterialInfo : cItemInfo
{
    /// <summary>
    /// Zero-padding format: item number 12 becomes "0012", the key used by both the master table
    /// and the resource loader.
    /// </summary>
    private const string PadFormatItemNo = "0000";

    private MstMaterial mMaterial;          // マスデバ素材情報
    private cMaterialData mMaterialData;    // リソース素材情報

    /// <summary>
    /// アイテムNo指定で作成
    /// </summary>
    public cMaterialInfo( string itemNo ) : base( itemNo )
    {
        // ItemNo is read after the base constructor has run, and the same padded key feeds both
        // lookups.
        var material = ItemNo.ToString(PadFormatItemNo);

        // マスデバ情報からの取得
        mMaterial = ((MstMaterialList)SingletonBehaviour<IDBManager>.Instance[eIDBD.m_material])[material];

        // リソース素材情報の読み込み
        mMaterialData = cDataContainerUtl.LoadData<cMaterialData>(material);
    }
    /// <summary>
    /// アイテムID指定で作成
    /// </summary>
    public cMaterialInfo( uint matNo ) : base( matNo.ToString() )
    {
        // Performs the same lookup as the string constructor; the number is turned into a string
        // for the base class first.
        var material = ItemNo.ToString(PadFormatItemNo);

        // マスデバ情報からの取得
        mMaterial = ((MstMaterialList)SingletonBehaviour<IDBManager>.Instance[eIDBD.m_material])[material];

        // リソース素材情報の読み込み
        mMaterialData = cDataContainerUtl.LoadData<cMaterialData>(material);
    }

    /// <summary>
    /// InventorySlot指定で作成
    /// </summary>
    public cMaterialInfo( InventorySlot inventorySlot ) : base( inventorySlot )
    {
        // マスデバ情報からの取得
        mMaterial = ((MstMaterialList)SingletonBehaviour<IDBManager>.Instance[eIDBD.m_material])[ItemNo.ToString(PadFormatItemNo)];

        // リソース素材情報の読み込み
        mMaterialData = cDataContainerUtl.LoadData<cMaterialData>(ItemNo.ToString(PadFormatItemNo));
    }

    public static cMaterialInfo Create(uint slotNo)
    {
        // Slot 0 returns null without an inventory lookup. Any other slot is looked up by its
        // number as a string.
        if (slotNo == 0) return null;

        UserInventory userInventory = (UserInventory)SingletonBehaviour<IDBManager>.Instance[eIDBD.user_inventory];
        InventorySlot slot = userInventory[slotNo.ToString()];
        return new cMaterialInfo(slot);
    }

    public uint ENE
    {
        get { return EnergyBonus; }
    }
    public uint SPD
    {
        get { return SpeedBonus; }
    }
    public uint POW
    {
        get { return PowerBonus; }
    }
    public uint ACL
    {
        // ACL reads the deceleration bonus.
        get { return DecelerationBonus; }
    }
    public uint CUT
    {
        get { return CuteBonus; }
    }
    public uint TEC
    {
        // TEC reads the radiation bonus.
        get { return RadiationBonus; }
    }
    public uint STA
    {
        get { return StaminaBonus; }
    }
    public uint HEA
    {
        get { return HeatBonus; }
    }

    /// <summary>
    /// アイテム種別を返す
    /// </summary>
    public override eItemType ItemType
    {
        get { return eItemType.MTRL; }
    }

    /// <summary>
    /// アイテム名を返す
    /// </summary>
    public override string Name
    {
        get { return (mMaterialData != null)?mMaterialData.Name:string.Empty; }
    }

    /// <summary>
    /// アイテム色名を返す
    /// </summary>
    public override string ColorName
    {
        get { return (mMaterialData != null)?mMaterialData.ColorName:string.Empty; }
    }

    /// <summary>
    /// アイテムの説明文のＩＤを返す
    /// </summary>
    public int DescTextId
    {
        get { return (mMaterialData != null)?mMaterialData.DescId:0; }
    }

    /// <summary>
    /// アイテム素材のアイコン名
    /// </summary>
    public override string IconName
    {
        // The icon name depends on the master absorbed type and the resource colour. With no
        // resource data the colour is empty, so the icon falls back to pink.
        get { return cMaterialType.GetMaterialSpriteName(MatType, ColorName); }
    }

    /// <summary>
    /// 素材タイプ
    /// </summary>
    public eMaterialAbsorbedType MatType
    {
        // With no master record this reports DKEY, which gives a mate icon and a false hasParams.
        get { return (mMaterial == null)?eMaterialAbsorbedType.DKEY:mMaterial.absorbedType; }
    }

    /// <summary>
    /// レアリティを返す
    /// </summary>
    public override uint Rarity
    {
        get { return (mMaterial == null)?0:mMaterial.rarity; }
    }

    /// <summary>
    /// エネルギーボーナス
    /// </summary>
    public uint EnergyBonus
    {
        get { return (mMaterial == null)?0:mMaterial.engBonus; }
    }

    /// <summary>
    /// スピードボーナス
    /// </summary>
    public uint SpeedBonus
    {
        get { return (mMaterial == null)?0:mMaterial.spdBonus; }
    }

    /// <summary>
    /// パワーボーナス
    /// </summary>
    public uint PowerBonus
    {
        get { return (mMaterial == null)?0:mMaterial.powBonus; }
    }

    /// <summary>
    /// 減少ボーナス
    /// </summary>
    public uint DecelerationBonus
    {
        get { return (mMaterial == null)?0:mMaterial.decBonus; }
    }

    /// <summary>
    /// スタミナボーナス
    /// </summary>
    public uint StaminaBonus
    {
        get { return (mMaterial == null)?0:mMaterial.stmBonus; }
    }

    /// <summary>
    /// 熱血ボーナス
    /// </summary>
    public uint HeatBonus
    {
        get { return (mMaterial == null)?0:mMaterial.heaBonus; }
    }

    /// <summary>
    /// 冷静ボーナス
    /// </summary>
    public uint RadiationBonus
    {
        get { return (mMaterial == null)?0:mMaterial.radBonus; }
    }

    /// <summary>
    /// キュートボーナス
    /// </summary>
    public uint CuteBonus
    {
        get { return (mMaterial == null)?0:mMaterial.cutBonus; }
    }

    // 売却価格
    public override uint SalesPrice
    {
        get { return (mMaterial == null)?0:mMaterial.salesPrice; }
    }
    
    /// <summary>
    /// 合成経験値
    /// </summary>
    public override uint CompositeExp
    {
        get { return (mMaterial == null) ? 0 : mMaterial.compositeExp; }
    }

    /// <summary>
    /// ボーナスタイプを返す
    /// </summary>
    public cMaterialType.eBonusType BonusType
    {
        // Max shares its value with None in eBonusType, so a missing record and an unmapped
        // composed type look the same.
        get { return (mMaterial == null)?cMaterialType.eBonusType.Max:cMaterialType.ConvertComposedTypeToBonusType(mMaterial.composedType); }
    }

    /// <summary>
    /// 吸収タイプを返す
    /// </summary>
    public cMaterialType.eAbsorbedType AbsorbedType
    {
        // Returns None both when the record is missing and when its absorbed type is DKEY or
        // unmapped.
        get { return (mMaterial == null)?cMaterialType.eAbsorbedType.None:cMaterialType.ConvertMaterialAbsorbedTypeToAbsorbedType(mMaterial.absorbedType); }
    }

    // 素材リストからボタン素材情報取得
    public static cMaterialInfo GetButtonInfo(UIButton button)
    {
        if (button == null)
        {
            return null;
        }

        // Looks only on the button's own GameObject, not its children, and returns null when the
        // component is absent.
        cMaterialInfoViewSimple buttonMat = button.gameObject.GetComponent<cMaterialInfoViewSimple>();
        if (buttonMat == null)
        {
            return null;
        }

        return buttonMat.GetInfo();
    }

    public int DressEnhanceCost()
    {
        // Only dress-parameter materials cost anything: rarity times 5000, so rarity 3 costs
        // 15000. All others cost 0.
        return (int)(((AbsorbedType != cMaterialType.eAbsorbedType.DressParam)? 0 : (Rarity * 5000)));
    }

    public uint MaxValue()
    {
        // Returns the largest of SPD, POW, ACL and CUT only; ENE, TEC, STA and HEA are not
        // considered. Returns 0 when all four are 0.
        uint maxValue = 0;
        if (maxValue < this.SPD) 
            maxValue = this.SPD;
        if (maxValue < this.POW) 
            maxValue = this.POW;
        if (maxValue < this.ACL) 
            maxValue = this.ACL;
        if (maxValue < this.CUT) 
            maxValue = this.CUT;

        return maxValue;
    }

    public bool hasParams()
    {
        bool ret = false;

        // Returns true only for PPRM. DKEY, DEXP, DPRM and any other value give false.
        switch (this.MatType) {
        case eMaterialAbsorbedType.DKEY:
            ret = false;
            break;

        case eMaterialAbsorbedType.DEXP:
            ret = false;
            break;

        case eMaterialAbsorbedType.DPRM:
            ret = false;
            break;

        case eMaterialAbsorbedType.PPRM:
            ret = true;
            break;
        }
        
        return ret;
    }
}
