/*
 * Declares the flash skill unlock master table, loaded by BaseListMasterData; each row's key joins
 * trainingId, the conditionType name, dollId and uniqueSkillId with dots, so one training can
 * carry several unlock rules.
 */
using System;
using LitJson;

namespace GameSys.Data.IDB.Impl
{
    [Serializable()]
    public class MstFlashSkillUnlockList : BaseListMasterData<MstFlashSkillUnlock>
    {
        public MstFlashSkillUnlockList() { }

        // IDBD_Dataパスのタグ
        public override eIDBD getADBDataTag() { return eIDBD.m_flash_skill_unlock; }
    }


    [Serializable()]
    public class MstFlashSkillUnlock : ISKLEntry
    {
        public uint trainingId;
        public EvviNix.Game.Const.eFlashSkillConditionType conditionType;
        public int conditionValue;

        /// <summary>
        /// GetUniqueKey calls dollId.ToString(), so a row without dollId throws when it is keyed.
        /// </summary>
        public string dollId;
        public uint uniqueSkillId;

        public MstFlashSkillUnlock() { }

        // ISKLEntry 実装 
        public string GetUniqueKey() { return trainingId.ToString() + "." + conditionType.ToString() + "." + dollId.ToString() + "." + uniqueSkillId.ToString(); }

    }
}
