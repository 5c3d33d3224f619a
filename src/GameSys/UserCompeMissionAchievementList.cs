/*
 * Competition variant of UserMissionAchievementList. Everything is inherited and only the data tag
 * changes, so these records are kept and looked up under compe_mission_achievement instead of the
 * base list's tag.
 */
using System;
using LitJson;

namespace GameSys
{
    namespace Data
    {
        namespace IDB
        {
            namespace Impl
            {
                /// <summary>
                /// ミッションの戦績.
                /// </summary>
                [Serializable]
                public class UserCompeMissionAchievementList : UserMissionAchievementList
                {
                    #region IDBDの実装

                    public override eIDBD getADBDataTag()
                    {
                        return eIDBD.compe_mission_achievement;
                    }

                    #endregion
                }
            }
        }
    }
}
