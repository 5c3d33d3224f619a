/*
 * Declares the per-doll unique skill master table, loaded by BaseListMasterData; each key joins
 * doll_id and skill_id with a dot, so doll 12 with skill 3 gives "12.3" and one doll can hold
 * several skills.
 */
using System;
using LitJson;

namespace GameSys.Data.IDB.Impl
{
	[Serializable()]
	public class MstDollUniqueSkillList: BaseListMasterData<MstDollUniqueSkill>
	{
        public MstDollUniqueSkillList() { }

        // IDBD_Dataパスのタグ
        public override eIDBD getADBDataTag() { return eIDBD.m_doll_unique_skill; }
    }


    [Serializable()]
    public class MstDollUniqueSkill : ISKLEntry
    {
        public uint doll_id;
        public uint skill_id;
        public int flash_ratio;

        // ISKLEntry 実装 
        public string GetUniqueKey() { return doll_id.ToString() + "." + skill_id.ToString(); }
    }
}
