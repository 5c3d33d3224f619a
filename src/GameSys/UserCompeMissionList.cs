/*
 * Competition variant of UserMissionList. It inherits all parsing and update behaviour and only
 * reports compe_mission_stats as its data tag, which keeps it separate from the base list.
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
                public class UserCompeMissionList : UserMissionList
                {
                    #region IDBDの実装

                    public override eIDBD getADBDataTag()
                    {
                        return eIDBD.compe_mission_stats;
                    }

                    #endregion
                }
            }
        }
    }
}
