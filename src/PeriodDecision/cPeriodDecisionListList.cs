/*
 * Splits a filter string at '#' into separate JSON objects and deserializes each into its own
 * cPeriodDecisionList. A calendar set is accepted if any one of those lists accepts it. The lists
 * therefore combine with OR, while the filters inside each list combine with AND.
 */
using GameSys.Data.IDB.Impl;
using LitJson;
using System.Collections.Generic;

namespace PeriodDecision
{
    public class cPeriodDecisionListList
    {
        private const char SEPARATOR = '#';

        private List<cPeriodDecisionList> mPdDataList = new List<cPeriodDecisionList>();

        public cPeriodDecisionListList()
        {

        }

        public int DataListCount
        {
            get
            {
                return mPdDataList.Count;
            }
        }

        /// <summary>
        /// JSONからフィルタをデシリアライズして格納します。
        /// </summary>
        /// <param name="filterJson">JSON文字列</param>
        public void DeserializeFiltersFromJson(string filterJson)
        {
            // Clearing first means a null, empty or "null" string leaves no lists, which IsInside
            // reads as no restriction.
            mPdDataList.Clear();

            if (string.IsNullOrEmpty(filterJson))
            {
                return;
            }
            // The literal text "null" is handled the same as an absent filter.
            if (filterJson == "null")
            {
                return;
            }

            cPeriodDecisionList pdDataList = null;
            // Example: the string {"h":[9]}#{"dow":[0]} yields two lists, so a calendar passes at
            // hour 9 or on a Sunday.
            string[] pdList = filterJson.Split(SEPARATOR);

            for (int i = 0; i < pdList.Length; i++)
            {
                pdDataList = new cPeriodDecisionList();

                pdDataList.DeserializeFiltersFromJson(pdList[i]);

                mPdDataList.Add(pdDataList);
            }

        }

        /// <summary>
        /// リスト内要素が期間内か否かを判定し、
        /// １つでも期間内である場合の以下を返します。
        /// 期間内である場合 : true
        /// 期間内でない場合 : false
        /// </summary>
        /// <param name="list">判定データマップ</param>
        /// <returns>期間内である場合 : true, 期間内でない場合 : false</returns>
        public bool IsInside(cCalendarList list)
        {
                cPeriodDecisionList pdData = null;

                bool isInside = false;
                // With no lists at all, every calendar set counts as inside.
                if (mPdDataList != null && mPdDataList.Count > 0)
                {
                    for (int i = 0; i < mPdDataList.Count; i++)
                    {
                        pdData = mPdDataList[i];
                        if (pdData == null)
                        {
                            continue;
                        }

                        // The first list that accepts ends the search.
                        if (pdData.IsInside(list))
                        {
                            isInside = true;
                            break;
                        }
                    }
                }
                else
                {
                    isInside = true;
                }
                return isInside;
        }
    }

}
