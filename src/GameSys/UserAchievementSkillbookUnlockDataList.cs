/*
 * Flag list tagged flags_skill_unlock that answers unlock checks by turning an unlock type number
 * into the string cluster key taken by the inherited CheckFlag(string, int).
 */
using UnityEngine;
using LitJson;

namespace GameSys
{
	namespace Data
	{
		namespace IDB
		{
			namespace Impl
			{
				public class UserAchievementSkillbookUnlockDataList : UserAchievementDataList
				{
					public UserAchievementSkillbookUnlockDataList(){}
					public override eIDBD getADBDataTag()
					{
						return eIDBD.flags_skill_unlock;
					}

					public bool CheckFlag(int nType, int no)
					{
						eUnlockTypeAchive type = (eUnlockTypeAchive)nType;
						// Only BONUS and VOICE are looked up, each under its own numeric value as
						// the key. Any other type number returns false without a lookup.
						switch( type )
						{
						case eUnlockTypeAchive.BONUS:	return CheckFlag(((int)eUnlockTypeAchive.BONUS).ToString(), no);
						case eUnlockTypeAchive.VOICE:	return CheckFlag(((int)eUnlockTypeAchive.VOICE).ToString(), no);
						}
						return false;
					}
				}
			}
		}
	}
}
