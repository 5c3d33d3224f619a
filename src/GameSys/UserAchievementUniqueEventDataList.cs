/*
 * Flag list tagged flags_unique_event that reads per-event flags for three event families
 * (progress, conditional and date), each at three stages. Every check builds a numeric cluster key
 * from a family digit and a stage digit through GetId. It then passes that key as a string, along
 * with the event number, to the inherited CheckFlag.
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
				public class UserAchievementUniqueEventDataList : UserAchievementDataList
				{
					/// <summary>
					/// Family digits are kept as strings but are parsed with int.Parse before use,
					/// so they must stay numeric or each check throws.
					/// </summary>
					public const string PROGRESSEVENT_FLAG_CLUSTER_ID = "0";
					public const string CONDITIONALEVENT_FLAG_CLUSTER_ID = "1";
					public const string DATEEVENT_FLAG_CLUSTER_ID = "2";



					public UserAchievementUniqueEventDataList(){}
					public override eIDBD getADBDataTag()
					{
						return eIDBD.flags_unique_event;
					}

					


					/// <summary>
					/// Packs the base and index into two decimal digits: base 2 with index 1 gives
					/// 21. Keys stay distinct only while index is in 0..9.
					/// </summary>
					private int GetId(int baseId, int index)
					{
						return (baseId * 10) + index;
					}

					#region 配下ID=0:解放確認
					/// <summary>
					/// Stage 0 keys are "0" for progress, "10" for conditional and "20" for date.
					/// </summary>
					public bool CheckFlag_ProgressUnlockOK(int no)
					{
						int clusterId = GetId( int.Parse(PROGRESSEVENT_FLAG_CLUSTER_ID), 0 );
						return CheckFlag(clusterId.ToString(), no);
					}

					public bool CheckFlag_ConditionalUnlockOK(int no)
					{
						int clusterId = GetId( int.Parse(CONDITIONALEVENT_FLAG_CLUSTER_ID), 0 );
						return CheckFlag(clusterId.ToString(), no);
					}

					public bool CheckFlag_DateUnlockOK(int no)
					{
						int clusterId = GetId( int.Parse(DATEEVENT_FLAG_CLUSTER_ID), 0 );
						return CheckFlag(clusterId.ToString(), no);
					}
					#endregion

					#region 配下ID=1:解放済み
					/// <summary>
					/// Stage 1 keys are "1", "11" and "21" for progress, conditional and date.
					/// </summary>
					public bool CheckFlag_ProgressUnlock(int no)
					{
						int clusterId = GetId( int.Parse(PROGRESSEVENT_FLAG_CLUSTER_ID), 1 );
						return CheckFlag(clusterId.ToString(), no);
					}

					public bool CheckFlag_ConditionalUnlock(int no)
					{
						int clusterId = GetId( int.Parse(CONDITIONALEVENT_FLAG_CLUSTER_ID), 1 );
						return CheckFlag(clusterId.ToString(), no);
					}

					public bool CheckFlag_DateUnlock(int no)
					{
						int clusterId = GetId( int.Parse(DATEEVENT_FLAG_CLUSTER_ID), 1 );
						return CheckFlag(clusterId.ToString(), no);
					}
					#endregion

					#region 配下ID=2:詳細画面閲覧済み
					/// <summary>
					/// Stage 2 keys are "2", "12" and "22" for progress, conditional and date.
					/// </summary>
					public bool CheckFlag_ProgressView(int no)
					{
						int clusterId = GetId( int.Parse(PROGRESSEVENT_FLAG_CLUSTER_ID), 2 );
						return CheckFlag(clusterId.ToString(), no);
					}

					public bool CheckFlag_ConditionalView(int no)
					{
						int clusterId = GetId( int.Parse(CONDITIONALEVENT_FLAG_CLUSTER_ID), 2 );
						return CheckFlag(clusterId.ToString(), no);
					}

					public bool CheckFlag_DateView(int no)
					{
						int clusterId = GetId( int.Parse(DATEEVENT_FLAG_CLUSTER_ID), 2 );
						return CheckFlag(clusterId.ToString(), no);
					}
					#endregion
				}
			}
		}
	}
}
