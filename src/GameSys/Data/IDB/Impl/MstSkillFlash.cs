/*
 * Two simple master lists record skill-flash amounts, one per doll and one per training, each
 * broken down by skill attribute type. Neither list overrides loading. Each entry keys itself by
 * its owner id and the skill type name.
 */
using System;
using EvviNix.Game.Const;

namespace GameSys.Data.IDB.Impl
{
	[Serializable]
	public class MstSkillFlashByDollList : BaseListMasterData<MstSkillFlashByDoll>
	{
		public override eIDBD getADBDataTag() {
			return eIDBD.m_skill_flash_by_doll;
		}
	}

	[Serializable]
	public class MstSkillFlashByDoll : ISKLEntry
	{
		public UInt32 doll_id;
		public eSkillAttributeType skill_type;
		public int amount;

		public string GetUniqueKey()
		{
			// For example, doll_id 12 and a skill type named T give "12.T". The training variant
			// builds its key the same way from training_id.
			return doll_id.ToString() + "." + skill_type.ToString();
		}
	}

	[Serializable]
	public class MstSkillFlashByTrainingList : BaseListMasterData<MstSkillFlashByTraining>
	{
		public override eIDBD getADBDataTag() {
			return eIDBD.m_skill_flash_by_training;
		}
	}

	[Serializable]
	public class MstSkillFlashByTraining : ISKLEntry
	{
		public UInt32 training_id;
		public eSkillAttributeType skill_type;
		public int amount;

		public string GetUniqueKey()
		{
			return training_id.ToString() + "." + skill_type.ToString();
		}
	}
}
