using System;
using LitJson;
using EvviNix.Game.Const;

namespace GameSys.Data.IDB.Impl
{
	[Serializable()]
	public class MstMaterialList: BaseListMasterData<MstMaterial>
    {
        public MstMaterialList() { }

        // IDBD_Dataパスのタグ
        public override eIDBD getADBDataTag() { return eIDBD.m_material; }

        // A data update names its row by one key, the material's no.
        public override int needPartialDataKeysNum() { return 1; }

        /// <summary>
        /// The payload is a whole row; it replaces the row of its no, or is added.
        /// </summary>
        public override bool applyPartialUpdate(string partial_group_name, string payload_json, params string[] data_keys)
        {
            MstMaterial material = JsonMapper.ToObject<MstMaterial>(payload_json);
            this[material.GetUniqueKey()] = material;
            return true;
        }
    }


    /// <summary>
    /// Material row keyed by no.
    /// </summary>
    [Serializable()]
    public class MstMaterial : ISKLEntry
    {
        public uint no;
        public uint manageNo;
        public eMaterialAbsorbedType absorbedType;
        public uint rarity;
        public uint engBonus;
        public uint spdBonus;
        public uint powBonus;
        public uint decBonus;
        public uint stmBonus;
        public uint heaBonus;
        public uint radBonus;
        public uint cutBonus;
        public eMaterialComposedType composedType;
        public uint compositeExp;
        public uint salesPrice;

        // ISKLEntry 実装 
        public string GetUniqueKey() { return no.ToString(); }
    }
}
