/*
 * Competition variant of UserRoundList. It inherits all its behaviour unchanged and only reports
 * compe_round_stats as its tag, so it is stored apart from the base round list.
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
                /// ラウンド撃破数.
                /// </summary>
                [Serializable]
                public class UserCompeRoundList : UserRoundList
                {
                    #region IDBDの実装

                    public override eIDBD getADBDataTag()
                    {
                        return eIDBD.compe_round_stats;
                    }

                    #endregion
                }
            }
        }
    }
}
